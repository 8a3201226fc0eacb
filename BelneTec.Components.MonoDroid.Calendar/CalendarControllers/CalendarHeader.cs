/*
 * Shows the month title, a divider and the seven weekday captions above the calendar grid. The
 * constructor inflates the header layout once. BuildHeader then paints it from the owning
 * CalendarView's current colours, captions and DisplayDate, so it has to run again whenever those
 * change, as SetDisplayDate does.
 */
using Android.Content;
using Android.Widget;
using Android.Views;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
	public class CalendarHeader : LinearLayout
	{
        /// <summary>
        /// The single inflated header layout; BuildHeader looks up its child views on every call.
        /// </summary>
        private View headerLayout;
        private CalendarView calendarView;
        public CalendarHeader(CalendarView calendarView)
            : base(calendarView.Context)
        {
            // Vertical orientation so the inflated header stacks as one full-width block.
            this.Orientation = Android.Widget.Orientation.Vertical;
            this.calendarView = calendarView;
            LayoutInflater inflater = (LayoutInflater)calendarView.Context.GetSystemService(Context.LayoutInflaterService);
            this.headerLayout = inflater.Inflate(Resource.Layout.uc_calendarheader, null);
            this.AddView(this.headerLayout);
        }
        public void BuildHeader()
        {
            TextView txtCalendarHeader = this.headerLayout.FindViewById<TextView>(Resource.Id.txtCalendarHeader);
            View viewSpliter = this.headerLayout.FindViewById<View>(Resource.Id.viewSpliter);
            TextView txtSunday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtSunday);
            TextView txtMonday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtMonday);
            TextView txtTuesday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtTuesday);
            TextView txtWednesday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtWednesday);
            TextView txtThursday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtThursday);
            TextView txtFriday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtFriday);
            TextView txtSaturday = this.headerLayout.FindViewById<TextView>(Resource.Id.txtSaturday);

            this.headerLayout.SetBackgroundColor(this.calendarView.HeaderBackgoundColor);
            txtCalendarHeader.SetTextColor(this.calendarView.TitleTextColor);
            // The title is the year followed by 年, then the month number without zero padding
            // followed by 月; month 3 gives a title ending in 3月.
            txtCalendarHeader.Text = this.calendarView.DisplayDate.Year.ToString() + "年" + this.calendarView.DisplayDate.Month.ToString() + "月";
            // The divider line below the title takes its colour from SpliterColor.
            viewSpliter.SetBackgroundColor(this.calendarView.SpliterColor);
            txtSunday.SetTextColor(this.calendarView.WeekHeaderTextColor);
            txtMonday.SetTextColor(this.calendarView.WeekHeaderTextColor);
            txtTuesday.SetTextColor(this.calendarView.WeekHeaderTextColor);
            txtWednesday.SetTextColor(this.calendarView.WeekHeaderTextColor);
            txtThursday.SetTextColor(this.calendarView.WeekHeaderTextColor);
            txtFriday.SetTextColor(this.calendarView.WeekHeaderTextColor);
            txtSaturday.SetTextColor(this.calendarView.WeekHeaderTextColor);

            // WeekHeaderText must hold at least seven entries, with index 0 as Sunday to match the
            // grid's Sunday-first columns. A shorter array throws IndexOutOfRangeException and a
            // null one throws NullReferenceException.
            txtSunday.Text = this.calendarView.WeekHeaderText[0];
            txtMonday.Text = this.calendarView.WeekHeaderText[1];
            txtTuesday.Text = this.calendarView.WeekHeaderText[2];
            txtWednesday.Text = this.calendarView.WeekHeaderText[3];
            txtThursday.Text = this.calendarView.WeekHeaderText[4];
            txtFriday.Text = this.calendarView.WeekHeaderText[5];
            txtSaturday.Text = this.calendarView.WeekHeaderText[6];
        }
	}
}
