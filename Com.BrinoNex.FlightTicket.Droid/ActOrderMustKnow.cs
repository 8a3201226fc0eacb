/*
 * Shows an order's must-know page in a WebView. OnCreate reads the page URL from the "BuyKnow"
 * intent extra, sets up the back bar and a loading indicator, measures the screen width, and then
 * loads the URL through the nested MYWebViewClient. That client shares the activity's indicator:
 * it starts the indicator when a page begins, and when the page finishes it sets the page zoom to
 * 1.5 and stops and dismisses the indicator. Any link the page tries to follow stays out of the
 * WebView and opens in an external ACTION_VIEW intent only after the user confirms a dialog.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Webkit;
using Android.Net;
using Android.Util;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using BelneTec.Components.DroidUtil;

using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActOrderMustKnow : BaseActivity
    {
        #region private val
        private Intent intent;
        /// <summary>
        /// URL of the page to show, copied from the "BuyKnow" extra and passed unchanged to LoadUrl
        /// at the end of OnCreate.
        /// </summary>
        private string GetMustKnow;
        private LoadingMonthView loadingMV;
        /// <summary>
        /// Display width in pixels. OnCreate fills it before the client is attached and the page is
        /// loaded, so the client sees the measured width and not the initial 0.
        /// </summary>
        private int screenWidth = 0;
        #endregion

        #region private class
        /// <summary>
        /// The client keeps a reference to the activity itself, not only a Context, so it can read
        /// screenWidth and string resources and can start activities from the dialog callback.
        /// </summary>
        private class MYWebViewClient : WebViewClient
        {
            #region private val
            private LoadingMonthView loadingMV;
            private Context context;
            private ActOrderMustKnow activity;
            #endregion

            #region constructor
            public MYWebViewClient(LoadingMonthView loadingMV, Context context, ActOrderMustKnow activity)
            {
                this.loadingMV = loadingMV;
                this.context = context;
                this.activity = activity;
            }
            #endregion

            #region methods
            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // Runs for each page the WebView starts loading, so the indicator created in
                // OnCreate restarts on every navigation.
                this.loadingMV.SetStart();
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                //JS處理比例縮放 數字區間0.5~2.0 現在預設為1.5
                var scale = view.Width / activity.screenWidth;
                // This runs after the page has loaded, so document.body exists. It works only
                // because OnCreate enables JavaScript. The zoom is a fixed 1.5.
                view.LoadUrl(@"javascript:document.body.style.zoom = 1.5;");

                this.loadingMV.SetStop();

                if (loadingMV != null)
                    loadingMV.DismissDialog();
            }

            /// <summary>
            /// Returning true keeps every link out of this WebView. The target opens only from the
            /// right (confirm) dialog button, through ACTION_VIEW.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                string msg = activity.Resources.GetString(Resource.String.navigation_must_know_btn_text_alertmsg);
                BelneTec.Components.DroidUtil.AlertEmploy AlertMsg = new BelneTec.Components.DroidUtil.AlertEmploy(activity);
                AlertMsg.AlertMegEven(activity.Resources.GetString(Resource.String.navigation_must_know_btn_text_alerttitle), msg, activity.Resources.GetString(Resource.String.Cancel), activity.Resources.GetString(Resource.String.confirm));
                AlertMsg.SetAlerBtnRighCustomClick(delegate
                {
                    // url is captured by the delegate, so the intent opens the exact link that was
                    // intercepted, even though the tap comes later.
                    Android.Net.Uri uri = Android.Net.Uri.Parse(url);
                    Intent intent = new Intent(Intent.ActionView, uri);
                    activity.StartActivity(intent);
                });

                return true;
            }
            #endregion
        }
        #endregion

        #region override
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Order_must_know_activity_main);

            NavigationView mv_nav = FindViewById<NavigationView>(Resource.Id.navigationView_order_must_know);
            mv_nav._activity = this;
            mv_nav._btn_left_text = this.Resources.GetString(Resource.String.navigation_back_btn_text);
            mv_nav._lbl_title_text = this.Resources.GetString(Resource.String.navigation_must_know_btn_text);
            mv_nav.SetNavData();
            mv_nav.SetBtnLeftCustomClick(delegate
            {
                this.Back();
            });

            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            // SetStop right after SetLoading leaves the indicator idle until the client's
            // OnPageStarted calls SetStart.
            loadingMV.SetLoading();
            loadingMV.SetStop();

            intent = Intent;

            GetMustKnow = intent.GetStringExtra("BuyKnow");

            WebView webview_must_know = FindViewById<WebView>(Resource.Id.webview_must_know);

            DisplayMetrics dm = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(dm);
            // Measured here, before SetWebViewClient and LoadUrl, so the value is ready when
            // OnPageFinished reads it.
            screenWidth = dm.WidthPixels;

            webview_must_know.SetWebViewClient(new MYWebViewClient(loadingMV, this.BaseContext, this));

            //啟用JavaScript
            webview_must_know.Settings.JavaScriptEnabled = true;

            // Keeps the WebView from storing passwords or form input typed into the page.
            webview_must_know.Settings.SavePassword = false;
            webview_must_know.Settings.SaveFormData = false;

            // A wide viewport with overview mode lays the page out at its own width and zooms out
            // to fit the screen.
            webview_must_know.Settings.UseWideViewPort = true;
            webview_must_know.Settings.LoadWithOverviewMode = true;

            // Pinch zoom stays available, on top of the 1.5 zoom applied after each load.
            webview_must_know.Settings.BuiltInZoomControls = true;
            webview_must_know.Settings.SetSupportZoom(true);

            webview_must_know.LoadUrl(GetMustKnow);
        }
        #endregion
    }
}
