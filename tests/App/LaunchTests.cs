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
            Assert.Contains("buttons: [確認] [不再顯示]", screen);

            screen = device.Run("button 不再顯示");
            Assert.Contains("== ActHome ==", screen);
            Assert.Contains("#LayoutTicket", screen);
        }
    }
}
