using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Model
{
    /// <summary>
    /// 國內航線
    /// </summary>
    public class CityLine
    {
        /// <summary>
        /// 航線
        /// </summary>
        public string line { get; set; }
        /// <summary>
        /// 航線名稱
        /// </summary>
        public string lineName { get; set; }
        /// <summary>
        /// 城市地區
        /// </summary>
        public List<City> city { get; set; }
    }
}
