/*
 * Holds one product alert: an optional show date, a type, the text in plain and HTML forms, a
 * link, and a pop-up flag.
 */
using System;
namespace Com.BrinoNex.FlightTicket.Model
{

	public class ProductAlert
	{
		public int ID { get; set; }
		public DateTime? ShowDate { get; set; }
		public string UpdateAlertType { get; set; }
		public string UpdateAlertTxt { get; set; }
		public string UpdateAlertUrl { get; set; }
		public string UpdateAlertTxtHTML { get; set; }
		public bool HasPopAlert { get; set; }
    }
}
