/*
 * Checks what the app shows on launch: the consent dialog and, before it, any notice or version
 * update in the fixture server's data. The first test opens later launches with new
 * Device.Session() rather than Start, so they keep the data folder Start set and see the choice an
 * earlier launch stored. The second test edits the server's in-memory lists directly and removes
 * its entries in a finally block, so later tests see no notice or update.
 */
using BookingServer;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class LaunchTests
    {
        readonly AppFixture app;

        public LaunchTests(AppFixture app) => this.app = app;

        [Fact]
        public void FirstLaunchAsksConsentThenOpensHome()
        {
            var device = app.Start();
            string screen = device.Screen();
            Assert.Contains("== ActLaunch ==", screen);
            // A first launch asks for consent with confirm and refuse buttons.
            Assert.Contains("buttons: [確認] [拒絕]", screen);

            // Refusing still goes on to home.
            screen = device.Run("button 拒絕");
            Assert.Contains("== ActHome ==", screen);
            Assert.Contains("#LayoutTicket", screen);

            // Refused, the next launch asks again; confirmed, no launch after asks.
            Assert.Contains("buttons: [確認] [拒絕]", new Device.Session().Screen());
            Assert.Contains("== ActHome ==", AppFixture.Run(new Device.Session(), "button 確認"));
            screen = new Device.Session().Screen();
            Assert.Contains("== ActHome ==", screen);
            Assert.DoesNotContain("buttons: [確認] [拒絕]", screen);
        }

        [Fact]
        public void ANoticeOrANewerVersionInTheServerDataShowsItsDialogFirst()
        {
            // The records are added to the running server's BookingData, so the next launch reads
            // them without a restart.
            var data = app.Server.Services.GetRequiredService<BookingData>().App;
            int product = (int)EnumProductNumber.MUTUAL;
            var notice = new NoticeRec { ID = 90, ProductNumber = product, startDay = -1, endDay = 1, Message = "今晚系統維護", BreakNoticeType = (int)EnumBreakNoticeType.OnlyConfirm, ConfirmURL = "" };
            // Latest 9.9 is above the app's 1.0, as the dialog text shows. Minimum 0.0 makes the
            // update optional.
            var version = new VersionRec { ProductNumber = product, Latest = "9.9", Minimum = "0.0", Txt = "有新版本", Url = "market://details?id=flightticket" };
            data.notices.Add(notice);
            data.versions.Add(version);
            try
            {
                var device = app.Start();
                string screen = device.Screen();
                Assert.Contains("-- dialog \"系統公告\" \"今晚系統維護\"", screen);
                Assert.Contains("buttons: [確認]", screen);
                screen = device.Run("button 確認");
                // The notice comes first, then the update, then consent.
                Assert.Contains("-- dialog \"更新通知\" \"有新版本（1.0 → 9.9）\"", screen);
                Assert.Contains("buttons: [忽略] [前往更新]", screen);
                screen = device.Run("button 忽略");
                Assert.Contains("buttons: [確認] [拒絕]", screen);
                Assert.Contains("== ActHome ==", device.Run("button 確認"));

                // Below the minimum version the update is forced: its only button opens the store.
                data.notices.Remove(notice);
                // With the minimum at 9.9, the app's 1.0 is below it, so the update is forced and
                // consent is never reached.
                version.Minimum = "9.9";
                device = app.Start();
                screen = device.Screen();
                Assert.DoesNotContain("系統公告", screen);
                Assert.Contains("buttons: [前往更新]", screen);
                Assert.Contains("opened: market://details?id=flightticket", device.Run("button 前往更新"));
            }
            finally
            {
                data.notices.Remove(notice);
                data.versions.Remove(version);
            }
        }
    }
}
