/*
 * View model for route and station data. data holds CityLine items, LineNamedata holds route names
 * for the schedule screen and CityLineData holds a single CityLine.
 */
using System;
using System.Collections.Generic;
using Com.BrinoNex.FlightTicket.Model;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class AirportModel
    {
        public AirportModel()
        {
            // LineNamedata is not created here, unlike the other two properties. It stays null
            // until assigned, so code that reads it must check for null or set it first.
            data = new List<CityLine>();
            CityLineData = new CityLine();
        }
        /// <summary>
        /// 操作抓取站點資料
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(CityLine))]
        public List<CityLine> data { get; set; }
        /// <summary>
        /// 放航線名稱 班表畫面使用
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.List, WrappedType = typeof(string))]
        public List<string> LineNamedata { get; set; }
        /// <summary>
        /// 取得航線資訊
        /// </summary>
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public CityLine CityLineData { get; set; }
    }
}
