/*
 * View model for the booking flow. It holds the flight segment, pre-order and post-order data,
 * passenger and order lists, tax and fare details, and the AddAmt surcharge amounts. The
 * constructor creates paxData, PreOrderData, PostOrderData, FlightSegmentData and Order, so their
 * fields can be filled directly. OrderData, PaxList, PassengerTaxInfoListData,
 * PassengerFareInfoData and AddAmtData stay null until assigned.
 */
using System;
using System.Collections.Generic;
using Com.BrinoNex.FlightTicket.Model;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class OrderModel
    {
        public OrderModel()
        {
            paxData = new pax();
            PreOrderData = new PreOrder();
            PostOrderData = new PostOrder();
            FlightSegmentData = new FlightSegment();
            Order = new Order();
        }
        /// <summary>
        /// 班機資訊
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public FlightSegment FlightSegmentData { get; set; }
        /// <summary>
        /// 訂票回應資料
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public PostOrder PostOrderData { get; set; }
        /// <summary>
        /// 訂票回應資料
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public PreOrder PreOrderData { get; set; }
        /// <summary>
        /// 旅客清單
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(Order))]
        public List<Order> OrderData { get; set; }
        /// <summary>
        /// 旅客稅與機場建設費明細
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public PassengerTaxInfoList PassengerTaxInfoListData { get; set; }
        /// <summary>
        /// 乘客票價資訊
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public PassengerFareInfo PassengerFareInfoData { get; set; }
        /// <summary>
        /// 旅客清單
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(pax))]
        public List<pax> PaxList { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public AddAmt AddAmtData { get; set; }
        /// <summary>
        /// paxData is a single pax kept beside the PaxList list and has no ModelProperty attribute.
        /// It is created by the constructor, so it is never null on a new instance.
        /// </summary>
        public pax paxData { get; set; }

        /// <summary>
        /// Order is one instance with no ModelProperty attribute, separate from the OrderData list
        /// of the same type.
        /// </summary>
        public Order Order { get; set; }
    }
}
