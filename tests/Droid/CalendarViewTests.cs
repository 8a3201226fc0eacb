/*
 * Tests the month calendar control. Show builds it on the UI thread and runs each test's own
 * predicates and callbacks before SetDisplayDate draws the month. Cell finds a day by its offset
 * from the grid's first Sunday: the row is the offset divided by 7 and the column is the
 * remainder. A wrong grid start therefore reads the wrong cell. The tests cover the six-week grid,
 * which days are clickable and coloured, clicks after a month change, marked trip frames and
 * subtitles, and the adapter's row count.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using BelneTec.Components.MonoDroid.CalendarControllers;
using Xunit;

namespace Droid.Tests
{
    public class CalendarViewTests
    {
        // May 2021 starts on a Saturday, so its grid starts on Sunday 25 April and ends on 5 June.
        static readonly DateTime May2021 = new DateTime(2021, 5, 1);
        /// <summary>
        /// Every Cell lookup for May counts days from this Sunday, so it has to be the first cell
        /// of the May grid.
        /// </summary>
        static readonly DateTime GridStart = new DateTime(2021, 4, 25);
        /// <summary>
        /// The Sunday-first order matches offset % 7, where 0 is the Sunday column.
        /// </summary>
        static readonly int[] Columns =
        {
            Resource.Id.SundayDayLayout, Resource.Id.MondayDayLayout, Resource.Id.TuesDayLayout, Resource.Id.WednesDayLayout,
            Resource.Id.ThursDayLayout, Resource.Id.FriDayLayout, Resource.Id.SaturDayLayout,
        };
        /// <summary>
        /// These two colours tell a cell's background apart: chosen days get Available, the rest
        /// get Unavailable.
        /// </summary>
        static readonly Color Available = Color.ParseColor("#eeeeee");
        static readonly Color Unavailable = Color.ParseColor("#ffffff");
        /// <summary>
        /// Each frame is a separate instance, so Assert.Same can tell which one a cell received.
        /// </summary>
        static readonly Drawable Empty = new Drawable("empty"), First = new Drawable("first"), Marked = new Drawable("marked"), Last = new Drawable("last");

        // A calendar set up the way the app's date screen does, shown at the given month.
        static CalendarView Show(DateTime month, Action<CalendarView> setup = null)
        {
            var act = Host.Start();
            return AndroidHost.RunOnUiThread(() =>
            {
                var cv = new CalendarView(act, DateTime.Today);
                cv.WeekHeaderText = new[] { "週日", "週一", "週二", "週三", "週四", "週五", "週六" };
                cv.AvailableCellColor = Available;
                cv.UnavailableCellColor = Unavailable;
                cv.EmptyFrame = Empty;
                cv.FirstMarkedFrame = First;
                cv.MarkedFrame = Marked;
                cv.LastMarkedFrame = Last;
                cv.StrFirstMarked = "出發";
                cv.StrLastMarked = "回程";
                cv.StrSameDayMarked = "往返";
                // Setup runs before SetDisplayDate so its predicates and callbacks are in place
                // when the cells are drawn.
                setup?.Invoke(cv);
                cv.SetDisplayDate(month);
                return cv;
            });
        }

        /// <summary>
        /// Example: 20 May 2021 is 25 days after 25 April. That gives row 25 / 7 = 3 and column 25
        /// % 7 = 4, the Thursday column, and 20 May 2021 is a Thursday.
        /// </summary>
        static LinearLayout Cell(CalendarView cv, DateTime date, DateTime gridStart)
        {
            int index = (date - gridStart).Days;
            return cv.CalendarGrid.GetChildAt(index / 7).FindViewById<LinearLayout>(Columns[index % 7]);
        }

        static string Day(LinearLayout cell) => cell.FindViewById<TextView>(Resource.Id.txtDay).Text;
        static string SubTitle(LinearLayout cell) => cell.FindViewById<TextView>(Resource.Id.txtSubTitle).Text;
        static object Frame(LinearLayout cell) => cell.FindViewById<LinearLayout>(Resource.Id.Frame).Background;

        [Fact]
        public void GridShowsSixWeeksFromTheSundayBeforeTheFirst()
        {
            var cv = Show(May2021);
            Assert.Equal("2021年5月", cv.CalendarHeader.FindViewById<TextView>(Resource.Id.txtCalendarHeader).Text);
            Assert.Equal("週日", cv.CalendarHeader.FindViewById<TextView>(Resource.Id.txtSunday).Text);
            // Six rows of seven give 42 days, from 25 April to 5 June.
            Assert.Equal(6, cv.CalendarGrid.ChildCount);

            var april25 = Cell(cv, GridStart, GridStart);
            Assert.Equal("25", Day(april25));
            // A day from the previous month is shown but cannot be clicked and gets the
            // Unavailable colour.
            Assert.False(april25.Clickable);
            Assert.Equal(Unavailable, april25.Background);

            var may1 = Cell(cv, May2021, GridStart);
            Assert.Equal("1", Day(may1));
            Assert.True(may1.Clickable);
            Assert.Equal(Available, may1.Background);

            // 5 June is offset 41, which is row 5, column 6: the grid's last cell.
            var june5 = Cell(cv, new DateTime(2021, 6, 5), GridStart);
            Assert.Equal("5", Day(june5));
            Assert.False(june5.Clickable);
        }

        [Fact]
        public void TappingADayReportsItsDateAlsoAfterMovingToAnotherMonth()
        {
            DateTime tapped = default;
            // The click callback is set in setup, before the first draw.
            var cv = Show(May2021, c => c.OnCalendarDayClicked = d => tapped = d);
            AndroidHost.RunOnUiThread(() => Cell(cv, new DateTime(2021, 5, 20), GridStart).PerformClick());
            Assert.Equal(new DateTime(2021, 5, 20), tapped);

            // June 2021 starts on a Tuesday: its grid starts on 30 May.
            var juneStart = new DateTime(2021, 5, 30);
            // After the month changes, cells must be located from the new grid start. 2 June is
            // offset 3, which is row 0, column 3 (Wednesday).
            AndroidHost.RunOnUiThread(() => cv.SetDisplayDate(new DateTime(2021, 6, 1)));
            var june2 = Cell(cv, new DateTime(2021, 6, 2), juneStart);
            Assert.Equal("2", Day(june2));
            AndroidHost.RunOnUiThread(() => june2.PerformClick());
            Assert.Equal(new DateTime(2021, 6, 2), tapped);
        }

        [Fact]
        public void DaysOutsideTheValidRangeCannotBeChosen()
        {
            // Both ends of the range count as available.
            var cv = Show(May2021, c => c.IsDateAvailable = d => d >= new DateTime(2021, 5, 10) && d <= new DateTime(2021, 5, 20));
            // The test checks each edge of the range and the day just outside it.
            foreach (var (day, valid) in new[] { (9, false), (10, true), (20, true), (21, false) })
            {
                var cell = Cell(cv, new DateTime(2021, 5, day), GridStart);
                Assert.Equal(valid, cell.Clickable);
                Assert.Equal(valid ? Available : Unavailable, cell.Background);
            }
        }

        [Fact]
        public void ChosenDatesAreMarkedFromDepartureToReturn()
        {
            DateTime go = new DateTime(2021, 5, 10), back = new DateTime(2021, 5, 12);
            var cv = Show(May2021, c =>
            {
                // The lambdas capture go and back, so reassigning back later changes what the next
                // redraw marks.
                c.IsDateMarked = d => d >= go && d <= back;
                c.IsFirstDateMarked = d => d == go;
                c.IsLastDateMarked = d => d == back;
            });
            var cells = new[] { 10, 11, 12, 13 };
            // 11 May is inside the range but is neither the first nor the last day, so it gets the
            // Marked frame and no subtitle. 13 May is outside the range and gets the Empty frame.
            var expected = new[] { (First, "出發"), (Marked, ""), (Last, "回程"), (Empty, "") };
            for (int i = 0; i < cells.Length; i++)
            {
                var cell = Cell(cv, new DateTime(2021, 5, cells[i]), GridStart);
                Assert.Same(expected[i].Item1, Frame(cell));
                Assert.Equal(expected[i].Item2, SubTitle(cell));
            }

            // A same-day trip marks one day as both; a one-way date (IsSingle) only as the departure.
            back = go;
            // A redraw is needed so the new back value is read.
            AndroidHost.RunOnUiThread(() => cv.SetDisplayDate(May2021));
            Assert.Equal("往返", SubTitle(Cell(cv, go, GridStart)));
            // A same-day trip uses the plain Marked frame together with the "往返" subtitle.
            Assert.Same(Marked, Frame(Cell(cv, go, GridStart)));
            // IsSingle is set before the redraw so the day is marked only as the departure.
            AndroidHost.RunOnUiThread(() => { cv.IsSingle = true; cv.SetDisplayDate(May2021); });
            Assert.Equal("出發", SubTitle(Cell(cv, go, GridStart)));
            Assert.Same(First, Frame(Cell(cv, go, GridStart)));
        }

        [Fact]
        public void TheDayAdapterGivesTheListAViewForEachCell()
        {
            var act = Host.Start();
            var rows = AndroidHost.RunOnUiThread(() =>
            {
                // The callback runs once per position and tags each view with its position.
                var adapter = new CalendarViewAdapter(act) { OnGetViewAction = (position, view, parent) => view.Tag = position.ToString() };
                return new ListView(act) { Adapter = adapter }.GetRows();
            });
            // 42 rows match the six-by-seven grid. The tag on the last row is "41", so positions
            // start at 0.
            Assert.Equal(42, rows.Count);
            Assert.Equal("41", rows[41].Tag.ToString());
        }
    }
}
