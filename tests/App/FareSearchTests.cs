/*
 * Tests the fare search screen: its airport, airline, passenger-count and calendar pickers, the
 * fare list they produce, that list's sort and filter panel, and the panel shown when nothing
 * matches. Each test gets a fresh device from SearchForm, which accepts the launch consent and
 * taps the ticket tile on home. Fares parses the list rows out of the screen text, so assertions
 * can compare airlines, prices and times. First and Label recompute the calendar's earliest day
 * and its label, so the tests hold whatever day and hour they run.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class FareSearchTests
    {
        readonly AppFixture app;

        public FareSearchTests(AppFixture app) => this.app = app;

        // The first day the departure calendar allows (ActCalendar: today + 3, from 18:00 today + 4).
        static DateTime First => DateTime.Today.AddDays(DateTime.Now.Hour >= 18 ? 4 : 3);
        /// <summary>
        /// Calendar days are tapped by their yyyyMMdd text. Label is the zero-padded MM月dd日 text
        /// the form shows once a day is chosen.
        /// </summary>
        static string Tag(DateTime d) => d.ToString("yyyyMMdd");
        static string Label(DateTime d) => d.ToString("MM") + "月" + d.ToString("dd") + "日";

        Device.Session SearchForm()
        {
            var device = app.Start();
            // Dismisses the consent dialog of a fresh install, which leaves the device on home.
            device.Run("button 確認");
            Assert.Contains("== ActTicketSearch ==", device.Run("tap LayoutTicket"));
            return device;
        }

        // The rows of the fare list: airline, price, outbound departure time.
        static (string air, int price, string dep)[] Fares(string screen) =>
            Regex.Matches(screen, @"row \d+: (\S+) \| (?:http\S+ \| )?([\d,]+) \| (\d\d:\d\d)").Select(m =>
                (m.Groups[1].Value, int.Parse(m.Groups[2].Value.Replace(",", "")), m.Groups[3].Value)).ToArray();

        [Fact]
        public void PickersFillTheFormAndSearchListsTheRoutesFares()
        {
            var device = SearchForm();
            // Chooses Narita by searching 東京 and tapping its code, then chooses the airline by
            // typing its code into the airline search.
            AppFixture.Run(device, "tap to", "type airports_search 東京", "tap NRT", "tap search_airline", "type airline_search br");
            Assert.Contains("#search_airlines TextView \"長榮航空\"", device.Run("tap BR"));
            // Left wheel index 1 is two adults and right index 1 is one child. The round trip is
            // set from First+2 to First+9.
            AppFixture.Run(device, "tap search_count", "pick count_left 1", "pick count_right 1", "tap sure", "tap search_calendar1", "tap " + Tag(First.AddDays(2)), "tap " + Tag(First.AddDays(9)));
            string screen = device.Run("tap 確認");
            // After confirming, the form shows the chosen return day's label.
            Assert.Contains(Label(First.AddDays(9)), screen);
            screen = device.Run("tap search");
            Assert.Contains("#txt_depart_end TextView \"NRT 東京成田\"", screen);
            Assert.Contains("#txt_adult TextView \"成人2位 小孩1位\"", screen);
            // With an airline chosen, every fare row is that airline.
            Assert.Equal(new[] { "長榮航空" }, Fares(screen).Select(f => f.air).Distinct());

            // One way, another route.
            AppFixture.Run(device, "back", "tap tickets_type_left", "tap from", "tap KHH", "tap to", "tap HKG");
            // The one-way tab shows a single date field in place of the pair.
            screen = device.Run("tap search");
            Assert.Contains("#txt_single_date", screen);
            // As in Fares, an image URL column may come before the price. The pattern fixes the
            // first row's times and airports for the KHH to HKG route.
            Assert.Matches(@"row 0: 中華航空 \| (?:http\S+ \| )?[\d,]+ \| 12:00 \| KHH \| 13:25 \| HKG\r?\n", screen);
        }

        [Fact]
        public void PickersKeepTheirRules()
        {
            var device = SearchForm();
            device.Run("tap search_calendar1");
            // A day before the first allowed one can't be chosen.
            string screen = device.Run("tap " + Tag(First.AddDays(-1)));
            // The day before First is not taken, so its label never shows.
            Assert.DoesNotContain(Label(First.AddDays(-1)), screen);
            // A departure after the return moves the return two days after it.
            screen = device.Run("tap " + Tag(First.AddDays(5)));
            // Departing on First+5 makes the return First+7.
            Assert.Contains(Label(First.AddDays(7)), screen);
            // Leaves the calendar.
            device.Run("tap btn_left");

            // Six adults leave room for one child; changing the adults resets the children.
            AppFixture.Run(device, "tap search_count", "pick count_left 5");
            // Left index 5 is six adults. Two children (right index 2) fall back to none, and one
            // child is kept. Dropping to five adults (left index 4) then puts the child wheel back
            // to 0.
            Assert.Contains("#count_right WheelView \"item 0\"", device.Run("pick count_right 2"));
            Assert.Contains("#count_right WheelView \"item 1\"", device.Run("pick count_right 1"));
            Assert.Contains("#count_right WheelView \"item 0\"", device.Run("pick count_left 4"));
            // Cancel leaves the counts dialog without applying them.
            device.Run("tap cancel");

            device.Run("tap to");
            // An airport search with no match shows the notes panel and no list.
            screen = device.Run("type airports_search ZZQ");
            Assert.Contains("#layout_airports_notes", screen);
            Assert.DoesNotContain("#listview_airports", screen);
        }

        [Fact]
        public void CalendarShowsTheTripTypesDateButtons()
        {
            var device = SearchForm();
            // A round trip shows the return-day button (btncalendar2) but not the one-way button
            // (btncalendar3).
            string screen = device.Run("tap search_calendar1");
            Assert.Contains("#btncalendar2", screen);
            Assert.DoesNotContain("#btncalendar3", screen);
            // After switching to one way, the date is opened from search_calendar3, and only
            // btncalendar3 shows.
            AppFixture.Run(device, "tap btn_left", "tap tickets_type_left");
            screen = device.Run("tap search_calendar3");
            Assert.Contains("#btncalendar3", screen);
            Assert.DoesNotContain("#btncalendar2", screen);
        }

        [Fact]
        public void AFailedAirportSearchIsReportedAndTheNextOneShows()
        {
            var device = SearchForm();
            device.Run("tap to");
            // Only the airport lookup runs with GetAtCpCityURL at a closed port. The screen shows
            // the connection error dialog, and the progress bar is gone.
            string screen = AppFixture.Offline(typeof(Com.BrinoNex.FlightTicket.Model.FlightAirPortAPI), "GetAtCpCityURL",
                () => device.Run("type airports_search 東京"));
            Assert.Contains("-- dialog \"連線錯誤\"", screen);
            Assert.DoesNotContain("#pbProgess", screen);
            device.Run("button 關閉");
            // Once the dialog is closed, the next search reaches the server again and lists its
            // airports.
            screen = device.Run("type airports_search 大阪");
            Assert.Contains("#listview_airports", screen);
            Assert.Contains("KIX", screen);
        }

        [Fact]
        public void FareListSortsAndFilters()
        {
            var device = SearchForm();
            string screen = device.Run("tap search");
            // The default search lists six fares.
            Assert.Equal(6, Fares(screen).Length);
            // Price first sorts highest first, time first earliest first; each press turns the order.
            var p = Fares(device.Run("tap ListBelowBtn_LayoutSortByMoney")).Select(f => f.price).ToList();
            Assert.Equal(p.OrderByDescending(x => x), p);
            // Checks that the six prices are not all equal, so the order assertions actually test
            // something.
            Assert.True(p[0] > p[5]);
            p = Fares(device.Run("tap ListBelowBtn_LayoutSortByMoney")).Select(f => f.price).ToList();
            Assert.Equal(p.OrderBy(x => x), p);
            var t = Fares(device.Run("tap ListBelowBtn_LayoutSortByTime")).Select(f => f.dep).ToList();
            // Departure times are zero-padded HH:mm, so ordinal string order is time order.
            Assert.Equal(t.OrderBy(x => x, StringComparer.Ordinal), t);
            t = Fares(device.Run("tap ListBelowBtn_LayoutSortByTime")).Select(f => f.dep).ToList();
            Assert.Equal(t.OrderByDescending(x => x, StringComparer.Ordinal), t);

            device.Run("tap ListBelowBtn_LayoutFilter");
            // Time range index 4 has no fares, so an alert shows.
            screen = device.Run("pick listView_flight_search_right 4");
            Assert.Contains("-- dialog \"提示\" \"此時段沒有符合的航班，請選擇其他時段。\"", screen);
            device.Run("button 確定");
            // Range index 2 (12:00-18:00) leaves three fares.
            screen = device.Run("pick listView_flight_search_right 2");
            Assert.Equal(new[] { "12:00", "14:30", "14:30" }, Fares(screen).Select(f => f.dep).OrderBy(x => x));
            // Reopening the panel shows that range checked.
            Assert.Contains("row 2: 12:00-18:00 | (radiobox_chk)", device.Run("tap ListBelowBtn_LayoutFilter"));

            device.Run("pick listView_flight_search_left 1");
            screen = device.Run("pick listView_flight_search_right 1");
            // Airline index 1 in the left list leaves only 中華航空 fares.
            Assert.Equal(new[] { "中華航空" }, Fares(screen).Select(f => f.air).Distinct());
            screen = device.Run("tap ListBelowBtn_LayoutFilter");
            Assert.Contains("row 1: 中華航空 | (radiobox_chk)", screen);
            // After the airline pick, the panel shows exactly one checked mark: the airline row.
            Assert.Single(Regex.Matches(screen, "radiobox_chk"));
        }

        [Fact]
        public void SearchWithoutFaresShowsTheEmptyPanel()
        {
            var device = SearchForm();
            // No fares from KHH to NRT on the server, so the search comes back empty.
            AppFixture.Run(device, "tap from", "tap KHH", "tap to", "type airports_search 東京", "tap NRT");
            string screen = device.Run("tap search");
            Assert.Contains("#layout_no_data", screen);
            Assert.DoesNotContain("#list ListView", screen);
            // The call button on the empty panel opens a tel: link.
            Assert.Contains("opened: tel:", device.Run("tap layout_call"));
        }
    }
}
