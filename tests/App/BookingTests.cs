/*
 * Drives the booking flow from fare search to a completed order against the fixture's server,
 * checking the screen text each Session.Run returns. Each test registers a fresh member through
 * the client library. Search then clears the app's static member and search models, so the device
 * starts as a signed-out guest at the fare search. SignIn expects to already be on the login
 * screen, so callers first pick a passenger row, which leads there. All tests share one server and
 * the static app state, which is why they join the App collection and run one at a time.
 */
using System;
using System.Linq;
using BookingServer;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Droid;
using Device;
using Xunit;

namespace App.Tests
{
    /// <summary>
    /// Joins the App collection, so one AppFixture server is started once and shared by every test
    /// here.
    /// </summary>
    [Collection("App")]
    public class BookingTests
    {
        readonly AppFixture app;

        public BookingTests(AppFixture app) => this.app = app;

        /// <summary>A fresh member (adult, password pass1234), registered through the client library as the app's registration does.</summary>
        static string Register(string cname = "王大明")
        {
            // The account is "B" plus nine hex digits of a new GUID, so tests on the same
            // long-running server don't reuse an account.
            string acc = "B" + Guid.NewGuid().ToString("N").Substring(0, 9);
            // Account, password and mail are encrypted with the New key selector before the call;
            // the names, nationality, birth date, gender and phone go as plain text.
            string E(string s) => EncryptHelper.Encrypt(s, EnumEncryptKeyselector.New);
            // Blocks on the task's Result and fails the test unless the server reports success. An
            // empty cname registers a member with no Chinese name.
            Assert.True(new LionMemberRepository().AddMember(E(acc), E("pass1234"), E(acc + "@mail.example"), cname, "DAMING", "WANG", "TW", "19800101", "M", "0912345678").Result);
            return acc;
        }

        /// <summary>A signed-out guest at the fare search, one adult.</summary>
        Session Search()
        {
            // Both models are statics that outlive a device session, so without clearing them a
            // previous test's sign-in or search would carry over into this one.
            BaseActivity.ThisMemberModel = null;
            BaseActivity.ThisSearchModel = null;
            return app.Start("ActTicketSearch");
        }

        static string SignIn(Session d, string acc)
        {
            // SignIn does not navigate to the login screen itself; it only checks that it is
            // already there.
            Assert.Contains("== ActMemberLogin ==", d.Screen());
            d.Run("type edit_member_login_acc " + acc);
            d.Run("type edit_member_login_pwd pass1234");
            // Returns the screen after the login tap; in the booking flow that is the order
            // placement screen again.
            return d.Run("tap Btn_Member_Login_login");
        }

        [Fact]
        public void BookOneAdult()
        {
            string acc = Register();
            var d = Search();
            d.Run("tap search");
            // Picks the first fare. Before sign-in, the first passenger row only asks for a member
            // login.
            string s = d.Run("pick list 0");
            Assert.Contains("== ActOrderPlacement ==", s);
            Assert.Contains("row 0: 第一位： | 請先登入會員", s);

            // Picking the prompt row opens the login. Signing in returns to the placement screen,
            // with the contact filled from the member's Chinese name and the first passenger from
            // the English names and gender.
            d.Run("pick placement_listview 0");
            s = SignIn(d, acc);
            Assert.Contains("== ActOrderPlacement ==", s);
            Assert.Contains("#txt_order_placement_contact TextView \"王大明\"", s);
            Assert.Contains("row 0: 第一位： | WANG, DAMING | MR | (成人)", s);

            s = d.Run("tap view_ActOrderPlacement_orderInfo");
            Assert.Contains("== ActOrderMustKnow ==", s);
            Assert.Contains("intlticketinfo", s);
            d.Run("back");
            s = d.Run("tap view_ActOrderPlacement_cancelTicketInfo");
            Assert.Contains("== ActOrderTicketRule ==", s);
            Assert.Contains("開票規定", s);
            // The right tab of the ticket rules shows the fare code.
            Assert.Contains("票價編號 CI01-1001", d.Run("tap ticket_rule_right"));
            // A link in the rules opens in the browser only once it is confirmed.
            void TapLink() => Android.App.AndroidHost.RunOnUiThread(() => Android.App.AndroidHost.Foreground.FindViewById<Android.Webkit.WebView>(Resource.Id.ticket_rule).OpenLink("http://www.booking.example/rule"));
            TapLink();
            Assert.DoesNotContain("opened:", d.Run("button 取消"));
            TapLink();
            Assert.Contains("opened: http://www.booking.example/rule", d.Run("button 確定"));
            d.Run("back");

            // Booking needs the agreement box ticked first; the next test shows the alert when it
            // is not.
            d.Run("tap chk_order_placement_agree");
            s = d.Run("tap btn_order_placement_bookings");
            Assert.Contains("== ActOrderComplete ==", s);
            // The order number shown is one digit, a hyphen, then digits.
            Assert.Matches("#OrderDetailsView_WeekNumber TextView \"\\d-\\d+\"", s);
            // One adult totals 9,200. The member's confirmation mail carries the same amount
            // without the thousands separator.
            Assert.Contains("#OrderDetailsView_Money TextView \"9,200\"", s);
            // The server's mail list is read under a lock on the list itself.
            lock (ServerApp.Mails)
                Assert.Contains(ServerApp.Mails, m => m.To == acc + "@mail.example" && m.Body.Contains("9200"));

            // The unpaid order's pay button leads to the payment choices, including credit card.
            s = d.Run("tap btn_ord_notpay_goPay");
            Assert.Contains("== ActOrderPayments ==", s);
            Assert.Contains("信用卡", s);
        }

