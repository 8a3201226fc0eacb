/*
 * An Android activity lets the user pick flight departure and return dates on a scrolling month
 * calendar. OnCreate wires the navigation bar, three date buttons and a CalendarView shown through
 * AdapterCalendar in a ListView. The CalendarView callbacks read checkinDate, checkOutDate and
 * IsCheckIn, so each tap changes those fields and then refreshes the adapter to redraw the cells.
 * IsCheckIn chooses whether a tap sets the departure or the return date; the buttons and the
 * "clickbut" intent extra switch it. The dates are copied into ThisSearchModel only by the right
 * navigation button, while the left one calls Back without writing them.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using BelneTec.Components.MonoDroid.CalendarControllers;
using System.Collections.Generic;
using Com.BrinoNex.FlightTicket.Model;
using Android.Content;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity (Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActCalendar : BaseActivity
    {
        /// <summary>
        /// Departure day, kept at midnight by the constructor call in OnCreate; checkOutDate keeps
        /// whatever time of day the model held.
        /// </summary>
        private DateTime checkinDate;
        private DateTime checkOutDate;
        private Calendar_Btn btnCalendar1;
        private Calendar_Btn btnCalendar2;
        private Calendar_Btn btnCalendar3;
        private CalendarView calendarView;
        private ListView listCalendars;
        /// <summary>
        /// True while the next calendar tap sets the departure date, false while it sets the return
        /// date; it also picks which button looks pressed and which month ScrollTo shows.
        /// </summary>
        bool IsCheckIn = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.A1_3_1_Calendar);

            //TopBar
            NavigationView nv = FindViewById<NavigationView>(Resource.Id.ntv_calendar);
            nv._activity = this;
            nv._lbl_title_text = this.Resources.GetString(Resource.String.ticket_title_flight);
            nv._btn_left_text = "返回";
            nv._btn_right_text = "確認";
            nv.SetNavData();
            nv.SetBtnLeftCustomClick((sender, e) => { Back(); });
            nv.SetBtnRightCustomClick((sender, e) =>
            {
                ThisSearchModel.GoDepDate = checkinDate;
                ThisSearchModel.ReturnDepDate = checkOutDate;
                Back();
            });

            LinearLayout lloneWay = FindViewById<LinearLayout>(Resource.Id.loneWay);
            LinearLayout llround = FindViewById<LinearLayout>(Resource.Id.llround);
            // Only "0" and "1" are handled; for an empty FlightType neither layout is toggled
            // here, because the default "1" is assigned further down, after this switch.
            switch (ThisSearchModel.FlightType)
            {
                //"0" 單程，"1" 來回
                case "0"://one way
                    lloneWay.Visibility = ViewStates.Visible;
                    llround.Visibility = ViewStates.Gone;
                    break;
                case "1"://round trip
                    lloneWay.Visibility = ViewStates.Gone;
                    llround.Visibility = ViewStates.Visible;
                    break;
            }

            // Rebuilding from Year/Month/Day drops the time of day, so later comparisons against
            // day values treat the departure as midnight of that day.
            checkinDate = new DateTime(ThisSearchModel.GoDepDate.Year, ThisSearchModel.GoDepDate.Month, ThisSearchModel.GoDepDate.Day);
            checkOutDate = ThisSearchModel.ReturnDepDate;

            btnCalendar1 = FindViewById<Calendar_Btn>(Resource.Id.btncalendar1);
            btnCalendar2 = FindViewById<Calendar_Btn>(Resource.Id.btncalendar2);
            btnCalendar3 = FindViewById<Calendar_Btn>(Resource.Id.btncalendar3);

            // Buttons 1 and 2 belong to the round-trip layout and button 3 to the one-way layout;
            // 1 and 3 both show the departure and share FunCheckInDate, so both must be updated
            // whenever checkinDate changes.
            btnCalendar1.SetContent(this, "出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"), EnumCalendarType.ToAndFro);
            btnCalendar1.SetClick(FunCheckInDate);
            btnCalendar2.SetContent(this, "回程日", checkOutDate.ToString("yyyy/MM/dd HH:mm"), EnumCalendarType.ToAndFro);
            btnCalendar2.SetClick(FunCheckOutDate);
            btnCalendar3.SetContent(this, "出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"), EnumCalendarType.OneWay);
            btnCalendar3.SetClick(FunCheckInDate);

            btnCalendar1.SetMarginLeft(10);
            btnCalendar2.SetMarginLeft(10);

            IsCheckIn = true;
            Intent intent = this.Intent;
            // "checkout" starts in return-date mode. A non-empty DateTimeStart switches on the
            // lead-time rule in IsDateAvailable. DateTimeEnd is an inclusive upper bound read with
            // DateTime.Parse and compared with ToShortDateString, so it must be in the current
            // culture's short date format.
            string strClickBut = intent.GetStringExtra("clickbut");
            string strDateTimeStart = intent.GetStringExtra("DateTimeStart");
            string strDateTimeEnd = intent.GetStringExtra("DateTimeEnd");
            if (strClickBut == "checkout")
            {
                IsCheckIn = false;
            }
            FunButStyle();
            btnCalendar1.ImageVisibility(ViewStates.Gone);
            btnCalendar2.ImageVisibility(ViewStates.Gone);
            btnCalendar3.ImageVisibility(ViewStates.Gone);
            listCalendars = FindViewById<ListView>(Resource.Id.listCalendars);
            listCalendars.SetBackgroundColor(Android.Graphics.Color.White);

            calendarView = new CalendarView(this, DateTime.Today);
            calendarView.SetBackgroundColor(Android.Graphics.Color.ParseColor("#ffffff"));
            calendarView.HeaderBackgoundColor = Android.Graphics.Color.ParseColor("#ffffff");
            calendarView.TitleTextColor = Android.Graphics.Color.ParseColor("#898e91");
            calendarView.WeekHeaderTextColor = Android.Graphics.Color.ParseColor("#313d49");
            calendarView.SpliterColor = Android.Graphics.Color.ParseColor("#eeeeee");
            calendarView.WeekHeaderText = new string[] { "週日", "週一", "週二", "週三", "週四", "週五", "週六" };
            calendarView.UnavailableCellColor = Android.Graphics.Color.ParseColor("#ffffff");
            calendarView.UnavailableTextColor = Android.Graphics.Color.ParseColor("#c4cacd");
            calendarView.AvailableCellColor = Android.Graphics.Color.ParseColor("#eeeeee");
            calendarView.AvailableTextColor = Android.Graphics.Color.ParseColor("#606366");
            calendarView.DefaultSubTextColor = Android.Graphics.Color.ParseColor("#0072ff");
            calendarView.MarkedSubTextColor = Android.Graphics.Color.ParseColor("#ff422f");
            calendarView.HolidaySubTextColor = Android.Graphics.Color.ParseColor("#ff6600");

            calendarView.EmptyFrame = this.Resources.GetDrawable(Resource.Drawable.calendar_cell_bg_now2);
            calendarView.FirstMarkedFrame = this.Resources.GetDrawable(Resource.Drawable.calendar_cell_bg_holiday_start);
            calendarView.MarkedFrame = this.Resources.GetDrawable(Resource.Drawable.calendar_cell_bg_holiday);
            calendarView.LastMarkedFrame = this.Resources.GetDrawable(Resource.Drawable.calendar_cell_bg_holiday_end);

            if (string.IsNullOrWhiteSpace(ThisSearchModel.FlightType))
            {
                //0 單程，1 來回
                ThisSearchModel.FlightType = "1";
                calendarView.IsSingle = false;
            }

            // One-way uses the start frame for both ends, so the single departure day is drawn
            // with one marker.
            if (ThisSearchModel.FlightType == "0")//單程的時候
            {
                calendarView.FirstMarkedFrame = this.Resources.GetDrawable(Resource.Drawable.calendar_cell_bg_holiday_start);
                calendarView.LastMarkedFrame = this.Resources.GetDrawable(Resource.Drawable.calendar_cell_bg_holiday_start);
                calendarView.IsSingle = true;
            }

            calendarView.StrFirstMarked = "出發";
            calendarView.StrLastMarked = "回程";
            calendarView.StrSameDayMarked = "往返";
            calendarView.StrToday = "今天";
            calendarView.StrTomorrow = "明天";
            calendarView.DayAfterTomorrow = "後天";

            int i = 0;
            // In departure mode a tap sets the departure and then flips to return mode. If the new
            // departure is on or after the return, the return moves two days later: departure day
            // 10 with return day 9 gives return day 12. A tap on the day equal to DateTimeEnd is
            // ignored.
            calendarView.OnCalendarDayClicked += (displayDate) =>
            {
                if (IsCheckIn)
                {
                    if (!string.IsNullOrWhiteSpace(strDateTimeEnd) && displayDate.ToShortDateString() == strDateTimeEnd)
                    {
                        return;
                    }
                    checkinDate = displayDate;
                    btnCalendar1.ChangeValue("出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"));
                    btnCalendar3.ChangeValue("出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"));

                    if (DateTime.Compare(checkinDate, checkOutDate) >= 0 || checkinDate.ToString("yyyy/MM/dd").Equals(checkOutDate.ToString("yyyy/MM/dd")))
                    {
                        checkOutDate = checkinDate.AddDays(2);
                        btnCalendar2.ChangeValue("回程日", checkOutDate.ToString("yyyy/MM/dd HH:mm"));
                    }

                    // A one-way trip has no separate return, so the range collapses to the
                    // departure day.
                    if (ThisSearchModel.FlightType == "0")
                    {
                        checkOutDate = checkinDate;
                    }

                    IsCheckIn = false;
                    FunButStyle();
                }
                else
                {
                    i++;
                    // Tapping the departure day in return mode makes a same-day round trip; the
                    // early return skips the one-way reset below, leaving IsCheckIn false.
                    if (displayDate == checkinDate)
                    {
                        checkOutDate = displayDate;
                        btnCalendar2.ChangeValue("回程日", checkOutDate.ToString("yyyy/MM/dd HH:mm"));
                        btnCalendar1.ChangeValue("出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"));
                        btnCalendar3.ChangeValue("出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"));
                        var adapterCalendar = (AdapterCalendar)listCalendars.Adapter;
                        adapterCalendar.NotifyDataSetChanged();
                        ScrollTo();
                        return;
                    }
                    checkOutDate = displayDate;
                    btnCalendar2.ChangeValue("回程日", checkOutDate.ToString("yyyy/MM/dd HH:mm"));


                    // A return earlier than the departure pulls the departure back one day, e.g.
                    // departure day 10 and a tap on day 7 gives departure day 6 and return day 7.
                    // IsCheckIn stays false, so further taps keep changing the return.
                    if (checkOutDate <= checkinDate)
                    {
                        checkinDate = checkOutDate.AddDays(-1);
                        btnCalendar1.ChangeValue("出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"));
                        btnCalendar3.ChangeValue("出發日", checkinDate.ToString("yyyy/MM/dd HH:mm"));
                    }

                }

                // Resetting to departure mode means every tap on a one-way trip picks the
                // departure again.
                if (ThisSearchModel.FlightType == "0")//單程的時候
                {
                    IsCheckIn = true;
                }

                // Refreshing the adapter makes the availability and marking callbacks run again
                // against the updated fields.
                var adapter = (AdapterCalendar)listCalendars.Adapter;
                adapter.NotifyDataSetChanged();
                ScrollTo();
            };

            // The one-way sync comes first because the marking callbacks below use checkOutDate.
            calendarView.IsDateAvailable += delegate(DateTime displayDate)
            {
                if (ThisSearchModel.FlightType == "0")//單程的時候
                {
                    checkOutDate = checkinDate;
                }

                bool isAvailable = false;

                if (IsCheckIn)
                {
                    // DateTime.Parse of ToShortDateString yields midnight of the departure day, so
                    // any day on or after it is selectable and earlier days are greyed out.
                    isAvailable = displayDate >= DateTime.Parse(checkinDate.ToShortDateString());

                    // When DateTimeStart is given, the lead-time check replaces the earlier result
                    // rather than adding to it. From 18:00 the earliest day is today plus four,
                    // otherwise today plus three; at 17:59 that is three days ahead.
                    if (!string.IsNullOrEmpty(strDateTimeStart))
                    {
                        DateTime dt = DateTime.Now;
                        if (DateTime.Now.Hour >= 18)
                        {
                            dt = DateTime.Today.AddDays(4);
                        }
                        else
                        {
                            dt = DateTime.Today.AddDays(3);
                        }
                        isAvailable = displayDate >= dt;
                    }
                    if (!string.IsNullOrEmpty(strDateTimeEnd))
                    {
                        isAvailable = isAvailable
                            && displayDate <= DateTime.Parse(strDateTimeEnd);
                    }
                }
                else
                {
                    isAvailable = displayDate >= DateTime.Parse(checkinDate.ToShortDateString());
                    if (!string.IsNullOrEmpty(strDateTimeEnd))
                    {
                        isAvailable = isAvailable
                            && displayDate <= DateTime.Parse(strDateTimeEnd);
                    }
                }
                return isAvailable;
            };

            // Marked days are the inclusive range from departure to return, compared by day only;
            // the first and last checks choose the start and end frames.
            calendarView.IsDateMarked += displayDate => (displayDate >= DateTime.Parse(checkinDate.ToShortDateString())
                && displayDate <= DateTime.Parse(checkOutDate.ToShortDateString())) ? true : false;
            calendarView.IsFirstDateMarked += displayDate => displayDate == DateTime.Parse(checkinDate.ToShortDateString()) ? true : false;
            calendarView.IsLastDateMarked += displayDate => displayDate == DateTime.Parse(checkOutDate.ToShortDateString()) ? true : false;

            // The adapter is created only after every callback is attached, so the first render
            // already uses them.
            listCalendars.Adapter = new AdapterCalendar(this, calendarView);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Scrolling on resume also covers the first display, after OnCreate has set the dates
            // and mode.
            ScrollTo();
        }

        private void FunCheckInDate(object sender, EventArgs e)
        {
            IsCheckIn = true;
            FunButStyle();

            // A new adapter is built instead of NotifyDataSetChanged so every month redraws under
            // the new mode; the same happens in FunCheckOutDate.
            listCalendars.Adapter = new AdapterCalendar(this, calendarView);

            ScrollTo();
        }

        private void FunCheckOutDate(object sender, EventArgs e)
        {
            IsCheckIn = false;
            FunButStyle();

            listCalendars.Adapter = new AdapterCalendar(this, calendarView);
            ScrollTo();
        }

        /// <summary>
        /// Departure mode shows button 1 pressed and button 2 released, and return mode the
        /// opposite; button 3 always gets the one-way style.
        /// </summary>
        private void FunButStyle()
        {
            btnCalendar1.ClickDown_layout();
            btnCalendar2.ClickUp_layout();
            btnCalendar3.OneWay_layout();
            if (!IsCheckIn)
            {
                btnCalendar1.ClickUp_layout();
                btnCalendar2.ClickDown_layout();
                btnCalendar3.OneWay_layout();
            }
        }
        /// <summary>
        /// Builds "yyyyMM" keys from the current month through December of next year and returns
        /// the position of the given date's month. In month 11, index 0 is month 11, 1 is month 12
        /// and 2 is January of next year. FindIndex returns -1 for months outside that window.
        /// </summary>
        public int AutoListViewIndex(DateTime _indexdate)
        {
            DateTime DTNow = DateTime.Now;
            int iNowMonth = DTNow.Month;
            List<string> strdate = new List<string>();

            for (int i = iNowMonth; i < 13; i++)
            {
                strdate.Add(DTNow.ToString("yyyy") + i.ToString().PadLeft(2, '0'));
            }
            for (int i = 1; i < 13; i++)
            {
                strdate.Add(DTNow.AddYears(1).ToString("yyyy") + i.ToString().PadLeft(2, '0'));
            }
            return strdate.FindIndex(f => f == _indexdate.ToString("yyyyMM"));
        }
        /// <summary>
        /// Shows the month of the departure in departure mode and of the return in return mode, and
        /// passes the result of AutoListViewIndex to SetSelection as a row position.
        /// </summary>
        public void ScrollTo()
        {
            int indexdate = 0;
            if (IsCheckIn)
            {
                indexdate = AutoListViewIndex(checkinDate);
            }
            else
            {
                indexdate = AutoListViewIndex(checkOutDate);
            }
            listCalendars.SetSelection(indexdate);
        }
    }
}
