/*
 * Declares an internal class, AirportCountView, that has no fields, methods or base type.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Util;
using Android.Graphics;

namespace Com.BrinoNex.FlightTicket.Droid
{
	class AirportCountView
	{
	}
}