        [Fact]
        public void BookAdultAndChildThroughEveryCheck()
        {
            string acc = Register();
            var d = Search();
            d.Run("tap search_count");
            // The right wheel is children; index 1 adds one child to the single adult.
            d.Run("pick count_right 1");
            d.Run("tap sure");
            d.Run("tap search");
            string s = d.Run("pick list 0");
            Assert.Contains("#OrderMoenyView_ChildExtra TextView \"300\"", s);   // the child add-on from the server

            // The checks run in a fixed order: contact, then passengers, then agreement. Each
            // alert is dismissed before the next step is tried.
            Assert.Contains("尚未輸入聯絡人資訊", d.Run("tap btn_order_placement_bookings"));
            d.Run("button 確認");
            // Picking a row while signed out still leads to the login, so the second row works as
            // well as the first.
            d.Run("pick placement_listview 1");
            SignIn(d, acc);
            Assert.Contains("尚未輸入旅客資訊", d.Run("tap btn_order_placement_bookings"));
            d.Run("button 確認");

            d.Run("pick placement_listview 1");
            d.Run("type order_pax_info_chname 王小華");
            d.Run("type txt_data1 WANG");
            d.Run("type txt_data2 XIAOHUA");
            d.Run("type order_pax_info_birthdate 20180505");
            // With names and birth date filled but no title chosen, the title alert comes first.
            Assert.Contains("尚未選擇稱謂", d.Run("tap btn_order_pax_info_next"));
            d.Run("button 確認");
            // Title index 2 is the one later shown as MS on the passenger row.
            d.Run("pick spinner_order_pax_info_title 2");
            d.Run("type txt_data2 XIAO1");
            // A digit in the English given name is refused.
            Assert.Contains("英文名僅可輸入字母", d.Run("tap btn_order_pax_info_next"));
            d.Run("button 確認");
            d.Run("type txt_data2 XIAOHUA");
            // A birth date exactly one year before today is under the 2 to 12 years a child seat
            // allows.
            d.Run("type order_pax_info_birthdate " + DateTime.Today.AddYears(-1).ToString("yyyyMMdd"));
            Assert.Contains("小孩票年齡需介於2~12歲之間", d.Run("tap btn_order_pax_info_next"));   // an infant is refused
            d.Run("button 確認");
            // Restores a birth date in the allowed age range, so the form is accepted.
            d.Run("type order_pax_info_birthdate 20180505");
            s = d.Run("tap btn_order_pax_info_next");
            Assert.Contains("row 1: 第二位： | WANG, XIAOHUA | MS | (小孩)", s);

            Assert.Contains("尚未閱讀並同意購票須知及票價規則", d.Run("tap btn_order_placement_bookings"));
            d.Run("button 確認");
            d.Run("tap chk_order_placement_agree");
            s = d.Run("tap btn_order_placement_bookings");
            Assert.Contains("== ActOrderComplete ==", s);
            // The total covers both passengers: 16,400, against 9,200 for the single adult in
            // BookOneAdult.
            Assert.Contains("#OrderDetailsView_Money TextView \"16,400\"", s);
            Assert.Contains("row 1: 第二位： | WANG, XIAOHUA | MS | (小孩)", s);
        }

        [Fact]
        public void AMemberWithoutAChineseNameCannotAddASecondAdultOnAChildSeat()
        {
            string acc = Register("");
            var d = Search();
            // One adult and one child, the first fare, then the first row to reach the login.
            AppFixture.Run(d, "tap search_count", "pick count_right 1", "tap sure", "tap search", "pick list 0", "pick placement_listview 0");
            SignIn(d, acc);
            // Fills the child row with an adult's details: title index 1 and a 1982 birth date.
            AppFixture.Run(d, "pick placement_listview 1", "type order_pax_info_chname 王大華", "type txt_data1 WANG", "type txt_data2 DAHUA",
                "pick spinner_order_pax_info_title 1", "type order_pax_info_birthdate 19820303");
            // The adult birth date on the child row gets the same 2 to 12 age alert.
            Assert.Contains("小孩票年齡需介於2~12歲之間", d.Run("tap btn_order_pax_info_next"));
        }

        [Fact]
        public void AfterAFailedBookingBackStillAsksToLeave()
        {
            string acc = Register();
            var d = Search();
            AppFixture.Run(d, "tap search", "pick list 0", "pick placement_listview 0");
            SignIn(d, acc);
            d.Run("tap chk_order_placement_agree");
            // Only the booking tap runs with SetTktWebOrderURL pointed at a closed port. Offline
            // restores the address afterwards, even if the step throws.
            string s = AppFixture.Offline(typeof(Com.BrinoNex.FlightTicket.Model.FlightOrderAPI), "SetTktWebOrderURL",
                () => d.Run("tap btn_order_placement_bookings"));
            Assert.Contains("訂位失敗", s);
            // Dismisses the failure dialog through its phone-call button.
            d.Run("button 撥打電話");
            // After the failed booking, back still asks for confirmation before leaving the
            // placement screen.
            Assert.Contains("確定要離開此頁面", d.Run("back"));
        }
    }
}
