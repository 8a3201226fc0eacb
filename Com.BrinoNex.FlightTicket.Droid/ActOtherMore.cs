/*
 * Shows the "more" settings screen: a list of recommended apps taken from the intent, the app's
 * version name, and four tappable rows. Tapping a recommended app turns its store link into a
 * market URI and opens it. The rows check for a newer version, open the store page, open the fan
 * page, or load inquiry types and hand them as JSON to ActOtherFeedback. OnCreate fills
 * BaseActivity.ThisVersionNo before any row can be tapped, and the version check reads it. The
 * loading view field is shared by the feedback handler and OnDestroy, which dismisses it if one
 * was made.
 */
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Media;
using Android.Animation;
using Android.Net;
using BelneTec.Components.DroidUtil;
using Java.Net;
using System;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Newtonsoft.Json;
using System.Linq;
using Com.BrinoNex.FlightTicket;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActOtherMore : BaseActivity
    {
        /// <summary>
        /// Reused by OnCreate to read the extras and by the fan and feedback handlers to start
        /// activities; the item click handler declares its own local with the same name instead.
        /// </summary>
        Intent intent;

        NorriMexAppRepository norriMexAppRepository;
        MoreModel moreModel;
        /// <summary>
        /// Built fresh on each feedback tap; only InquiryTypeList is filled before it is
        /// serialized.
        /// </summary>
        MoreModel moreFeedbackModel;
        TextView img_other_more_ver;
        LinearLayout layout_other_more_checknew;
        LinearLayout layout_other_more_say;
        LinearLayout layout_other_more_fans;
        LinearLayout layout_other_more_feedback;
        ListView listView_other_pushapp;
        /// <summary>
        /// Null until the feedback row is first tapped.
        /// </summary>
        LoadingMonthView loadingMV;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ActOtherMoreView);

            //設定Nav資料
            var NavView = FindViewById<NavigationView>(Resource.Id.included_OtherMore_titleNav);
            NavView._activity = this;
            NavView._lbl_title_text = this.Resources.GetString(Resource.String.TxtOtherSettingMoreTitle);
            NavView._btn_left_text = this.Resources.GetString(Resource.String.TxtNavBack);
            NavView.SetNavData();
            NavView.SetBtnLeftCustomClick(new EventHandler(delegate
            {
                Back();
            }));

            listView_other_pushapp = FindViewById<ListView>(Resource.Id.listView_other_pushapp);

            moreModel = new MoreModel();
            intent = this.Intent;
            string moreJson = intent.GetStringExtra("MoreModel");
            // The recommended-app list comes from the "MoreModel" extra, and item clicks index
            // into it by position, so the adapter and this model must stay the same list.
            moreModel = JsonConvert.DeserializeObject<MoreModel>(moreJson);

            listView_other_pushapp.Adapter = new ActOtherMoreAdaptor(this, moreModel);

            img_other_more_ver = FindViewById<TextView>(Resource.Id.img_other_more_ver);
            // The version name is read from the package once and cached on BaseActivity for later
            // screens.
            if (string.IsNullOrEmpty(BaseActivity.ThisVersionNo))
            {
                PackageInfo pinfo = this.PackageManager.GetPackageInfo(this.PackageName.ToString(), 0);
                BaseActivity.ThisVersionNo = pinfo.VersionName;
                img_other_more_ver.Text = pinfo.VersionName;
            }
            else
            {
                img_other_more_ver.Text = BaseActivity.ThisVersionNo;
            }
            layout_other_more_checknew = FindViewById<LinearLayout>(Resource.Id.layout_other_more_checknew);
            layout_other_more_checknew.Click += Layout_Other_More_Checknew_Click;
            layout_other_more_say = FindViewById<LinearLayout>(Resource.Id.layout_other_more_say);
            layout_other_more_say.Click += Layout_Other_More_Say_Click;
            layout_other_more_fans = FindViewById<LinearLayout>(Resource.Id.layout_other_more_fans);
            layout_other_more_fans.Click += Layout_Other_More_Fans_Click;
            layout_other_more_feedback = FindViewById<LinearLayout>(Resource.Id.layout_other_more_feedback);
            layout_other_more_feedback.Click += Layout_Other_More_Feedback_Click;

            listView_other_pushapp.ItemClick += ListView_Other_Pushapp_Click;

        }

        private void ListView_Other_Pushapp_Click(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            MobileRecommandApp PushAppInfo = moreModel.MobileRecommandAppList[e.Position];

            string[] urlParts = PushAppInfo.AppStoreURL.Split('?');
            string uriStr = string.Empty;
            if (urlParts.Count() > 1)
            {
                uriStr = "market://details?" + urlParts[1];
            }
            var uri = Android.Net.Uri.Parse(uriStr);
            var intent = new Intent(Intent.ActionView, uri);
            // Any exception from starting the view intent, such as no app handling the market
            // scheme, becomes a toast and a console line instead of a crash.
            try
            {
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Couldn't open google play", ToastLength.Long).Show();
                System.Console.WriteLine(ex.Message);
            }
        }

        async void Layout_Other_More_Checknew_Click(object sender, EventArgs e)
        {
            // A new repository is created on each tap.
            norriMexAppRepository = new NorriMexAppRepository();

            // The check sends the cached version name, which is set when this screen opens, so it
            // is filled before the button can be tapped.
            try
            {
                BaseActivity.ThisLionAppModel.ProductAlertData = await norriMexAppRepository.CheckVersionNo(EnumProductNumber.AndroidFliht, BaseActivity.ThisVersionNo);
            }
            catch
            {
                // On failure ProductAlertData is not reassigned and keeps whatever it held before;
                // the method returns before reading it.
                FlightTicketFun.ErrorMsg(this);
                return;
            }

            // The flag from the server decides between the shared update alert and a toast saying
            // no newer version exists.
            if (BaseActivity.ThisLionAppModel.ProductAlertData.HasPopAlert)//是否有新的版本、是否提示
            {
                HasPopAlertAlert(true);
            }
            else
            {
                Toast.MakeText(this, Resources.GetString(Resource.String.TxtOtherSettingMoreNotNew), ToastLength.Long).Show();
            }
        }
        void Layout_Other_More_Say_Click(object sender, EventArgs e)
        {
            OpenGooglePlay();
        }

        void OpenGooglePlay()
        {
            // The store page address comes from a string resource; failures are handled the same
            // way as recommended-app clicks.
            var uri = Android.Net.Uri.Parse(Resources.GetString(Resource.String.TxtGooglePlayURL));
            var intent = new Intent(Intent.ActionView, uri);
            try
            {
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Toast.MakeText(this, "Couldn't open google play", ToastLength.Long).Show();
                System.Console.WriteLine(ex.Message);
            }
        }

        void Layout_Other_More_Fans_Click(object sender, EventArgs e)
        {
            // Unlike the store links, this start is not wrapped, so a device with no handler for
            // the fan page URL throws.
            intent = new Intent(Intent.ActionView);
            intent.SetData(Android.Net.Uri.Parse(Resources.GetString(Resource.String.TxtFbfansURL)));
            StartActivity(intent);
        }
        async void Layout_Other_More_Feedback_Click(object sender, EventArgs e)
        {
            // The loading view is shown before the inquiry type request and stays up until one of
            // the three paths below stops it.
            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStart();

            LionMemberRepository LionMemberRepo = new LionMemberRepository();
            // A new model per tap keeps an earlier tap's inquiry types from carrying over.
            moreFeedbackModel = new MoreModel();

            try
            {
                moreFeedbackModel.InquiryTypeList = await LionMemberRepo.GetInquiryType();
                // The feedback form opens only when at least one inquiry type comes back; an empty
                // list or any exception shows the common error.
                if (moreFeedbackModel.InquiryTypeList.Count != 0)
                {
                    intent = new Intent();
                    // The feedback screen receives the model under the same "MoreModel" key this
                    // screen reads its own data from.
                    intent.PutExtra("MoreModel", JsonConvert.SerializeObject(moreFeedbackModel));
                    intent.SetClass(this, typeof(ActOtherFeedback));

                    // The loading view is stopped on every path before leaving or showing the
                    // error.
                    loadingMV.SetStop();
                    this.StartActivity(intent);
                }
                else
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                }
            }
            catch (Exception )
            {
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
            }
        }

        /// <summary>
        /// The dialog is dismissed before base.OnDestroy so it is not left attached to a finished
        /// activity.
        /// </summary>
        protected override void OnDestroy()
        {
            // The loading view is created only when feedback is tapped, so it may be null on
            // destroy.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }
            base.OnDestroy();
        }
    }
}
