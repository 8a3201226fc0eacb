/*
 * MoreModel carries the recommended app and inquiry type lists. MemberModel carries one Member, a
 * GeoInfo list and two plain strings. Neither class has a constructor, so all properties start
 * null.
 */
using System;
using System.Collections.Generic;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class MoreModel
    {
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(MobileRecommandApp))]
        public List<MobileRecommandApp> MobileRecommandAppList { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(InquiryType))]
        public List<InquiryType> InquiryTypeList { get; set; }

    }
    public class MemberModel
    {
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public Member MemberData { get; set; }
        /// <summary>
        /// Account_for_message and OrderSaleData are plain strings with no ModelProperty attribute,
        /// unlike the other members.
        /// </summary>
        public string Account_for_message { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(GeoInfo))]
        public List<GeoInfo> GeoInfoList { get; set; }

        public string OrderSaleData { get; set; }
    }
}
