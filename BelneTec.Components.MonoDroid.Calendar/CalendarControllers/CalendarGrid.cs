/*
 * Builds a six-row, seven-column grid of day cells for one month and repaints them when asked. The
 * constructor inflates one week layout per row, collects that row's seven day cells in
 * Sunday-to-Saturday order into dayLayouts, and wires each cell's click back to the owning
 * CalendarView. BuildLayout later walks that same list, so list position n always stands for
 * FirstDateOfCalendar plus n days. The colours, drawables, labels and the availability and marking
 * predicates are all read from the CalendarView during each BuildLayout, so that view's settings
 * must be in place before it runs.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using System;
using Android.Runtime;
using Android.Graphics;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
	public class CalendarGrid : LinearLayout
	{
        /// <summary>
        /// One inflated week row per entry, six in all, in top-to-bottom order.
        /// </summary>
        private List<View> weekLayouts;
        /// <summary>
        /// All 42 day cells in row-major order; BuildLayout relies on this order to map an index to
        /// a date.
        /// </summary>
        private List<LinearLayout> dayLayouts;
        private CalendarView calendarView { get; set; }
        private Context context;
        public CalendarGrid(CalendarView calendarView)
            : base(calendarView.Context)
        {
            this.context = calendarView.Context;
            this.calendarView = calendarView;
            Orientation = Android.Widget.Orientation.Vertical;
            // Keeps the day cells' children from taking focus away from the grid.
            this.DescendantFocusability = DescendantFocusability.BlockDescendants;

            weekLayouts = new List<View>();
            dayLayouts = new List<LinearLayout>();

            // Six weeks of seven days cover any month. The 1st sits at most six cells in and a
            // month has at most 31 days, so at most 37 of the 42 cells are needed.
            for (int i = 0; i < 6; i++)
            {
                //生成6個W
                LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
                // Inflated without a root, so AddView attaches each row with default layout
                // parameters.
                View weekLayout = inflater.Inflate(Resource.Layout.uc_calendarday, null);
                AddView(weekLayout);
                weekLayouts.Add(weekLayout);

                for (int j = 0; j < 7; j++)
                {
                    LinearLayout dayLayout;
                    // Maps column j to the matching weekday cell of this row, Sunday first. The
                    // default branch is never reached because j stays within 0..6.
                    switch (j)
                    {
                        case 0:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.SundayDayLayout);
                            break;
                        case 1:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.MondayDayLayout);
                            break;
                        case 2:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.TuesDayLayout);
                            break;
                        case 3:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.WednesDayLayout);
                            break;
                        case 4:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.ThursDayLayout);
                            break;
                        case 5:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.FriDayLayout);
                            break;
                        case 6:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.SaturDayLayout);
                            break;
                        default:
                            dayLayout = weekLayouts[i].FindViewById<LinearLayout>(Resource.Id.SundayDayLayout);
                            break;
                    }
                    // Row i, column j falls i*7+j days after the first grid date; for example, row
                    // 2, column 3 is 17 days in.
                    DateTime displayDate = this.calendarView.FirstDateOfCalendar.AddDays(i * 7 + j);
                    dayLayouts.Add(dayLayout);
                    // The tag holds the date as an eight-digit year-month-day string so the click
                    // handler can rebuild it. BuildLayout rewrites the tag whenever the displayed
                    // month changes.
                    dayLayout.Tag = displayDate.ToString("yyyyMMdd");
                    dayLayout.Click += (sender, e) =>
                    {
                        // Reads the tag at click time instead of using the captured displayDate,
                        // so a click after BuildLayout reports the newly shown date. Characters
                        // 0-3 are the year, 4-5 the month and 6-7 the day.
                        DateTime datetime = new DateTime(int.Parse(dayLayout.Tag.ToString().Substring(0, 4)), int.Parse(dayLayout.Tag.ToString().Substring(4, 2)), int.Parse(dayLayout.Tag.ToString().Substring(6, 2)));
                        this.calendarView.HandleCalendarDayClicked(datetime);
                    };
                }
            }
        }
        /// <summary>
        /// Called from SetDisplayDate after FirstDateOfCalendar and DisplayDate are recomputed.
        /// Each cell is first reset to the empty frame and a blank subtitle so nothing from the
        /// previous month stays on screen.
        /// </summary>
        public void BuildLayout()
        {
            //Get Index
            int index = 0;
            foreach (LinearLayout dayLayout in dayLayouts)
            {
                DateTime displayDate = this.calendarView.FirstDateOfCalendar.AddDays(index);
                index++;

                dayLayout.Tag = displayDate.ToString("yyyyMMdd");
                //取得顯示物件
                LinearLayout Frame = dayLayout.FindViewById<LinearLayout>(Resource.Id.Frame);
                Frame.SetBackgroundDrawable(this.calendarView.EmptyFrame);
                TextView txtDay = dayLayout.FindViewById<TextView>(Resource.Id.txtDay);
                txtDay.Text = displayDate.Day.ToString();
                TextView txtSubTitle = dayLayout.FindViewById<TextView>(Resource.Id.txtSubTitle);
                txtSubTitle.Text = "";

                // Comparing only the month number is enough because the 42 days span just the
                // previous, current and next month. Days outside the shown month are greyed out
                // and ignore clicks, and their subtitle colour and frame keep the reset values.
                if (displayDate.Month != this.calendarView.DisplayDate.Month)
                {
                    dayLayout.SetBackgroundColor(this.calendarView.UnavailableCellColor);
                    txtDay.SetTextColor(this.calendarView.UnavailableTextColor);
                    dayLayout.Clickable = false;
                }
                else
                {
                    txtSubTitle.SetTextColor(this.calendarView.DefaultSubTextColor);
                    // Grid dates come from a midnight first date, so they compare equal to
                    // DateTime.Today. These three checks are mutually exclusive, and a marked
                    // label set further down replaces them.
                    if (displayDate == DateTime.Today)
                    {
                        txtSubTitle.Text = this.calendarView.StrToday;
                    }
                    if (displayDate == DateTime.Today.AddDays(1))
                    {
                        txtSubTitle.Text = this.calendarView.StrTomorrow;
                    }
                    if (displayDate == DateTime.Today.AddDays(2))
                    {
                        txtSubTitle.Text = this.calendarView.DayAfterTomorrow;
                    }
                    //判斷日期狀態
                    if (!this.calendarView.HandleDayIsAvailable(displayDate))
                    {
                        // Unavailable in-month days get the same greyed look as out-of-month days
                        // and ignore clicks. The today or tomorrow label set above is kept.
                        dayLayout.SetBackgroundColor(this.calendarView.UnavailableCellColor);
                        txtDay.SetTextColor(this.calendarView.UnavailableTextColor);
                        dayLayout.Clickable = false;
                    }
                    else
                    {
                        // Clickable is set back to true because an earlier BuildLayout may have
                        // turned it off for this cell.
                        dayLayout.Clickable = true;
                        dayLayout.SetBackgroundColor(this.calendarView.AvailableCellColor);
                        txtDay.SetTextColor(this.calendarView.AvailableTextColor);
                        if (this.calendarView.HandleDayIsMarked(displayDate))
                        {
                            Frame = dayLayout.FindViewById<LinearLayout>(Resource.Id.Frame);
                            txtSubTitle.SetTextColor(this.calendarView.MarkedSubTextColor);
                            // A day that is both first and last of the marking gets the same-day
                            // label and the plain marked frame. When IsSingle is set, such a day
                            // falls through to the first-marked branch instead.
                            if (this.calendarView.HandleDayIsFirstMarked(displayDate) && this.calendarView.HandleDayIsLastMarked(displayDate) && !this.calendarView.IsSingle)
                            {
                                txtSubTitle.Text = this.calendarView.StrSameDayMarked;
                                Frame.SetBackgroundDrawable(this.calendarView.MarkedFrame);
                            }
                            else if (this.calendarView.HandleDayIsFirstMarked(displayDate))
                            {
                                Frame.SetBackgroundDrawable(this.calendarView.FirstMarkedFrame);
                                txtSubTitle.Text = this.calendarView.StrFirstMarked;
                            }
                            else if (this.calendarView.HandleDayIsLastMarked(displayDate))
                            {
                                Frame.SetBackgroundDrawable(this.calendarView.LastMarkedFrame);
                                txtSubTitle.Text = this.calendarView.StrLastMarked;
                            }
                            else
                            {
                                // A day inside the marked range keeps any today, tomorrow or
                                // day-after label, now in the marked subtitle colour.
                                Frame.SetBackgroundDrawable(this.calendarView.MarkedFrame);
                            }
                        }
                    }
                }
            }
        }
	}
}
