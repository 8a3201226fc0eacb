/*
 * UI tests that drive the app through a device session with text commands (tap, type, pick,
 * scroll, back, button) and assert on the screen text each command returns. The registration tests
 * fill the member form on the device and check the terms screen, validation alerts, success and a
 * rejected duplicate account. The order tests first create a member and book orders straight
 * through the client repositories against the fixture's server, then sign in on the device to
 * check the order list, detail, payments and message screens. Tests that change the server's
 * shared BookingData either restore it in a finally block or add only what is missing, because
 * every class in the "App" collection shares one fixture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BookingServer;
using Com.BrinoNex.FlightTicket.Droid;
using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace App.Tests
{
    /// <summary>J8 member registration with terms; J10 my orders (list, detail, message).</summary>
    [Collection("App")]
    public class MemberOrdersTests
    {
        /// <summary>
        /// Fixture shared by the "App" collection; xUnit passes it in through the constructor.
        /// </summary>
        readonly AppFixture app;

        public MemberOrdersTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Builds "P" plus a seven-digit number from 1000000 to 9999999, such as "P4821937", so
        /// that a clash with an account already registered on the shared server is unlikely.
        /// </summary>
        static string NewAccount() => "P" + Random.Shared.Next(1000000, 9999999);

        /// <summary>
        /// Clears the static signed-in member before starting, so the activity opens as a guest and
        /// no member set by an earlier test carries over.
        /// </summary>
        Device.Session Guest(string activity)
        {
            BaseActivity.ThisMemberModel = null;
            return app.Start(activity);
        }

        /// <summary>
        /// Fills every registration field with valid values and picks row 3 of the country spinner.
        /// It neither ticks the agreement box nor submits, so callers add those taps themselves.
        /// </summary>
        static string[] Form(string account, string password) => new[] {
            "tap layout_member_services_add", "pick spinner_member_re_country 3", "type edit_member_re_acc " + account,
            "type edit_member_re_pwd " + password, "type edit_member_re_pwdcheck " + password, "type txt_data1 SATO", "type txt_data2 HANAKO",
            "type edit_member_re_birthdate 19900215", "tap radio_f", "type edit_member_re_email hanako@mail.example", "type edit_member_re_phone 0901234567" };

        [Fact]
        public void RegisterReadingTheTermsThenSignInWithThePassword()
        {
            string account = NewAccount();
            var device = Guest("ActMemberServices");
            AppFixture.Run(device, Form(account, "pass99"));
            // Opening the terms and coming back must keep the form as it was: the typed account is
            // still shown in brackets and the country picked at row 3 still reads "JP-日本".
            string screen = device.Run("tap layout_member_re_mattersagreed");
            Assert.Contains("== ActMemberMustKnow ==", screen);
            screen = device.Run("back");
            Assert.Contains("[" + account + "]", screen);
            Assert.Contains("JP-日本", screen);
            screen = AppFixture.Run(device, "tap chkbox_member_re_agree", "tap btn_member_re_add");
            Assert.Contains("\"註冊成功\"", screen);
            // Dismisses the success dialog, logs out, then logs in with the new account and
            // password. The screen must end on member services with the greeting built from the
            // entered name.
            screen = AppFixture.Run(device, "button 確定", "tap btn_member_services_logout", "button 登出", "tap layout_member_services_login",
                "type edit_member_login_acc " + account, "type edit_member_login_pwd pass99", "tap Btn_Member_Login_login");
            Assert.Contains("== ActMemberServices ==", screen);
            Assert.Contains("\"SATO小姐\"", screen);
        }

        [Fact]
        public void RegistrationAlertsOnEmptyOrBadFieldsMissingAgreementAndTakenAccount()
        {
            var device = Guest("ActMemberServices");
            // Submitting the empty form raises the missing-account alert first.
            Assert.Contains("\"會員帳號未輸入\"", AppFixture.Run(device, "tap layout_member_services_add", "tap btn_member_re_add"));
            string account = NewAccount();
            AppFixture.Run(device, Form(account, "pass99"));
            // Each alert must be closed with 確定 before the next step. The checks run in order: a
            // bad e-mail, then the unticked agreement, then a successful submit.
            Assert.Contains("\"E-mail請輸入正確的電子信箱\"", AppFixture.Run(device, "button 確定", "type edit_member_re_email hanako.mail", "tap btn_member_re_add"));
            Assert.Contains("請勾選", AppFixture.Run(device, "button 確定", "type edit_member_re_email hanako@mail.example", "tap btn_member_re_add"));
            Assert.Contains("\"註冊成功\"", AppFixture.Run(device, "button 確定", "tap chkbox_member_re_agree", "tap btn_member_re_add"));

            // A second guest session registers the same account again, and the server answers with
            // the failure alert.
            device = Guest("ActMemberServices");
            AppFixture.Run(device, Form(account, "pass99"));
            Assert.Contains("\"註冊失敗\"", AppFixture.Run(device, "tap chkbox_member_re_agree", "tap btn_member_re_add"));
        }

        [Fact]
        public void AContinentWithoutCountriesStillOpensTheTerms()
        {
            // Adds a continent with no countries to the shared place data; the finally block
            // removes it again so other tests see the original list.
            var continents = app.Server.Services.GetRequiredService<BookingData>().Places.continents;
            var empty = new GeoRec { ID = "AN", Big5Name = "南極洲", Countries = new List<GeoRec>() };
            continents.Add(empty);
            try
            {
                var device = Guest("ActMemberServices");
                // The spinner reports 4 rows once this continent is appended, so index 3 picks it.
                // The terms must still open with no country list to choose from.
                string screen = AppFixture.Run(device, "tap layout_member_services_add", "pick spinner_member_re_continent 3", "tap layout_member_re_mattersagreed");
                Assert.DoesNotContain("crash:", screen);
                Assert.Contains("== ActMemberMustKnow ==", screen);
                Assert.Contains("Spinner \"南極洲 (4 rows)\"", device.Run("back"));
            }
            finally
            {
                continents.Remove(empty);
            }
        }

        /// <summary>A member registered and booked through the client library, as the app's registration and booking do.</summary>
        static async Task<string> MemberWithOrders(int count)
        {
            string account = NewAccount();
            // Encrypts with the New selector, as the app's registration does before sending.
            string New(string s) => EncryptHelper.Encrypt(s, EnumEncryptKeyselector.New);
            // Formats a date d days from today as yyyyMMdd, used for the departure (10 days out)
            // and the return (12 days out).
            string Day(int d) => DateTime.Today.AddDays(d).ToString("yyyyMMdd");
            Assert.True(await new LionMemberRepository().AddMember(New(account), New("pass99"), New("lin@mail.example"), "林測試", "TEST", "LIN", "JP", "19900215", "F", "0901234567"));
            // Searches TPE to HKG round-trip fares. The first fare's product number and segments
            // are reused for every order this member gets.
            var fares = await new FlightSearchRepository().FUNGetCalendarDailyQueryForXml("", "1", "HKG", "0", "TPE", "0", Day(10), Day(12), "1", "0", "1", 1, "ZH_TW");
            for (int i = 0; i < count; i++)
                await Book(account, fares[0].ProdNo, fares[0].FlightSegInfo.FlightSegList);
            return account;
        }

        /// <summary>
        /// Booking takes two calls. The log call returns a key, which the order call needs as
        /// logDate. ProdNo is split on '-' into price and product numbers, so "CI01-1001" gives
        /// prcno "CI01" and prodno "1001". When sales is null the order carries no sales code.
        /// </summary>
        static async Task Book(string account, string prodNo, List<Segment> segments, string sales = null)
        {
            var repo = new FlightOrderRepository();
            var no = prodNo.Split('-');
            string pre = await repo.FUNsetTktWebOrderLog(new PreOrder { prcno = no[0], prodno = no[1], act1 = "1", act2 = "0", segments = segments });
            await repo.FUNsetTktWebOrder(new PostOrder { logDate = pre, wor00Idno = EncryptHelper.Encrypt(account), wor00conName = "林測試", wor00Sales = sales,
                paxs = new List<pax> { new pax { cname = "林測試", ename = "TEST", enamel = "LIN", etit = "M", sex = "F", birth = "19900215" } } });
        }

        /// <summary>The round trip TPE-BKK of one airline (CX changes at HKG both ways), as the fare search gives it.</summary>
        static async Task<FlightSegment> RoundTrip(string carr) =>
            (await new FlightSearchRepository().FUNGetCalendarDailyQueryForXml(carr, "1", "BKK", "0", "TPE", "0",
                DateTime.Today.AddDays(10).ToString("yyyyMMdd"), DateTime.Today.AddDays(12).ToString("yyyyMMdd"), "1", "0", "1", 1, "ZH_TW"))[0];

        /// <summary>
        /// Cuts the text from the first index of from up to the first index of to. The to marker
        /// must come after from, or Substring gets a negative length and throws.
        /// </summary>
        static string Between(string screen, string from, string to) => screen.Substring(screen.IndexOf(from), screen.IndexOf(to) - screen.IndexOf(from));

        /// <summary>The list row of the 11th order (the footer row before it loads is empty).</summary>
        static readonly string Row10 = "row 10: " + DateTime.Today.Year % 10 + "-";

        /// <summary>
        /// For a guest, the order search tile leads to login first. The login screen is asserted,
        /// and the screen returned is the one reached after signing in.
        /// </summary>
        static string SignIn(Device.Session device, string account, string password)
        {
            Assert.Contains("== ActMemberLogin ==", device.Run("tap layout_member_services_ticket_search"));
            return AppFixture.Run(device, "type edit_member_login_acc " + account, "type edit_member_login_pwd " + password, "tap Btn_Member_Login_login");
        }

        [Fact]
        public async Task GuestSignsInToSeeOrdersPagesOnScrollOpensDetailPaymentAndMessage()
        {
            // Eleven orders make the first page show rows 0 to 9, so row 10 appears only after
            // scrolling. Row10 is "row 10: " plus the last digit of the current year plus "-", so
            // a year ending in 7 gives "row 10: 7-".
            string account = await MemberWithOrders(11);
            var device = Guest("ActMemberServices");
            string screen = SignIn(device, account, "pass99");
            Assert.Contains("== ActMemberOrderList ==", screen);
            Assert.Contains("row 9: ", screen);
            Assert.DoesNotContain(Row10, screen);
            Assert.Contains(Row10, device.Run("scroll listView_mylist"));

            screen = device.Run("pick listView_mylist 0");
            // The detail shows HKG as the outbound destination and TPE on the return, the
            // passenger surname-first, and the total formatted with a thousands separator.
            foreach (var shown in new[] { "== ActMemberOrderDetail ==", "#txt_title_airport2 TextView \"HKG\"", "#txt_return_title_airport2 TextView \"TPE\"", "LIN, TEST", "#OrderMoenyView_TopSum TextView \"9,200\"" })
                Assert.Contains(shown, screen);
            Assert.Contains("== ActOrderPayments ==", device.Run("tap btn_member_order_detail_payments"));
            device.Run("back");

            // Sending an empty message raises an alert. After closing it with 關閉, a typed message
            // is sent successfully.
            Assert.Contains("\"請輸入留言內容\"", AppFixture.Run(device, "tap OrderDetailsView_LayoutMsg", "tap btn_member_order_msg_send"));
            Assert.Contains("\"留言成功\"", AppFixture.Run(device, "button 關閉", "type edit_member_order_msg_msg 請問可以改成靠窗座位嗎？", "tap btn_member_order_msg_send"));
        }

        [Fact]
        public async Task DetailOfUnevenRoundTripsShowsEachLegAndStopoverInItsSectionAndAPhoneWithoutExtension()
        {
            // Adds the sales record only when it is missing, so running this test again against
            // the same server data does not add a second copy.
            var sales = app.Server.Services.GetRequiredService<BookingData>().Schedule.sales;
            if (!sales.Any(x => x.code == "S0199"))
                sales.Add(new SalesRec { code = "S0199", name = "張志明", tel = "0225678899", email = "s0199@booking.example" });
            string account = await MemberWithOrders(0);
            // TG flies direct, so its segments are index 0 out and index 1 back. CX changes at
            // HKG, so 0 and 1 are outbound and 2 and 3 are the return. The three bookings mix
            // these legs.
            var (tg, cx) = (await RoundTrip("TG"), await RoundTrip("CX"));
            var tgSegs = tg.FlightSegInfo.FlightSegList;
            var cxSegs = cx.FlightSegInfo.FlightSegList;
            // Rows newest first: 0 one way by CX via HKG, 1 out by CX via HKG and back by TG, 2 out by TG and back by CX via HKG.
            await Book(account, tg.ProdNo, new List<Segment> { tgSegs[0], cxSegs[2], cxSegs[3] }, "S0199");
            await Book(account, cx.ProdNo, new List<Segment> { cxSegs[0], cxSegs[1], tgSegs[1] });
            await Book(account, cx.ProdNo, new List<Segment> { cxSegs[0], cxSegs[1] });
            var device = Guest("ActMemberServices");
            SignIn(device, account, "pass99");

            // Between limits each check to one section of the dump, so a flight number only counts
            // in the leg where it should appear. This order's sales record supplies the phone
            // number, shown as stored.
            string screen = device.Run("pick listView_mylist 2");
            Assert.Contains("#txt_title_airport2 TextView \"BKK\"", screen);
            Assert.Contains("CX616", Between(screen, "#txt_return_title_date", "#layout_turn"));
            Assert.Contains("CX464", Between(screen, "#return_layout_turn", "#txt_return_title_date"));
            Assert.Contains("#OrderDetailsView_Phone TextView \"0225678899\"", screen);
            device.Run("back");

            screen = device.Run("pick listView_mylist 1");
            Assert.Contains("#txt_title_airport2 TextView \"BKK\"", screen);
            // In row 1 the HKG change is on the outbound leg, so CX617 must be in the outbound
            // stopover section and must not be in the return one.
            Assert.DoesNotContain("CX617", Between(screen, "#return_layout_turn", "#txt_return_title_date"));
            Assert.Contains("CX617", Between(screen, "#layout_turn", "#order_detail_header_layout"));
            device.Run("back");
            Assert.Contains("CX617", device.Run("pick listView_mylist 0"));
        }

        [Fact]
        public async Task FailedOrderRequestsShowTheErrorAndTheListGoesOnAfterwards()
        {
            string account = await MemberWithOrders(11);
            var device = Guest("ActMemberServices");
            SignIn(device, account, "pass99");
            // Offline makes the named URL of FlightOrderAPI fail only while the action runs. The
            // failed page load shows a connection error, and scrolling again afterwards still
            // loads row 10.
            string screen = AppFixture.Offline(typeof(FlightOrderAPI), "GetTktWebOrderListURL", () => device.Run("scroll listView_mylist"));
            Assert.Contains("dialog \"連線錯誤\"", screen);
            device.Run("button 關閉");
            Assert.Contains(Row10, device.Run("scroll listView_mylist"));

            // A failed detail request leaves the app on the order list with the error dialog
            // instead of opening the detail.
            screen = AppFixture.Offline(typeof(FlightOrderAPI), "GetTktWebOrderURL", () => device.Run("pick listView_mylist 0"));
            Assert.Contains("== ActMemberOrderList ==", screen);
            Assert.Contains("dialog \"連線錯誤\"", screen);
            Assert.DoesNotContain("crash:", screen);
            device.Run("button 關閉");

            // The first load fails, then each tab's request fails too.
            screen = AppFixture.Offline(typeof(FlightOrderAPI), "GetTktWebOrderListURL", () =>
            {
                // The activity is restarted inside Offline so its very first list load fails, and
                // the taps on the left and right tabs fail in the same way.
                device = app.Start("ActMemberOrderList");
                return string.Join("", new[] { "button 關閉", "tap btn_mylist_left", "button 關閉", "tap btn_mylist_right" }.Select(device.Run));
            });
            Assert.DoesNotContain("crash:", screen);
            // Only the dump after the last list header is checked, which is the state after the
            // right tab was tapped.
            string last = screen.Substring(screen.LastIndexOf("== ActMemberOrderList =="));
            Assert.Contains("dialog \"連線錯誤\"", last);
            Assert.Contains("\"查無訂單資料\"", last);
        }

        [Fact]
        public void OlderOrdersUnderTheOtherTabAndAnEmptyTabShowsTheNotes()
        {
            var device = Guest("ActMemberServices");
            // A seeded member whose orders are all older. The default tab is empty, and the right
            // tab lists the older orders.
            string screen = SignIn(device, "F223456786", "lin2024");
            Assert.Contains("\"查無訂單資料\"", screen);
            screen = device.Run("tap btn_mylist_right");
            Assert.Contains("-090012 | 台北-香港 長榮航空來回", screen);
            Assert.Contains("-090007 | 台北-香港 長榮航空單程", screen);
            Assert.DoesNotContain("查無訂單資料", screen);
            screen = device.Run("tap btn_mylist_left");
            Assert.Contains("\"查無訂單資料\"", screen);
            // Going back to the left tab shows the empty note again with no rows.
            Assert.DoesNotContain("row 0: ", screen);
        }
    }
}
