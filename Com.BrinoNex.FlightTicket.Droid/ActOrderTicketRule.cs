/*
 * Shows the ticket rules of an order as HTML in a WebView with two tab buttons. OnCreate reads the
 * "TicketRule" and "TicketRule_ALL" HTML strings from the intent, shows the first one, and has
 * each tab reload its own string and swap both tabs' backgrounds and text colours. The nested
 * MYWebViewClient creates a new loading indicator each time a page starts and stops it when the
 * page finishes. Links inside the HTML stay out of the WebView and open externally only after the
 * user confirms the same dialog the must-know screen uses.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Util;

using Android.Widget;
using Android.Webkit;
using Android.Net;

using Newtonsoft.Json;

using BelneTec.Components.DroidUtil;

using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActOrderTicketRule : BaseActivity
    {
        #region private val
        /// <summary>
        /// HTML for the left tab, shown first. It is loaded as a string, not from a URL.
        /// </summary>
        private string GetTicketRule;
        /// <summary>
        /// HTML for the right tab, loaded only when that tab is tapped.
        /// </summary>
        private string GetTicketRule_All;

        private Intent intent;
        #endregion

        #region private class
        private class MYWebViewClient : WebViewClient
        {
            #region private val
            private LoadingMonthView loadingMV;
            private Context context;
            /// <summary>
            /// Typed as a plain Activity, which is enough for reading resources and starting the
            /// external viewer.
            /// </summary>
            private Activity activity;
            #endregion

            #region constructor
            public MYWebViewClient(LoadingMonthView loadingMV, Context context, Activity activity)
            {
                this.loadingMV = loadingMV;
                this.context = context;
                this.activity = activity;
            }
            #endregion

            #region override
            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);

                // The indicator passed in from OnCreate is replaced on every page start, so
                // OnPageFinished stops the one created for the current load.
                loadingMV = new LoadingMonthView(this.context);
                loadingMV._activity = activity;
                loadingMV.SetLoading();
                loadingMV.SetStart();
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                loadingMV.SetStop();
            }

            /// <summary>
            /// Returns true, so no link loads inside the WebView. The dialog reuses the must-know
            /// strings, and only its right-hand button opens the URL through ACTION_VIEW.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                string msg = activity.Resources.GetString(Resource.String.navigation_must_know_btn_text_alertmsg);
                BelneTec.Components.DroidUtil.AlertEmploy AlertMsg = new BelneTec.Components.DroidUtil.AlertEmploy(activity);
                AlertMsg.AlertMegEven(activity.Resources.GetString(Resource.String.navigation_must_know_btn_text_alerttitle), msg, activity.Resources.GetString(Resource.String.Cancel), activity.Resources.GetString(Resource.String.confirm));
                AlertMsg.SetAlerBtnRighCustomClick(delegate
                {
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

            SetContentView(Resource.Layout.Order_ticket_rule_activity_main);

            NavigationView mv_nav = FindViewById<NavigationView>(Resource.Id.navigationView_order_ticket_rule);
            mv_nav._activity = this;
            mv_nav._btn_left_text = this.Resources.GetString(Resource.String.navigation_back_btn_text);
            mv_nav._lbl_title_text = this.Resources.GetString(Resource.String.navigation_ticket_rule_btn_text);
            mv_nav.SetNavData();
            mv_nav.SetBtnLeftCustomClick(delegate
            {
                this.Back();
            });

            intent = Intent;

            // This indicator is only handed to the client, which swaps it for a new one when the
            // first page starts.
            LoadingMonthView loadingMV = new LoadingMonthView(this.BaseContext);

            GetTicketRule = intent.GetStringExtra("TicketRule");
            GetTicketRule_All = intent.GetStringExtra("TicketRule_ALL");

            Button ticket_rule_left = FindViewById<Button>(Resource.Id.ticket_rule_left);
            Button ticket_rule_right = FindViewById<Button>(Resource.Id.ticket_rule_right);

            WebView ticket_rule = FindViewById<WebView>(Resource.Id.ticket_rule);

            // BaseContext is passed as the context the client uses to build each new indicator.
            ticket_rule.SetWebViewClient(new MYWebViewClient(loadingMV, this.BaseContext, this));

            //啟用JavaScript
            ticket_rule.Settings.JavaScriptEnabled = true;

            ticket_rule.Settings.SavePassword = false;
            ticket_rule.Settings.SaveFormData = false;

            // Zoom is turned off here, unlike on the must-know page.
            ticket_rule.Settings.SetSupportZoom(false);
            // An empty base URL and the utf-8 text/html type load the rule HTML straight from the
            // string. Each tab tap below calls the same method with its own string.
            ticket_rule.LoadDataWithBaseURL("", GetTicketRule, "text/html", "utf-8", "");

            // Reloads the left HTML even when that tab is already shown, then marks the left tab
            // as active with the touched background and white text.
            ticket_rule_left.Click += delegate
            {
                ticket_rule.LoadDataWithBaseURL("", GetTicketRule, "text/html", "utf-8", "");
                ticket_rule_left.SetBackgroundResource(Resource.Drawable.tag_head_left_touched);
                ticket_rule_right.SetBackgroundResource(Resource.Drawable.tag_head_right);

                ticket_rule_left.SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
                ticket_rule_right.SetTextColor(Android.Graphics.Color.ParseColor("#777777"));
            };

            // The mirror of the left tab: loads the full rule HTML and moves the touched
            // background and white text to the right tab.
            ticket_rule_right.Click += delegate
            {
                ticket_rule.LoadDataWithBaseURL("", GetTicketRule_All, "text/html", "utf-8", "");
                ticket_rule_right.SetBackgroundResource(Resource.Drawable.tag_head_right_touched);
                ticket_rule_left.SetBackgroundResource(Resource.Drawable.tag_head_left);

                ticket_rule_left.SetTextColor(Android.Graphics.Color.ParseColor("#777777"));
                ticket_rule_right.SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFF"));
            };

        }
        #endregion
    }
}
