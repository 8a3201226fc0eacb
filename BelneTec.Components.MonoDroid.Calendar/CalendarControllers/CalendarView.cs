/*
 * Hosts a month calendar: a header and a six-week grid stacked vertically, plus the colours,
 * drawables, labels and callbacks that both of them read. Construction computes
 * FirstDateOfCalendar, the Sunday on or before the 1st of the displayed month, before the grid is
 * created, because the grid tags its cells from that date. Neither constructor paints anything;
 * SetDisplayDate recomputes the dates and then rebuilds the header and the grid. The Handle
 * methods wrap the optional callbacks so the grid gets fixed answers when a callback is unset.
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using System.Timers;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
    public class CalendarView : LinearLayout
    {
        /// <summary>
        /// Separate from the Android View.Context property, which is the one the header and grid
        /// use.
        /// </summary>
        public Context context { get; set; }
		public DateTime DisplayDate { get; set; }
        public DateTime FirstDateOfCalendar { get; set; }
        public CalendarGrid CalendarGrid { get; set; }
        public CalendarHeader CalendarHeader { get; set; }
        /// <summary>
        /// Invoked with the tapped day's date when a grid cell is clicked; may be left null.
        /// </summary>
        public Action<DateTime> OnCalendarDayClicked { get; set; }
        /// <summary>
        /// The three marking predicates count as false when left null.
        /// </summary>
        public Func<DateTime, bool> IsDateMarked { get; set; }
        public Func<DateTime, bool> IsFirstDateMarked { get; set; }
        public Func<DateTime, bool> IsLastDateMarked { get; set; }
        /// <summary>
        /// Unlike the marking predicates, a null availability predicate makes every day available.
        /// </summary>
        public Func<DateTime, bool> IsDateAvailable { get; set; }
        public Color HeaderBackgoundColor { get; set; }
        public Color TitleTextColor { get; set; }
        public Color WeekHeaderTextColor { get; set; }
        public Color SpliterColor { get; set; }
        /// <summary>
        /// Seven captions, Sunday first, read by BuildHeader.
        /// </summary>
        public string[] WeekHeaderText { get; set; }
        public Color UnavailableCellColor { get; set; }
        public Color UnavailableTextColor { get; set; }
        public Color AvailableCellColor { get; set; }
        public Color AvailableTextColor { get; set; }
        public Color DefaultSubTextColor { get; set; }
        public Color MarkedSubTextColor { get; set; }
        public Color HolidaySubTextColor { get; set; }
        public Drawable EmptyFrame { get; set; }
        public Drawable FirstMarkedFrame { get; set; }
        public Drawable MarkedFrame { get; set; }
        public Drawable LastMarkedFrame { get; set; }
        public string StrFirstMarked { get; set; }
        public string StrLastMarked { get; set; }
        public string StrSameDayMarked { get; set; }
        public string StrToday { get; set; }
        public string StrTomorrow { get; set; }
        public string DayAfterTomorrow { get; set; }
        /// <summary>
        /// When true, a day that is both first and last marked does not get the same-day label and
        /// frame.
        /// </summary>
        public bool IsSingle { get; set; }
        public CalendarView(Context context, DateTime displayDate)
            : base(context)
        {
            this.Orientation = Android.Widget.Orientation.Vertical;
            this.context = context;
            this.CalendarHeader = new CalendarHeader(this);
            this.AddView(this.CalendarHeader);

            this.DisplayDate = displayDate;
            // Steps back from the 1st by its DayOfWeek, with Sunday as 0. If the 1st is a
            // Wednesday (3), the grid starts three days earlier on a Sunday of the previous month;
            // if the 1st is a Sunday, the grid starts on the 1st itself.
            this.FirstDateOfCalendar = new DateTime(this.DisplayDate.Year, this.DisplayDate.Month, 1).AddDays(-1 * (int)(new DateTime(this.DisplayDate.Year, this.DisplayDate.Month, 1).DayOfWeek));
            // Must come after the FirstDateOfCalendar assignment, because the grid's constructor
            // tags its cells from that date.
            this.CalendarGrid = new CalendarGrid(this);
            this.AddView(this.CalendarGrid);
            this.Clickable = false;
        }
        /// <summary>
        /// Builds a view for another month with the same settings as calendarView. Its callbacks,
        /// colours, drawables and strings are assigned from calendarView, so reference values such
        /// as WeekHeaderText and the drawables are the same instances in both views.
        /// </summary>
        public CalendarView(Context context, DateTime displayDate,CalendarView calendarView)
            : base(context)
        {
            //Get Setting-----------
            this.OnCalendarDayClicked = calendarView.OnCalendarDayClicked;
            this.IsDateMarked = calendarView.IsDateMarked;
            this.IsFirstDateMarked = calendarView.IsFirstDateMarked;
            this.IsLastDateMarked = calendarView.IsLastDateMarked;
            this.IsDateAvailable = calendarView.IsDateAvailable;

            this.HeaderBackgoundColor = calendarView.HeaderBackgoundColor;
            this.TitleTextColor = calendarView.TitleTextColor;
            this.WeekHeaderTextColor = calendarView.WeekHeaderTextColor;
            this.SpliterColor = calendarView.SpliterColor;
            this.WeekHeaderText = calendarView.WeekHeaderText;
            this.UnavailableCellColor = calendarView.UnavailableCellColor;
            this.UnavailableTextColor = calendarView.UnavailableTextColor;
            this.AvailableCellColor = calendarView.AvailableCellColor;
            this.AvailableTextColor = calendarView.AvailableTextColor;

            this.DefaultSubTextColor = calendarView.DefaultSubTextColor;
            this.MarkedSubTextColor = calendarView.MarkedSubTextColor;
            this.HolidaySubTextColor = calendarView.HolidaySubTextColor;

            this.EmptyFrame = calendarView.EmptyFrame;
            this.FirstMarkedFrame = calendarView.FirstMarkedFrame;
            this.MarkedFrame = calendarView.MarkedFrame;
            this.LastMarkedFrame = calendarView.LastMarkedFrame;

            this.StrFirstMarked = calendarView.StrFirstMarked;
            this.StrLastMarked = calendarView.StrLastMarked;
            this.StrSameDayMarked = calendarView.StrSameDayMarked;
            this.IsSingle = calendarView.IsSingle;

            this.StrToday = calendarView.StrToday;
            this.StrTomorrow = calendarView.StrTomorrow;
            this.DayAfterTomorrow = calendarView.DayAfterTomorrow;

            //-----------------------

            this.DisplayDate = displayDate;
            // Same Sunday-start calculation as the other constructor. The settings are copied
            // first so they are in place when the header and grid are created below.
            this.FirstDateOfCalendar = new DateTime(this.DisplayDate.Year, this.DisplayDate.Month, 1).AddDays(-1 * (int)(new DateTime(this.DisplayDate.Year, this.DisplayDate.Month, 1).DayOfWeek));

            this.Orientation = Android.Widget.Orientation.Vertical;
            this.context = context;
            this.CalendarHeader = new CalendarHeader(this);
            this.AddView(this.CalendarHeader);

            this.CalendarGrid = new CalendarGrid(this);
            this.AddView(this.CalendarGrid);
            this.Clickable = false;
        }
        /// <summary>
        /// Call after construction and after changing settings. It recomputes the first grid date,
        /// then repaints the header and the grid, which rewrites the cell tags so clicks report the
        /// new dates.
        /// </summary>
        public void SetDisplayDate(DateTime displayDate)
        {
            this.DisplayDate = displayDate;
            this.FirstDateOfCalendar = new DateTime(this.DisplayDate.Year, this.DisplayDate.Month, 1).AddDays(-1 * (int)(new DateTime(this.DisplayDate.Year, this.DisplayDate.Month, 1).DayOfWeek));
            //重建日曆
            this.CalendarHeader.BuildHeader();
            this.CalendarGrid.BuildLayout();
            
        }
        public void HandleCalendarDayClicked(DateTime displayDate)
        {
            // Clicks are ignored when no handler is set.
            if (this.OnCalendarDayClicked != null)
            {
                this.OnCalendarDayClicked(displayDate);
            }
        }
        /// <summary>
        /// Returns false when IsDateMarked is null, so an unconfigured view marks nothing; the
        /// first and last checks below follow the same rule.
        /// </summary>
        public bool HandleDayIsMarked(DateTime displayDate)
        {
            if (this.IsDateMarked != null && this.IsDateMarked(displayDate))
                return true;
            else
                return false;
        }
        public bool HandleDayIsFirstMarked(DateTime displayDate)
        {
            if (this.IsFirstDateMarked != null && this.IsFirstDateMarked(displayDate))
                return true;
            else
                return false;
        }
        public bool HandleDayIsLastMarked(DateTime displayDate)
        {
            if (this.IsLastDateMarked != null && this.IsLastDateMarked(displayDate))
                return true;
            else
                return false;
        }
        public bool HandleDayIsAvailable(DateTime displayDate)
        {
            // A null predicate counts as available, so by default every in-month day is clickable.
            if (this.IsDateAvailable == null || this.IsDateAvailable(displayDate))
                return true;
            else
                return false;
        }
    }
}
