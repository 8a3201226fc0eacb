using System;
using System.Collections.Generic;
using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// InquiryType
    /// </summary>
    [ModelData(Be = "InquiryType", As = "InquiryType")]
    public class InquiryType
    {
        /// <summary>
        /// 客戶意見類別編號
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string ID { get; set; }
        /// <summary>
        /// 客戶意見類別繁體中文名稱
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string Big5Name { get; set; }
        /// <summary>
        /// 子類別
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(InquiryType))]
        public List<InquiryType> SubTypes { get; set; }
    }
}
