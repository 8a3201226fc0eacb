/*
 * Tests the store finder and the "more" screens, starting from the main screen, optionally with a
 * simulated location. The store tests check area grouping, the nearest-first list, the detail's
 * map, directions and call links, how distances are formatted under another culture, and the
 * location listener count. The "more" tests check the recommended apps, version check, links and
 * the feedback form with its field-by-field validation. Shared server data and the thread culture
 * changed by a test are put back in finally blocks.
 */
using System.Globalization;
using System.Linq;
using Android.App;
using BookingServer;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace App.Tests
{
    [Collection("App")]
    public class StoresAndMoreTests
    {
        readonly AppFixture app;

        public StoresAndMoreTests(AppFixture app) => this.app = app;

        /// <summary>
        /// Starts the main screen (null activity) with an optional latitude/longitude pair,
        /// dismisses the opening dialog with 確認, then taps the given tile.
        /// </summary>
        Device.Session Open(string tile, double[] location = null)
        {
            var device = app.Start(null, location);
            device.Run("button 確認");
            device.Run("tap " + tile);
            return device;
        }

        [Fact]
        public void StoresByAreaOpenDetailWithMapDirectionsAndCall()
        {
            // From this location the nearest store is 0.5 km away and heads the list as row 0. The
            // area rows after it give a store count for each area.
            var device = Open("LayoutStore", new[] { 25.0478, 121.5319 });
            string screen = device.Screen();
            Assert.Contains("row 2: 高雄門市", screen);
            Assert.Contains("row 1: 新北市 | 共有2間門市", screen);
            Assert.Contains("row 0: 南京門市 | 距離0.5公里", screen);

            screen = device.Run("pick listArea 1");
            Assert.Contains("#tv_areaText TextView \"新北市\"", screen);
            Assert.Contains("row 1: 新莊門市 | 新北市新莊區中正路300號 | 02-2990-5005", screen);

            screen = device.Run("pick lv_listview 0");
            Assert.Contains("== ActRetailStoreDtail ==", screen);
            Assert.Contains("\"新北市板橋區縣民大道二段7號\"", screen);
            Assert.Contains("#tv_retail_store_detail TextView \"24小時\"", screen);
            Assert.Contains("#tv_retail_store_distance TextView \"7.9公里\"", screen);
            // The map is centred on the store at zoom 13. The directions link uses the device
            // location as the start and the store as the destination, joined with %20.
            Assert.Contains("camera 25.014,121.463 zoom 13; marker 25.014,121.463", screen);
            Assert.Contains("opened: http://maps.google.com/maps?f=d&saddr=25.0478%20121.5319&daddr=25.014%20121.463", device.Run("tap ll_mapLayout"));
            Assert.Contains("opened: tel:02-2960-4004,,", device.Run("tap ll_callLayout"));
            // While the detail is open exactly one location listener is registered. Going back
            // must remove it, bringing the count to 0.
            Assert.Equal(1, AndroidHost.LocationListeners);
            Assert.Contains("== ActRetailStoreList ==", device.Run("back"));
            Assert.Equal(0, AndroidHost.LocationListeners);
        }

        [Fact]
        public void StoresWithACommaDecimalLocaleAndWithoutTwentyFourHourStores()
        {
            var device = app.Start(null, new[] { 25.0478, 121.5319 });
            device.Run("button 確認");
            // Under de-DE the displayed distances use a comma (0,5 and 7,9), while the map camera
            // and the directions URL keep dots, so only the shown text follows the culture. The
            // culture is set before the store tile is tapped.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Contains("row 0: 南京門市 | 距離0,5公里", device.Run("tap LayoutStore"));
                string screen = AppFixture.Run(device, "pick listArea 1", "pick lv_listview 0");
                Assert.Contains("#tv_retail_store_distance TextView \"7,9公里\"", screen);
                Assert.Contains("camera 25.014,121.463 zoom 13; marker 25.014,121.463", screen);
                Assert.Contains("opened: http://maps.google.com/maps?f=d&saddr=25.0478%20121.5319&daddr=25.014%20121.463", device.Run("tap ll_mapLayout"));
            }
            finally
            {
                // Resets the default thread culture to zh-TW.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("zh-TW");
            }

            // ToList takes a snapshot of the stores open 24 hours. Without it, the lazy Where
            // would find none after the flags are cleared, and the finally block would restore
            // nothing.
            var stores = app.Server.Services.GetRequiredService<BookingData>().Stores.stores.Where(x => x.open24).ToList();
            stores.ForEach(x => x.open24 = false);
            try
            {
                string screen = Open("LayoutStore", new[] { 25.0478, 121.5319 }).Screen();
                Assert.DoesNotContain("crash:", screen);
                Assert.Contains("row 1: 新北市 | 共有2間門市", screen);
                Assert.Contains("row 0: 南京門市 | 距離0.5公里", screen);
            }
            finally
            {
                stores.ForEach(x => x.open24 = true);
            }
        }

        [Fact]
        public void NearbyFollowsTheLocationAndIsSkippedWithoutOne()
        {
            // From this location the nearest store is 1.5 km away. "More" lists every store from
            // the current position, with distances.
            var device = Open("LayoutStore", new[] { 22.6273, 120.3014 });
            Assert.Contains("row 0: 高雄門市 | 距離1.5公里", device.Screen());
            string screen = device.Run("tap layMore");
            Assert.Contains("\"目前位置\"", screen);
            Assert.Contains("\"共有7間門市\"", screen);
            Assert.Contains("row 1: 台中門市 | 台中市西屯區台灣大道三段99號 | 174.4公里", screen);

            // With no location the app shows a prompt with three buttons. Cancelling hides the
            // nearby list, and a store opened from the 24-hour list shows no distance.
            device = Open("LayoutStore");
            screen = device.Screen();
            Assert.Contains("buttons: [取消] [重試] [設定]", screen);
            screen = device.Run("button 取消");
            Assert.DoesNotContain("listNearBy", screen);
            screen = device.Run("pick list24H 0");
            Assert.Contains("\"台北車站門市\"", screen);
            Assert.DoesNotContain("公里", screen);
        }

        [Fact]
        public void MoreShowsAppsVersionLinksAndSendsFeedback()
        {
            var device = Open("LayoutMore");
            string screen = device.Screen();
            Assert.Contains("row 1: 訂飯店", screen);
            Assert.Contains("#img_other_more_ver TextView \"1.0\"", screen);
            // Picking row 1 opens its store link, while picking row 0 shows a toast instead.
            Assert.Contains("opened: market://details?id=com.brinonex.hotel", device.Run("pick listView_other_pushapp 1"));
            Assert.Contains("toast: Couldn't open google play", device.Run("pick listView_other_pushapp 0"));
            Assert.Contains("opened: market://details?id=com.brinonex.flightticket.droid", device.Run("tap layout_other_more_say"));
            Assert.Contains("opened: https://fans.booking.example/", device.Run("tap layout_other_more_fans"));

            screen = device.Run("tap layout_other_more_feedback");
            // The default category spinner has 4 rows. Picking row 1 of the first spinner reloads
            // the second spinner with 2 rows.
            Assert.Contains("Spinner \"APP相關 (4 rows)\"", screen);
            Assert.Contains("Spinner \"刷卡失敗 (2 rows)\"", device.Run("pick Spinner_Other_Feedback_Contenttype1 1"));
            Fill(device, "王大明", "0912345678", "wang@mail.example", "台北市", "刷卡時出現錯誤");
            screen = device.Run("tap 送出");
            Assert.Contains("-- dialog \"送出成功\" \"感謝您的寶貴意見，我們將盡快與您聯繫。\"", screen);
            Assert.Contains("== ActOtherMore ==", device.Run("button 確定"));
        }

        [Fact]
        public void VersionCheckOfflineAndFeedbackWithoutTheDefaultCategory()
        {
            var device = Open("LayoutMore");
            // With the version URL failing, the check shows a connection error without crashing.
            // Once the dialog is closed, a check that succeeds reports the app is already the
            // newest version.
            string screen = AppFixture.Offline(typeof(Com.BrinoNex.FlightTicket.Model.NorriMexAppAPI), "VersionNOURL", () => device.Run("tap layout_other_more_checknew"));
            Assert.DoesNotContain("crash:", screen);
            Assert.Contains("-- dialog \"連線錯誤\" \"伺服器忙碌中，請稍後再試。\"", screen);
            Assert.Contains("toast: 目前已是最新版本", AppFixture.Run(device, "button 關閉", "tap layout_other_more_checknew"));

            // Renames the default category so it can no longer be found. The form must still open,
            // showing 訂位問題 and its subtypes. The name is restored in finally.
            var category = app.Server.Services.GetRequiredService<BookingData>().App.inquiryTypes.Single(x => x["Big5Name"].ToString() == "APP相關");
            category["Big5Name"] = "其他問題";
            try
            {
                screen = device.Run("tap layout_other_more_feedback");
                Assert.DoesNotContain("crash:", screen);
                Assert.Contains("Spinner \"訂位問題 (4 rows)\"", screen);
                Assert.Contains("Spinner \"航班查詢 (2 rows)\"", screen);
            }
            finally
            {
                category["Big5Name"] = "APP相關";
            }
        }

        [Fact]
        public void FeedbackChecksEachField()
        {
            var device = Open("LayoutMore");
            device.Run("tap layout_other_more_feedback");
            (string field, string text, string alert)[] steps =
            {
                ("Name", "王大明", "請輸入姓名"), ("Phone", "0912345678", "請輸入聯絡電話"),
                ("Email", "wang@mail", "請輸入電子信箱"), ("Email", "wang@mail.example", "電子信箱格式不正確"),
                ("Space", "台北市", "請輸入居住地區"), ("Suggestion", new string('字', 301), "請輸入意見內容"),
            };
            // Each tap of 送出 reports only the first field still wrong, and the step then fills
            // that field. Trace: name, phone, e-mail, then "wang@mail" fails the format check,
            // then area, then content. The final 301 characters go over the 300 limit.
            foreach (var s in steps)
            {
                Assert.Contains("\"" + s.alert + "\"", device.Run("tap 送出"));
                device.Run("button 確定");
                device.Run($"type ActOtherFeedback_Edit_{s.field} {s.text}");
            }
            Assert.Contains("\"意見內容不可超過300字\"", device.Run("tap 送出"));
        }

        /// <summary>
        /// Types one value into each feedback field, enough for the form to be sent.
        /// </summary>
        static void Fill(Device.Session device, string name, string phone, string email, string area, string text)
        {
            device.Run("type ActOtherFeedback_Edit_Name " + name);
            device.Run("type ActOtherFeedback_Edit_Phone " + phone);
            device.Run("type ActOtherFeedback_Edit_Email " + email);
            device.Run("type ActOtherFeedback_Edit_Space " + area);
            device.Run("type ActOtherFeedback_Edit_Suggestion " + text);
        }
    }
}
