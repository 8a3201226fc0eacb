using System;
using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// BreakNotice
    /// </summary>
    [ModelData(Be = "BreakNotice", As = "BreakNotice")]
    public class BreakNotice
    {
        /// <summary>
        /// 狀態主鍵
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int32)]
        public Int32 ID { get; set; }
        /// <summary>
        /// 預定開始時間
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.DateTime)]
        public DateTime StartDateTime { get; set; }
        /// <summary>
        /// 預定結束時間
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.DateTime)]
        public DateTime EndDateTime { get; set; }
        /// <summary>
        /// 異常訊息
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string Message { get; set; }
        /// <summary>
        /// 系統狀態故障公佈類型 1:異常狀態類(已經不能成立訂位|已經不能開票) 0:前置狀態類(訂位開票時間無法確定時)
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Int32)]
        public int BreakNoticeType { get; set; }
        /// <summary> 
        /// 連結位置
        /// </summary>
        [ModelProperty()]
        public string ConfirmURL { get; set; }
        /// <summary>
        /// 是否顯示在CWeb(符合以下所有條件，HasBreakNotice 為 true)
        /// EndDateTime大於目前時間
        /// BreakNoticeType 為 5
        /// </summary>
        [ModelProperty()]
        public bool HasBreakNotice { get; set; }
    }
}
