/*
 * Tests the alert helper's dialogs on the Android test host. Each test starts a fresh activity and
 * builds or shows the dialog on the UI thread. It then reads the one open dialog and taps its
 * buttons by label. After each tap it waits for idle, so dismissal and any exit have happened
 * before the host state is checked.
 */
using System.Linq;
using Android.App;
using BelneTec.Components.DroidUtil;
using Xunit;

namespace Droid.Tests
{
    public class AlertEmployTests
    {
        /// <summary>
        /// Waits for idle first so the dialog the UI thread queued is open. Assert.Single fails
        /// when no dialog or more than one is showing.
        /// </summary>
        static Dialog Shown()
        {
            Host.Idle();
            return Assert.Single(AndroidHost.Dialogs);
        }

        [Fact]
        public void GoOutDialogLeavesTheAppOnlyFromTheLeftButton()
        {
            var act = Host.Start();
            var alert = AndroidHost.RunOnUiThread(() => new AlertEmploy(act));
            // The arguments are title, message, left label and right label. The test expects the
            // left button, here labelled "離開", to be the one that leaves the app.
            AndroidHost.RunOnUiThread(() => alert.AlertGoOut("離開", "確定要離開嗎?", "離開", "取消"));
            var dialog = Shown();
            Assert.Equal("確定要離開嗎?", AndroidHost.DialogMessage(dialog));
            Assert.Equal(new[] { "離開", "取消" }, AndroidHost.DialogButtons(dialog));

            // The right button only dismisses the dialog: it closes and the app stays.
            AndroidHost.TapDialogButton(dialog, "取消");
            Host.Idle();
            Assert.Empty(AndroidHost.Dialogs);
            Assert.False(AndroidHost.AppLeft);

            // The dialog has to be shown again because the tap above dismissed it.
            AndroidHost.RunOnUiThread(() => alert.AlertGoOut("離開", "確定要離開嗎?", "離開", "取消"));
            AndroidHost.TapDialogButton(Shown(), "離開");
            Host.Idle();
            Assert.True(AndroidHost.AppLeft);
        }

        [Fact]
        public void HandlersSetAfterShowingRunOnTheirButtons()
        {
            var act = Host.Start();
            string tapped = null;
            var alert = AndroidHost.RunOnUiThread(() => new AlertEmploy(act));
            AndroidHost.RunOnUiThread(() =>
            {
                alert.AlertMegEven("定位", "無法取得位置", "取消", "重試", "設定");
                // The left handler is cleared while the middle and right ones are set after the
                // dialog is built. The taps below check that these late handlers are still wired.
                alert.SetAlerBtnLeftCustomClick(null);
                alert.SetAlerBtnMidCustomClick((s, e) => tapped = "重試");
                alert.SetAlerBtnRighCustomClick((s, e) => tapped = "設定");
            });
            var dialog = Shown();
            Assert.Equal(new[] { "取消", "重試", "設定" }, AndroidHost.DialogButtons(dialog));

            AndroidHost.TapDialogButton(dialog, "重試");
            Host.Idle();
            Assert.Equal("重試", tapped);
            Assert.Empty(AndroidHost.Dialogs);

            // Shown again with a blank right label: the earlier right button and its handler stay.
            AndroidHost.RunOnUiThread(() => alert.AlertMegEven("定位", "無法取得位置", "取消", ""));
            dialog = Shown();
            // The blank right label leaves the earlier "設定" button in place instead of removing
            // it.
            Assert.Contains("設定", AndroidHost.DialogButtons(dialog));
            AndroidHost.TapDialogButton(dialog, "取消");
            Host.Idle();
            Assert.Empty(AndroidHost.Dialogs);
            // Tapping "取消" ran no handler, so the value from the earlier middle tap remains.
            Assert.Equal("重試", tapped);
        }

        [Fact]
        public void MessageWithoutButtonTextGetsTheConfirmButton()
        {
            var act = Host.Start();
            // The button text is a single space. The test expects the "確認" label instead, so a
            // whitespace-only label counts as missing.
            AndroidHost.RunOnUiThread(() => AlertEmploy.AlertMeg(act, "提示", "網路錯誤", " "));
            var dialog = Shown();
            Assert.Equal("提示", AndroidHost.DialogTitle(dialog));
            Assert.Equal("確認", AndroidHost.DialogButtons(dialog).Single());
            AndroidHost.TapDialogButton(dialog, "確認");
            Host.Idle();
            Assert.Empty(AndroidHost.Dialogs);
        }
    }
}
