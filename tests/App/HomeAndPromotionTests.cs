/*
 * Tests the home screen and promotions: banners loaded from the server, the home tiles and the
 * service call, the exit prompt, and joining a promotion's draw. Home clears the static signed-in
 * member and starts a fresh device past the consent dialog, with an optional location. Member
 * registers an account through the client library. SignIn reaches the login through a promotion's
 * button and returns the screen after logging in. Some checks read the server's state back through
 * the client library's repository calls.
 */
using System;
using System.Threading;
using Com.BrinoNex.FlightTicket.Droid;
using Com.BrinoNex.FlightTicket.ViewModels;
using Device;
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class HomeAndPromotionTests
    {
        readonly AppFixture app;

        public HomeAndPromotionTests(AppFixture app) => this.app = app;

        // A guest on a fresh install, past the consent dialog, on the home screen.
        Session Home(double[] location = null)
        {
            // The signed-in member is static and outlives a device session, so it is cleared to
            // start as a guest.
            BaseActivity.ThisMemberModel = null;
            var device = app.Start(null, location);
            Assert.Contains("== ActHome ==", device.Run("button 確認"));
            return device;
        }

        // A new member registered as the registration screen does.
        static string Member()
        {
            // The account is "P" plus nine upper-case hex digits of a new GUID; credentials are
            // encrypted with the New key selector.
            string acc = "P" + Guid.NewGuid().ToString("N").Substring(0, 9).ToUpper();
            Assert.True(new LionMemberRepository().AddMember(EncryptHelper.Encrypt(acc, EnumEncryptKeyselector.New), EncryptHelper.Encrypt("pass01", EnumEncryptKeyselector.New),
                EncryptHelper.Encrypt(acc + "@mail.example", EnumEncryptKeyselector.New), "王大明", "DAMING", "WANG", "TW", "19900101", "M", "0912345678").Result);
            return acc;
        }

        static string SignIn(Session device, string acc)
        {
            // On a promotion, btn_promotion sends a guest to the login, so SignIn works only from
            // a promotion screen.
            Assert.Contains("== ActMemberLogin ==", device.Run("tap btn_promotion"));
            device.Run("type edit_member_login_acc " + acc);
            device.Run("type edit_member_login_pwd pass01");
            return device.Run("tap Btn_Member_Login_login");
        }

        [Fact]
        public void HomeBannersComeFromServerTurnByThemselvesAndOpenPromotionOrLink()
        {
            var device = Home();
            string screen = device.Run("show");
            Assert.Contains("ImageView \"http://img.booking.example/banner/1.png\"", screen);
            // Carriage returns are removed so the two indicator images match across line endings.
            Assert.Contains("ImageView \"ic_banner_open\"\n    ImageView \"ic_banner_close\"", screen.Replace("\r", ""));

            // Tapping the first banner opens its promotion.
            screen = device.Run("tap view_pager");
            Assert.Contains("== ActPromotion ==", screen);
            Assert.Contains("#lbl_title TextView \"暑假機票抽獎\"", screen);

            Assert.Contains("== ActHome ==", device.Run("back"));
            // Waits 2.5 seconds for the pager to move to the second banner by itself. That banner
            // is a link, and tapping it opens the browser.
            Thread.Sleep(2500);
            Assert.Contains("banner/2.png", device.Run("show"));
            Assert.Contains("opened: http://www.booking.example/tokyo", device.Run("tap view_pager"));
        }

        [Fact]
        public void ALinkBannerWhoseCheckFailsShowsTheNetworkError()
        {
            var device = Home();
            // Page index 2 is the link banner. Only its tap runs with GetBannerURL at a closed
            // port, so the check fails before any browser opens.
            device.Run("pick view_pager 2");
            string screen = AppFixture.Offline(typeof(Com.BrinoNex.FlightTicket.Model.LionPromoteAPI), "GetBannerURL", () => device.Run("tap view_pager"));
            Assert.DoesNotContain("crash:", screen);
            Assert.Contains("\"網路連線異常，請稍後再試。\"", screen);
            Assert.DoesNotContain("opened:", screen);
            // After the dialog is dismissed, the same banner opens its link once the address is
            // restored.
            Assert.Contains("opened: http://www.booking.example/tokyo", AppFixture.Run(device, "button 確定", "pick view_pager 2", "tap view_pager"));
        }

        [Fact]
        public void TilesOpenTheirScreensAndServiceCalls()
        {
            // Starts with a location, so the store tile has coordinates.
            var device = Home(new[] { 25.05, 121.52 });
            foreach (var (tile, screen) in new[] { ("LayoutTicket", "ActTicketSearch"), ("LayoutTrip", "ActFlightSearch"), ("LayoutUse", "ActMemberServices"),
                ("LayoutMore", "ActOtherMore"), ("LayoutStore", "ActRetailStore") })
            {
                Assert.Contains("== " + screen + " ==", device.Run("tap " + tile));
                Assert.Contains("== ActHome ==", device.Run("back"));
            }
            // The service tile dials the number as a tel: link.
            Assert.Contains("opened: tel:+886200000000,,", device.Run("tap LayoutService"));
        }

        [Fact]
        public void BackOnHomeAsksBeforeLeaving()
        {
            var device = Home();
            string screen = device.Run("back");
            Assert.Contains("== ActHome ==", screen);
            Assert.Contains("\"要結束程式請按「離開」。\"", screen);
            // Confirming the first prompt dismisses it and stays on home.
            screen = device.Run("button 確定");
            Assert.Contains("== ActHome ==", screen);
            Assert.DoesNotContain("-- dialog", screen);
            device.Run("back");
            // The second back, then 離開, closes the app.
            Assert.Contains("(the app is not on the screen)", device.Run("button 離開"));
        }

        [Fact]
        public void GuestSignsInFromMemberCentrePromotionAndJoinsDraw()
        {
            string acc = Member();
            var device = Home();
            device.Run("tap LayoutUse");
            // The promotion is opened from the member centre by its title.
            string screen = device.Run("tap 暑假機票抽獎");
            Assert.Contains("#promotion_picture ImageView \"http://img.booking.example/promo/101.png\"", screen);
            Assert.Contains("#btn_promotion Button \"參加活動\"", screen);
            Assert.Contains("#htmlview WebView \"活動期間訂購機票即可參加抽獎\"", screen);

            // The notes and winners pages each open and return with back.
            screen = device.Run("tap 注意事項");
            Assert.Contains("== ActPromotionMsg ==", screen);
            Assert.Contains("#htmlview WebView \"每位會員限參加一次\"", screen);
            device.Run("back");
            Assert.Contains("#htmlview WebView \"來回機票2張\"", device.Run("tap 中獎名單"));
            device.Run("back");

            // After logging in, the app returns to the promotion.
            Assert.Contains("== ActPromotion ==", SignIn(device, acc));
            // The first join shows the good-luck dialog and then marks the button as qualified.
            Assert.Contains("-- dialog \"祝您中獎\"", device.Run("tap btn_promotion"));
            Assert.Contains("#btn_promotion Button \"您已取得抽獎資格\"", device.Run("button 確定"));
            // Reads the server's record back with the encrypted account, to check that promotion
            // 101 is marked as joined.
            Assert.True(LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.Reservation_Android, EncryptHelper.Encrypt(acc)).Result.Find(p => p.PromotionID == 101).IsParticipated);
        }

        [Fact]
        public void SecondJoinShowsServersAnswerAndInfoPromotionHasNoDraw()
        {
            string acc = Member();
            // Joins promotion 101 through the repository before the app does, and the server
            // answers "1". The app's own join then gets the server's ended message.
            Assert.Equal("1", LionPromoteRespository.PutPromotionAccuntNo("101", EncryptHelper.Encrypt(acc)).Result.Data);
            var device = Home();
            Assert.Contains("== ActPromotion ==", device.Run("tap view_pager"));
            SignIn(device, acc);
            Assert.Contains("-- dialog \"活動已結束，感謝您的參與。\"", device.Run("tap btn_promotion"));
            Assert.Contains("#btn_promotion Button \"活動已結束\"", device.Run("button 確定"));

            device.Run("back");
            // Reopening the promotion from the banner shows the joined state.
            Assert.Contains("#btn_promotion Button \"已參加\"", device.Run("tap view_pager"));

            device.Run("back");
            device.Run("tap LayoutUse");
            // An information-only promotion has neither a join button nor a winners section.
            string screen = device.Run("tap 會員專屬早鳥價");
            Assert.Contains("#lbl_title TextView \"會員專屬早鳥價\"", screen);
            Assert.DoesNotContain("#btn_promotion", screen);
            Assert.DoesNotContain("#ll_award", screen);
        }
    }
}
