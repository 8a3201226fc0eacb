/*
 * Form state for a flight search: the route and cities, adult and child counts, and dates and
 * times for the outbound and return legs. It also holds the filter choices for departure time and
 * airline. ChooseAirLine extends AirLine with a Choose flag, so each airline in the filter list
 * can be ticked on or off.
 */
using System;
using System.Collections.Generic;
using com.brinoNex.Mobile.Util.Data;
using com.brinoNex.Mobile.Util.Data.Attribute;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class SearchModel
    {
        public SearchModel()
        {
            // The first entry, 不限, means no time limit and sits at index 0. The other four are
            // six-hour windows, and the after-midnight window 00:00-06:00 comes last, after the
            // evening one.
            TicketFilter_Time = new List<string>() {
                    "不限",
                    "06:00-12:00",
                    "12:00-18:00",
                    "18:00-24:00",
                    "00:00-06:00"
                };
            // GoCityLine, ArrCityLine, CityData and AirLineData start as empty instances.
            // CityLineList and TicketFilter_AirLine stay null until assigned.
            GoCityLine = new Model.City();
            ArrCityLine = new Model.City();
            CityData = new Model.City();
            AirLineData = new Model.AirLine();
        }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public CityLine CityLineList { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public City GoCityLine { get; set; }
        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public City ArrCityLine { get; set; }

        /// <summary>
        /// Passenger counts are 0 on a new instance, and each DateTime property starts at
        /// DateTime.MinValue until set.
        /// </summary>
        public int SheetsAdult { get; set; }

        public int SheetsChild { get; set; }

        public string TransAirportType { get; set; }
        public string FlightType { get; set; }

        public DateTime GoDepDate { get; set; }
        /// <summary>
        /// Departure times are kept as strings, apart from the DateTime dates, so they are not
        /// checked against any time format here.
        /// </summary>
        public string GoDepTime { get; set; }

        public DateTime ReturnDepDate { get; set; }
        public string ReturnDepTime { get; set; }

        public DateTime FlightSegmentDate { get; set; }

        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public AirLine AirLineData { get; set; }

        [ModelProperty(Type = ModelProperty.ModelPropertyType.Object)]
        public Model.City CityData { get; set; }

        /// <summary>
        /// 篩選 起飛時間
        /// </summary>
        public List<string> TicketFilter_Time { get; set; }
        /// <summary>
        /// 篩選 航空公司
        /// </summary>
        public List<ChooseAirLine> TicketFilter_AirLine { get; set; }

    }

    public class ChooseAirLine : AirLine
    {
        /// <summary>
        /// Backing field for Choose, false on a new instance, so every airline starts unticked.
        /// </summary>
        private bool P_Choose;
        public bool Choose
        {
            get { return P_Choose; }
            set { this.P_Choose = value; }
        }
    }
}
