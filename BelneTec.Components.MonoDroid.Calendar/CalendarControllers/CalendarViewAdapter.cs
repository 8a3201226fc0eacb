/*
 * Supplies a fixed 42-cell grid to an Android adapter view and leaves the content of each cell to
 * the OnGetViewAction callback. Setting DisplayDate recomputes the neighbouring months, which the
 * two private helpers use to list the trailing days of the previous month and the leading days of
 * the next. The availability range and the holiday list are held as properties for callers.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Content;
using System.Collections.Generic;
using Android.App;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
    /// <summary>
    /// Adapter with a fixed 42 positions. Every view is filled by OnGetViewAction.
    /// </summary>
    public class CalendarViewAdapter : BaseAdapter
    {
        /// <summary>
        /// DisplayDate moved one month back and one month forward. AddMonths clamps the day to the
        /// month's length, and the helpers use only the year and month.
        /// </summary>
        private DateTime preMonth;
        private DateTime nxtMonth;
        private DateTime displayDate;
        /// <summary>
        /// Receives the position, the view to fill and the parent; if it is left null, cells stay
        /// empty LinearLayouts.
        /// </summary>
        public Action<int, View, ViewGroup> OnGetViewAction;
        private Activity context;
        public DateTime SystemDate { get; set; }
        public DateTime DisplayDate 
        {
            get
            {
                return this.displayDate;
            }
            set
            {
                this.displayDate = value;
                // Keeps preMonth and nxtMonth in step with every date change.
                initialCalendar();
            }
        }
        public DateTime AvailableStartDate { get; set; }
        public DateTime AvailableEndDate { get; set; }
        public List<Holiday> Holidays { get; set; }

        public CalendarViewAdapter(Activity context)
                :base()
        {
            this.context = context;
            // Sets the field directly, so the explicit initialCalendar call is what fills the
            // neighbouring months in this constructor.
            this.displayDate = DateTime.Today;
            initialCalendar();
            this.Holidays = new List<Holiday>();
        }

        public CalendarViewAdapter(Activity context, DateTime displayDate)
                : base()
        {
            this.context = context;
            // The setter already runs initialCalendar, so the call below recomputes the same
            // values.
            this.DisplayDate = displayDate;
            initialCalendar();
            this.Holidays = new List<Holiday>();
        }

        public CalendarViewAdapter(Activity context, DateTime displayDate, DateTime availableStartDate, DateTime availableEndDate)
            : base()
        {
            this.context = context;
            this.DisplayDate = displayDate;
            this.AvailableStartDate = availableStartDate;
            this.AvailableEndDate = availableEndDate;
            this.Holidays = new List<Holiday>();
            initialCalendar();
        }

        public CalendarViewAdapter(Activity context, DateTime displayDate, DateTime availableStartDate, DateTime availableEndDate, List<Holiday> holidays)
            : base()
        {
            this.context = context;
            this.DisplayDate = displayDate;
            this.AvailableStartDate = availableStartDate;
            this.AvailableEndDate = availableEndDate;
            // The list reference is stored as given, so later changes the caller makes to it show
            // up here.
            this.Holidays = holidays;
            initialCalendar();
        }

        public override int Count
        {
            // Always 42: six weeks of seven days, the same shape as CalendarGrid.
            get { return 42; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // No data object is exposed per position, so the callback works from the position
            // alone.
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// The callback can only change convertView in place. It returns nothing, so a new cell is
        /// made when no view is recycled, and the view handed back is the one the callback changed.
        /// </summary>
        private View handleGetViewAction(int position, View convertView, ViewGroup parent)
        {
            if (convertView == null)
                convertView = new LinearLayout(this.context);
            if (this.OnGetViewAction!=null)
            {
                this.OnGetViewAction(position, convertView, parent);
            }
            return convertView;
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            return handleGetViewAction(position, convertView, parent);
        }
        private void initialCalendar()
        {
            this.preMonth = this.DisplayDate.AddMonths(-1);
            this.nxtMonth = this.DisplayDate.AddMonths(1);
        }
        /// <summary>
        /// Lists the previous month's last day and the days before it, back to the Sunday of that
        /// week, newest first. If that last day is a Tuesday (2) it returns three dates; if it is a
        /// Saturday it returns a full week of seven.
        /// </summary>
        private List<DateTime> getPreMonthDays()
        {
            DateTime preMonthLastDay = new DateTime(this.preMonth.Year,this.preMonth.Month,System.DateTime.DaysInMonth(this.preMonth.Year,this.preMonth.Month));
            int dayOfWeek = (int)preMonthLastDay.DayOfWeek;
            List<DateTime> days = new List<DateTime>();
            for (int i = 0; i <= dayOfWeek; i++)
            {
                days.Add(preMonthLastDay.AddDays(-i));
            }
            return days;
        }
        private List<DateTime> getNextMonthDays()
        {
            DateTime nxtMonthfirstday = new DateTime(this.nxtMonth.Year, this.nxtMonth.Month, 1);
            List<DateTime> days = new List<DateTime>();
            var prelist = this.getPreMonthDays();
            // Fills out the remainder of the 42 cells; for example, 3 trailing days plus a 30-day
            // month leave 9 days of the next month.
            int cnt = 42 - (prelist.Count + System.DateTime.DaysInMonth(this.DisplayDate.Year,this.DisplayDate.Month));
            for (int i = 0; i < cnt; i++)
            {
                days.Add(nxtMonthfirstday.AddDays(i));
            }
            return days;
        }
    }
}
