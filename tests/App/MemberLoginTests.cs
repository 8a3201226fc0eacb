/*
 * Tests member sign-in, sign-out, password change and the forgotten-password flow in the member
 * centre. NewMember registers an account with encrypted credentials and returns it with its mail
 * address, which tests use to find the server's new-password mail. SignIn only types the account
 * and password, so each caller taps the login button itself. Each test clears the static signed-in
 * member first, because it outlives a device session. Offline points one client API address at a
 * closed port to show how the login screen reacts to a dropped connection.
 */
using System;
using System.Linq;
using BookingServer;
using Com.BrinoNex.FlightTicket.Droid;
using Com.BrinoNex.FlightTicket.ViewModels;
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class MemberLoginTests
    {
        readonly AppFixture app;

        public MemberLoginTests(AppFixture app) => this.app = app;

        /// <summary>A fresh member on the server, registered through the client library as the app's registration does.</summary>
        static (string acc, string mail) NewMember(string pwd)
        {
            // The account is "T" plus nine upper-case hex digits. The mail is the account in lower
            // case, so tests can find this member's mails.
            string acc = "T" + Guid.NewGuid().ToString("N").Substring(0, 9).ToUpper(), mail = acc.ToLower() + "@mail.example";
            string E(string s) => EncryptHelper.Encrypt(s, EnumEncryptKeyselector.New);
            // GetAwaiter().GetResult() blocks on the registration and fails the test unless it
            // succeeds.
            Assert.True(new LionMemberRepository().AddMember(E(acc), E(pwd), E(mail), "王小明", "MING", "WANG", "TW", "19900101", "M", "0912345678").GetAwaiter().GetResult());
            return (acc, mail);
        }

        static Device.Session SignIn(Device.Session d, string acc, string pwd)
        {
            d.Run("type edit_member_login_acc " + acc);
            d.Run("type edit_member_login_pwd " + pwd);
            return d;
        }

        [Fact]
        public void GuestSignsInFromMemberCentreAndSignsOut()
        {
            BaseActivity.ThisMemberModel = null;
            var (acc, _) = NewMember("pass1234");
            var d = app.Start();
            d.Run("button 確認");
            string s = d.Run("tap LayoutUse");
            Assert.Contains("== ActMemberServices ==", s);
            Assert.Contains("#layout_member_services_login", s);
            Assert.DoesNotContain("#btn_member_services_logout", s);

            Assert.Contains("== ActMemberLogin ==", d.Run("tap layout_member_services_login"));
            // Signing in returns to the member centre, with the Chinese name followed by the title
            // for gender M.
            s = SignIn(d, acc, "pass1234").Run("tap Btn_Member_Login_login");
            Assert.Contains("== ActMemberServices ==", s);
            Assert.Contains("#txt_member_services_memeber_name TextView \"王小明先生\"", s);
            Assert.DoesNotContain("#layout_member_services_login", s);
            // Order sales data is loaded as part of sign-in.
            Assert.NotNull(BaseActivity.ThisMemberModel.OrderSaleData);

            d.Run("tap layout_member_services_reset_pw");
            // A wrong old password fails. The new fields stay filled, so typing the right old
            // password alone is enough for the retry.
            d.Run("type edit_member_chgpwd_old notmine");
            d.Run("type edit_member_chgpwd_new pass5678");
            d.Run("type edit_member_chgpwd_again pass5678");
            Assert.Contains("密碼變更失敗", d.Run("tap btn_chgpwd_send"));
            d.Run("button 確定");
            d.Run("type edit_member_chgpwd_old pass1234");
            Assert.Contains("密碼變更成功", d.Run("tap btn_chgpwd_send"));
            Assert.Contains("== ActMemberServices ==", d.Run("button 確定"));

            d.Run("tap btn_member_services_logout");
            s = d.Run("button 登出");
            Assert.Contains("#layout_member_services_login", s);
            // Logging out clears the static member.
            Assert.Null(BaseActivity.ThisMemberModel);
        }

        [Fact]
        public void LoginAlertsByStatusThenOpensOrderListFromTicketSearch()
        {
            BaseActivity.ThisMemberModel = null;
            var (acc, _) = NewMember("pass1234");
            // The order list tile needs a signed-in member, so it leads to the login first.
            var d = app.Start("ActMemberServices");
            d.Run("tap layout_member_services_ticket_search");
            // An empty account is reported first, then an empty password.
            Assert.Contains("dialog \"錯誤\" \"請輸入會員帳號\"", d.Run("tap Btn_Member_Login_login"));
            d.Run("button 確定");
            d.Run("type edit_member_login_acc " + acc);
            Assert.Contains("dialog \"錯誤\" \"請輸入密碼\"", d.Run("tap Btn_Member_Login_login"));
            d.Run("button 確定");

            Assert.Contains("查無此會員帳號", SignIn(d, "NOSUCH" + acc, "pass1234").Run("tap Btn_Member_Login_login"));
            // An unknown account clears the account field back to its hint.
            Assert.Contains("[] (請輸入會員帳號)", d.Run("button 確定"));

            Assert.Contains("密碼錯誤，請重新輸入", SignIn(d, acc, "wrong").Run("tap Btn_Member_Login_login"));
            d.Run("button 確定");
            // A wrong password leaves no member signed in.
            Assert.Null(BaseActivity.ThisMemberModel);

            d.Run("type edit_member_login_pwd pass1234");
            // After the login from the ticket tile, the app goes on to the order list.
            Assert.Contains("== ActMemberOrderList ==", d.Run("tap Btn_Member_Login_login"));
        }

        [Fact]
        public void SignInWhoseOrderSalesRequestFailsShowsTheErrorAndStays()
        {
            BaseActivity.ThisMemberModel = null;
            var (acc, mail) = NewMember("pass1234");
            var d = app.Start("ActMemberServices");
            d.Run("tap layout_member_services_login");
            void SignInOffline(string pwd)
            {
                // The account and password pass, but the order-sales request hits the closed port.
                // The app stays on the login with no member, and the dialog is closed for the next
                // try.
                string s = AppFixture.Offline(typeof(Com.BrinoNex.FlightTicket.Model.FlightOrderAPI), "GetAppOrderSalesURL", () => SignIn(d, acc, pwd).Run("tap Btn_Member_Login_login"));
                Assert.Contains("== ActMemberLogin ==", s);
                Assert.Contains("dialog \"連線錯誤\"", s);
                Assert.DoesNotContain("crash:", s);
                Assert.Null(BaseActivity.ThisMemberModel);
                d.Run("button 關閉");
            }
            SignInOffline("pass1234");
            // Status 6: signing in with the random password that forgot-password mails.
            string E(string s) => EncryptHelper.Encrypt(s, EnumEncryptKeyselector.KeyOne);
            // The forgotten-password request encrypts with the KeyOne selector, unlike
            // registration. The server mails the new random password as the body of its message.
            Assert.True(new LionMemberRepository().GetNewCustPassword(E(acc), E(mail)).GetAwaiter().GetResult());
            // Takes the latest such mail, in case the account got more than one.
            SignInOffline(ServerApp.Mails.Last(m => m.To == mail && m.Subject == "新密碼通知").Body);
        }

        [Fact]
        public void FiveWrongPasswordsLeadToForgotPasswordThenRandomPasswordForcesReset()
        {
            BaseActivity.ThisMemberModel = null;
            var (acc, mail) = NewMember("pass1234");
            var d = app.Start("ActMemberServices");
            d.Run("tap layout_member_services_login");
            SignIn(d, acc, "wrong");
            string s = "";
            // Five wrong tries. The first four alerts are dismissed, and the fifth alert is kept
            // for the checks.
            for (int i = 0; i < 5; i++) { s = d.Run("tap Btn_Member_Login_login"); if (i < 4) d.Run("button 確定"); }
            Assert.Contains("密碼已連續錯誤5次", s);
            Assert.Contains("buttons: [確定] [忘記密碼]", s);
            Assert.Contains("== ActMemberForget ==", d.Run("button 忘記密碼"));

            // The form checks for an empty account, then the mail format, then whether account and
            // mail match. The mismatch alert is closed with 確認, not 確定.
            Assert.Contains("請輸入會員帳號", d.Run("tap btn_Member_Reset_Pw_Send"));
            d.Run("button 確定");
            d.Run("type ForgetPassword_TextBox1 " + acc);
            d.Run("type ForgetPassword_TextBox2 nomail");
            Assert.Contains("電子信箱格式不正確", d.Run("tap btn_Member_Reset_Pw_Send"));
            d.Run("button 確定");
            d.Run("type ForgetPassword_TextBox2 other@mail.example");
            Assert.Contains("會員帳號與電子信箱不符", d.Run("tap btn_Member_Reset_Pw_Send"));
            d.Run("button 確認");
            d.Run("type ForgetPassword_TextBox2 " + mail);
            Assert.Contains("新密碼已寄至您的電子信箱", d.Run("tap btn_Member_Reset_Pw_Send"));
            // The random password is the body of the last new-password mail to this address.
            string random = ServerApp.Mails.Last(m => m.To == mail && m.Subject == "新密碼通知").Body;
            Assert.Contains("== ActMemberServices ==", d.Run("button 確定"));

            d.Run("tap layout_member_services_login");
            s = SignIn(d, acc, random).Run("tap Btn_Member_Login_login");
            // Signing in with the random password asks for a change, and back leads to the reset
            // screen.
            Assert.Contains("請變更密碼", s);
            Assert.Contains("== ActMemberResetPW ==", d.Run("back"));
            d.Run("type edit_member_chgpwd_old " + random);
            d.Run("type edit_member_chgpwd_new newpw1");
            d.Run("type edit_member_chgpwd_again newpw2");
            // A mismatched confirmation is refused before anything is sent.
            Assert.Contains("新密碼與確認新密碼不一致", d.Run("tap btn_chgpwd_send"));
            d.Run("button 確定");
            d.Run("type edit_member_chgpwd_again newpw1");
            Assert.Contains("密碼變更成功", d.Run("tap btn_chgpwd_send"));
            d.Run("button 確定");

            d.Run("tap btn_member_services_logout");
            d.Run("button 登出");
            d.Run("tap layout_member_services_login");
            // After the change, signing in with the new password succeeds, and the member's status
            // reads 1.
            s = SignIn(d, acc, "newpw1").Run("tap Btn_Member_Login_login");
            Assert.Contains("#btn_member_services_logout", s);
            Assert.Equal(1, BaseActivity.ThisMemberModel.MemberData.Status);
        }
    }
}
