/*
 * Holds four settable string properties for a city: title, code, name and country.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Com.BrinoNex.FlightTicket.Droid
{
	class CityModels
	{
		public string title { get; set; }
		public string code { get; set; }
		public string name { get; set; }
		public string country { get; set; }
	} 
}
