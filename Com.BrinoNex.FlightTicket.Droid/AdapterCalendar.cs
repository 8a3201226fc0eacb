/*
 * Supplies one calendar page per month, starting from the current month. GetView reuses a recycled
 * CalendarView when one is given and otherwise builds a new one that is linked to the shared
 * calendarView. In both cases it points the view at today plus the given number of months.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using BelneTec.Components.MonoDroid.CalendarControllers;
using Java.Lang;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public class AdapterCalendar : BaseAdapter
	{
		
		CalendarView calendarView;
		Context context;

		public AdapterCalendar (Context context, CalendarView calendarView)
		{
			this.context = context;

			this.calendarView = calendarView;
		}


		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}


		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			// A new view is built only when nothing is recycled. A recycled view keeps its links
			// and is re-dated below.
			if (convertView == null) {

				convertView = new CalendarView (this.context, DateTime.Today.AddMonths (position), calendarView);


			}


			CalendarView calendar = (CalendarView)convertView;
			// Position 0 is the current month and position n is n months ahead. A recycled view
			// may still show another month, so its date is set on every call.
			calendar.SetDisplayDate (DateTime.Today.AddMonths (position));


			LinearLayout.LayoutParams param = new LinearLayout.LayoutParams (
			                                   	LinearLayout.LayoutParams.MatchParent,
												LinearLayout.LayoutParams.WrapContent
			                                  , 1
			                                  );
			param.SetMargins (10, 0, 10, 0);
			calendarView.LayoutParameters = param;


			return convertView;


		}


		public override int Count {
			// The count is the months left this year, including the current one, plus all 12 of
			// next year. For example, in March: 12 - 3 + 12 + 1 = 22.
			get { return 12 - DateTime.Today.Month + 12 + 1; }
		}
	}

}
