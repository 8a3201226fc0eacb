/*
 * Tests the flight schedule search. OpenSearch goes from launch through home to the schedule form
 * and sets the date a number of days ahead through the date dialog. The tests then search, page,
 * filter and book from the resulting list. Rows counts flight rows in the screen text. The list
 * shows ten rows at first, and scrolling it fetches the next page from the server.
 */
using System;
using System.Linq;
using Device;
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class FlightScheduleTests
    {
        readonly AppFixture app;

        public FlightScheduleTests(AppFixture app) => this.app = app;

        // Launch (which reads the logo address), home, the schedule search with its date set days ahead.
        Session OpenSearch(int days)
        {
            var device = app.Start();
            device.Run("button 確認");
            device.Run("tap LayoutTrip");
            device.Run("tap LinearLayout_flight_search_date");
            // The date dialog takes a yyyy-MM-dd string and is closed with OK.
            device.Run("type date " + DateTime.Today.AddDays(days).ToString("yyyy-MM-dd"));
            string screen = device.Run("button OK");
            Assert.Contains("== ActFlightSearch ==", screen);
            return device;
        }

        /// <summary>
        /// Counts a line when, after trimming, it starts with "row " and does not end with ':'. A
        /// row label with nothing after it is not counted.
        /// </summary>
        static int Rows(string screen) => screen.Split('\n').Count(l => l.TrimStart().StartsWith("row ") && !l.TrimEnd().EndsWith(":"));

        [Fact]
        public void SearchListsTheRouteNextPageOnScrollAndBooksARow()
        {
            var device = OpenSearch(7);
            string screen = device.Run("tap btn_find_flight");
            Assert.Contains("== ActFlightList ==", screen);
            Assert.Contains("\"TPE 桃園機場\"", screen);
            Assert.Contains("\"HKG 赤臘角機場\"", screen);
            // Each row ends with a logo address on the fixture's own loopback server; the next
            // check confirms the carrier image path.
            Assert.Contains("row 0: 泰國航空 | TG609 | 每天 | 07:10 | TPE | 09:05 | HKG | http://127.0.0.1:", screen);
            Assert.Contains("/img/carr/TG.png", screen);
            Assert.Equal(10, Rows(screen));
            Assert.DoesNotContain("#layout_no_data", screen);

            // Scrolling fetches the next page, which adds one row, giving eleven.
            screen = device.Run("scroll listView_flight");
            Assert.Equal(11, Rows(screen));
            Assert.Contains("row 10: 日本航空 | JL807 | 每天 | 19:30 | TPE | 21:25 | HKG", screen);

            // The row's book button carries both airports and the airline over to the fare search
            // form.
            screen = device.Run("tap uc_flight_btn");
            Assert.Contains("== ActTicketSearch ==", screen);
            Assert.Contains("#lbl_enairport TextView \"TPE\"", screen);
            Assert.Contains("#lbl_enairport TextView \"HKG\"", screen);
            Assert.Contains("#search_airlines TextView \"泰國航空\"", screen);
        }

        [Fact]
        public void AFailedNextPageIsReportedAndTheNextScrollLoadsIt()
        {
            var device = OpenSearch(7);
            Assert.Equal(10, Rows(device.Run("tap btn_find_flight")));
            // Only the scroll runs with GetSegmentURL at a closed port. The next scroll after
            // closing the dialog loads the same eleventh row, so the failed page is not lost.
            string screen = AppFixture.Offline(typeof(Com.BrinoNex.FlightTicket.Model.FlightSearchAPI), "GetSegmentURL",
                () => device.Run("scroll listView_flight"));
            Assert.Contains("-- dialog \"連線錯誤\"", screen);
            device.Run("button 關閉");
            screen = device.Run("scroll listView_flight");
            Assert.Equal(11, Rows(screen));
            Assert.Contains("row 10: 日本航空 | JL807", screen);
        }

        [Fact]
        public void AirlineAndRouteFilterTheListAndAnEmptyRouteShowsTheCallPanel()
        {
            var device = OpenSearch(7);
            device.Run("tap airport_arrival");
            device.Run("pick listview_airports 8"); // 曼谷 BKK
            string screen = device.Run("tap btn_find_flight");
            // Three routes to BKK. Connections via HKG start with the transfer city.
            Assert.Equal(3, Rows(screen));
            Assert.Contains("CX465 | 每天 | 12:00 | TPE | 13:55 | HKG", screen);
            Assert.Contains("香港HKG | 國泰航空 | CX617 | 每天 | 15:30 | HKG | 17:30 | BKK", screen);

            device.Run("back");
            device.Run("tap LinearLayout_flight_search_airlines");
            device.Run("pick listview_airlines 5"); // 新加坡航空: no flight to BKK
            screen = device.Run("tap btn_find_flight");
            // With no flights, the no-data panel replaces the list, and its first text line is
            // absent.
            Assert.Contains("#layout_no_data LinearLayout", screen);
            Assert.DoesNotContain("#listView_flight", screen);
            Assert.DoesNotContain("#txt_no_data_line1", screen);
            screen = device.Run("tap layout_no_data_phone");
            Assert.Contains("opened: tel:", screen);
        }

        [Fact]
        public void FlightsTooSoonToBookHaveNoBookButton()
        {
            // Searching for today's date.
            var device = OpenSearch(0);
            string screen = device.Run("tap btn_find_flight");
            Assert.Equal(10, Rows(screen));
            // Flights this soon have no book button, and tapping it reports that the view is
            // missing.
            Assert.StartsWith("! no view uc_flight_btn", device.Run("tap uc_flight_btn"));
        }
    }
}
