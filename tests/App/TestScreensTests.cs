/*
 * Opens the debug screens Test, MainActivity and TestActivity, and checks their labels, stacked
 * dialogs, e-mail field and buttons.
 */
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class TestScreensTests
    {
        readonly AppFixture app;

        public TestScreensTests(AppFixture app) => this.app = app;

        [Fact]
        public void TestOpensWithItsAlertsAndItsNavigationButtonCalls()
        {
            var device = app.Start("Test");
            string screen = device.Screen();
            Assert.Contains("== Test ==", screen);
            Assert.Contains("#lbl_Title TextView \"電子信箱\"", screen);
            Assert.Contains("#txt_View EditText \"[] (請輸入電子信箱)\"", screen);
            Assert.Contains("#lbl_title TextView \"111\"", screen);
            Assert.Contains("#btn_right Button \"222\"", screen);
            // Carriage returns are removed so the expected newline between a dialog and its
            // buttons matches whatever line endings the dump uses.
            Assert.Contains("-- dialog \"aa\" \"bb\"\n   buttons: [cc]", screen.Replace("\r", ""));
            Assert.Contains("-- dialog \"11\" \"22\"\n   buttons: [33]", screen.Replace("\r", ""));

            // Both dialogs are open at once; closing the one with button 33 leaves the one with
            // cc, and closing that leaves none.
            screen = device.Run("button 33");
            Assert.DoesNotContain("dialog \"11\"", screen);
            screen = device.Run("button cc");
            Assert.DoesNotContain("-- dialog", screen);

            screen = device.Run("type txt_View a@b.example");
            Assert.Contains("#txt_View EditText \"[a@b.example]\"", screen);
            // The right-hand button opens a tel: link to the dialer.
            screen = device.Run("tap btn_right");
            Assert.Contains("opened: tel:+886200000000,,", screen);
        }

        [Theory]
        [InlineData("MainActivity")]
        [InlineData("TestActivity")]
        public void ActivityTestScreensOpenAndTheirButtonDoesNothing(string activity)
        {
            var device = app.Start(activity);
            string screen = device.Screen();
            Assert.Contains("== " + activity + " ==", screen);
            Assert.Contains("#SelectFlight Button \"選擇航班\"", screen);
            Assert.Contains("#txtLionMemberNumber TextView", screen);

            // Tapping the button keeps the same screen and must not crash the app.
            screen = device.Run("tap SelectFlight");
            Assert.Contains("== " + activity + " ==", screen);
            Assert.DoesNotContain("! ", screen);
            Assert.DoesNotContain("crash:", screen);
        }
    }
}
