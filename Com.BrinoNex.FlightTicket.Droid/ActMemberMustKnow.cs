/*
 * Shows a web page, whose address comes from a string resource, in a WebView with a loading
 * indicator for each page load. When the user leaves through the navigation bar's left button or
 * the Back key, it fetches geographic info, puts it into a new member model and opens the
 * registration activity, passing on the incoming RegistList. Loading views are held in two places,
 * the activity field and the web client's own field, and OnDestroy dismisses both.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;
using BelneTec.Components.DroidUtil;
using System;
using System.Collections.Generic;
using Android.Webkit;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// NoHistory removes this activity from the back stack once the user moves away from it.
    /// </summary>
    [Activity(NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, Label = "@string/app_name")]
    public class ActMemberMustKnow : BaseActivity
    {
        private Intent intent;
        LoadingMonthView loadingMV;
        /// <summary>
        /// Kept so that OnDestroy can reach the loading view the client creates on each page start.
        /// </summary>
        MYWebViewClient webViewClient;

        MemberModel memberModel;
        LionMemberRepository lionmemberrepository;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActMemberMustKnow);
            NavigationView navigation_bar = FindViewById<NavigationView>(Resource.Id.layout_navColor);

            navigation_bar._activity = this;
            navigation_bar._lbl_title_text = this.Resources.GetString(Resource.String.Str_Must_Know_Title); ;
            navigation_bar._btn_left_text = this.Resources.GetString(Resource.String.app_nav_left);

            navigation_bar.SetNavData();

            // The left button hides the keyboard and then takes the same SendData path as the Back
            // key.
            navigation_bar.SetBtnLeftCustomClick
           (
                delegate
                {
                    var inputManager = (InputMethodManager)this.GetSystemService(InputMethodService);
                    inputManager.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

                    SendData();
                }
           );

            loadingMV = new LoadingMonthView(this.BaseContext);

            WebView webview = FindViewById<WebView>(Resource.Id.webview1);

            // The client starts with the same loading view made just above and dismisses it at the
            // first page start.
            webview.SetWebViewClient(webViewClient = new MYWebViewClient(loadingMV,this.BaseContext,this));

            webview.Settings.JavaScriptEnabled = true;

            //     禁用保存密码
            webview.Settings.SavePassword=false;
            
            //     禁用保存数据
            webview.Settings.SaveFormData = false;
            //     禁用放缩
            webview.Settings.SetSupportZoom(false);
            

            webview.LoadUrl(this.Resources.GetString(Resource.String.Str_Must_Know_WebLink));


            Window.ClearFlags(WindowManagerFlags.ForceNotFullscreen);
        }

        private class MYWebViewClient: Android.Webkit.WebViewClient
        {

            public LoadingMonthView loadingMV;
            Context context;
            Activity activity;

            public MYWebViewClient(LoadingMonthView loadingMV, Android.Content.Context context,Activity activity)
            {
                this.loadingMV = loadingMV;
                this.context = context;
                this.activity = activity;
            }

            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
                // A new loading view is built for each page start, after the one before it is
                // dismissed. Only this client's own field is replaced, so the activity's loadingMV
                // still refers to the view made in OnCreate.
                loadingMV.DismissDialog();
                loadingMV = new LoadingMonthView(context);
                loadingMV._activity = activity;
                loadingMV.SetLoading();
                loadingMV.SetStart();
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                loadingMV.SetStop();
            }

        }

        protected override void OnDestroy()
        {
            if (loadingMV != null) { loadingMV.DismissDialog(); }
            // After any page start the two fields hold different views, so both are dismissed.
            if (webViewClient != null) { webViewClient.loadingMV.DismissDialog(); }
            base.OnDestroy();
        }

       /// <summary>
       /// SendData is started but the key still falls through to the base handling, so the default
       /// Back behaviour runs as well.
       /// </summary>
       public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
       {
           if (keyCode == Keycode.Back)
           {

               SendData();
           }
           return base.OnKeyDown(keyCode, e);
       }

        /// <summary>
        /// The method is async void, so callers do not wait for it, and the catch below handles
        /// failures from the fetch.
        /// </summary>
        private async  void SendData()
        {
            // Reassigning the field means OnDestroy now dismisses this view, not the one from
            // OnCreate.
            loadingMV= new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();
            loadingMV.SetStart();


            memberModel = new MemberModel();
            lionmemberrepository = new LionMemberRepository();

            try
            {
                memberModel.GeoInfoList = await lionmemberrepository.FunGetGetInfo();

                intent = this.Intent;
                IList<string> RegistList = new List< string >();
                // The empty list is replaced by the incoming extra, which is null if the extra was
                // not supplied.
                RegistList = intent.GetStringArrayListExtra("RegistList");

                // The extras use the same keys and values that ActMemberResetPW tests for its
                // special ticket-search case.
                intent = new Intent();
                intent.PutExtra("MemberModel", JsonConvert.SerializeObject(memberModel));
                intent.PutStringArrayListExtra("RegistList", RegistList);
                intent.PutExtra("from_act_name", "ActMemberServices");
                intent.PutExtra("click_fun_name", "layout_member_services_ticket_search");
                intent.PutExtra("use_random_password", false);
                intent.SetClass(this, typeof(ActMemberRegistration));

                loadingMV.SetStop();
                StartActivity(intent);

            }
            catch (System.Exception)
            {
                // A failed fetch or serialization stops the loading view, shows the generic error
                // and stays on this page.
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
            }

        }
       
	}
}
