/*
 * Holds the text for one named control of a product and version, in plain and HTML forms, with a
 * second ChangeText pair, creator and updater fields, and a status.
 */
using System;

namespace Com.BrinoNex.FlightTicket.Model
{
    public class ProductsControlText
    {
		public int ID { get; set; }
		public int ProuctsID { get; set; }
		public string VersionFlag { get; set; }
		public string ControlVersion { get; set; }
		public string ControlName { get; set; }
		public string ControlText { get; set; }
		public string ControlTextHTML { get; set; }
		/// <summary>
		/// ChangeText and ChangeTextHTML form a plain/HTML pair, in the same way as ControlText and
		/// ControlTextHTML.
		/// </summary>
		public string ChangeText { get; set; }
		public string ChangeTextHTML { get; set; }

		public string CreateID { get; set; }
		public DateTime CreateDate { get; set; }
		public string CreateName { get; set; }
		public string UpdateID { get; set; }
		public string UpdateName { get; set; }
		public DateTime UpdateDate { get; set; }

		public string Status { get; set; }

    }
}
