/*
 * Holds AirLine items under one AirLineName with a check flag. The constructor starts data as an
 * empty list, so callers can add items without a null check.
 */
using System.Collections.Generic;


namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class AirLineModel
    {
        public AirLineModel()
        {
            data = new List<Model.AirLine>();
        }
        public List<Model.AirLine> data { get; set; }
        public string AirLineName { get; set; }
        public bool check { get; set; }
    }
}
