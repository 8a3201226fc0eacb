using Android.Views;
using Android.Widget;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
	/// <summary>
	/// One CalendarView per month of displayMonths. A new page copies its settings (callbacks,
	/// colours, frames, labels) from CalendarTemplate, so set that before the adapter is shown.
	/// </summary>
	public partial class TableCalendarAdapter
	{
        public CalendarView CalendarTemplate { get; set; }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            CalendarView calendarView = convertView as CalendarView;
            if (calendarView == null)
            {
                calendarView = new CalendarView(parent.Context, this.displayMonths[position], this.CalendarTemplate);
            }
            // A reused view is moved to this position's month; SetDisplayDate also fills the header and grid.
            calendarView.SetDisplayDate(this.displayMonths[position]);
            return calendarView;
        }
	}
}
