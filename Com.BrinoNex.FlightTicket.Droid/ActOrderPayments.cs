/*
 * Shows the flight order payment page: it sets up the navigation bar with a back button, then
 * awaits the flight product's payment text from a repository and loads it as HTML into a WebView.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Com.BrinoNex.FlightTicket.ViewModels;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActOrderPayments : BaseActivity
    {
        /// <summary>
        /// As an async void override, the layout and navigation bar are ready at once, while the
        /// WebView stays empty until the awaited text arrives; an exception from that call is not
        /// caught here.
        /// </summary>
        protected async override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ActOrderPayments);
            var __nav_view = FindViewById<NavigationView>(Resource.Id.nav_view);
            __nav_view._activity = this;
            __nav_view._lbl_title_text = Resources.GetString(Resource.String.line_navigationBar_oreder_payment_title);
            __nav_view._btn_left_text = Resources.GetString(Resource.String.line_navigationBar_left_btn);
            __nav_view.SetNavData();
            __nav_view.SetBtnLeftCustomClick(m_NavView_btn_left_click);
            var oNorriMexAppRepository = new NorriMexAppRepository();
            string webViewString = await oNorriMexAppRepository.GetProductsControlText(EnumProductNumber.ProductFlight, (int)EnumProductControlPages.OrderPayment, false);
            WebView wv = FindViewById<WebView>(Resource.Id.webview);
            // The string is rendered as UTF-8 HTML with empty base and history URLs.
            wv.LoadDataWithBaseURL("", webViewString, "text/html", "utf-8", "");
        }

        private void m_NavView_btn_left_click(object sender, EventArgs e)
        {
            Back();
        }
    }
}
