using System;
using System.Collections.Generic;
using com.brinoNex.Mobile.Util;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// GeoInfo
    /// </summary>
    [ModelData(Be = "GeoInfo", As = "GeoInfo")]
    public class GeoInfo
    {
        /// <summary>
        /// 地點ID
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string ID { get; set; }

        /// <summary>
        /// 繁體中文名稱
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.String)]
        public string Big5Name { get; set; }

        /// <summary>
        /// 下一層
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(GeoInfo))]
        public List<GeoInfo> SubGeos { get; set; }

        /// <summary>
        /// 地點類型
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Enum, EnumMapType = typeof(GeoTypes))]
        public GeoTypes GeoType { get; set; }
    }
}
