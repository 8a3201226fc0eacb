/*
 * Declares an empty class with no fields, properties or methods.
 */
using Com.BrinoNex.FlightTicket.ViewModels;
using Android.Widget;
using Android.App;

namespace Com.BrinoNex.FlightTicket.Droid
{
	class OrderTravelerView
	{
	}
}
