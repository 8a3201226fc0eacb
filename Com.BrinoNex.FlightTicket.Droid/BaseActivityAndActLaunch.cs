/*
 * Gives the app's activities a shared base and routes the user from the launch screen into the
 * home screen. BaseActivity keeps app-wide state in static fields (member, startup model, search
 * and ticket models, the last started activity type), so every activity reads and writes the same
 * values. Its lifecycle overrides record when the activity paused. On restart, they send the user
 * home after a long absence, reopen the last started page, or leave things as they are. ActLaunch
 * fetches a break notice and a version check, shows the matching dialog, then hands off to GoPage,
 * which shows a stored-flag prompt or opens home.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BelneTec.Components.DroidUtil;
using BelneTec.Components.MonoDroid.Flurry;
using Com.BrinoNex.FlightTicket.ViewModels;
using Android.Net;
using System.Threading.Tasks;
using Com.BrinoNex.FlightTicket.Model;
using Android.Content.PM;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name")]
    public class BaseActivity : Activity
    {
        /// <summary>
        /// Set by OnRestart: true when it has just started another activity (home or the remembered
        /// page), false when the current activity stays.
        /// </summary>
        public static bool IsSec = false;
        /// <summary>
        /// Set by OnBackPressed and cleared at the end of OnRestart, so a return caused by the back
        /// key skips the restart redirect.
        /// </summary>
        public static bool IsBack = false;
        /// <summary>
        /// Result of the connection check in OnCreate, which also receives the previous value;
        /// ActLaunch loads startup data only when it is true.
        /// </summary>
        public static bool IsBackGroudWork = false;
        public static bool IsGetLocation = true;
        public static string ThisVersionNo = String.Empty;
        /// <summary>
        /// Per-instance time of the last OnPause; OnRestart measures the absence from it.
        /// </summary>
        DateTime BackgraoudTime = DateTime.Now;
        /// <summary>
        /// Type of the most recently started activity, written in every OnStart and read by
        /// OnRestart as the page to return to.
        /// </summary>
        public static Type BackPage = null;
        public static MemberModel ThisMemberModel;
        public static LionAppModel ThisLionAppModel;
        public static SearchModel ThisSearchModel;
        public static string ThisFlightLogoUrl;
        public static FlightTicketModel ThisFlightTicketModel;
        /// <summary>
        /// Assigned in every OnCreate, so it holds the default logo drawable once any activity has
        /// been created.
        /// </summary>
        public static int DefIconLogo;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            IsBackGroudWork = MyConnectionCheck.CheckConnection(this.BaseContext, IsBackGroudWork);
            DefIconLogo = Resource.Drawable.FlightLogoTrans;
        }

        protected override void OnPause()
        {
            base.OnPause();
            BackgraoudTime = DateTime.Now; ;
        }

        public override void OnBackPressed()
        {
            IsBack = true;
            base.OnBackPressed();
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            if (IsBack == false)
            {
                // Minutes since the last pause; for example, pausing at 10:00 and restarting at
                // 10:25 gives 25, which is over 20 and takes the first branch.
                double timeDifference = new TimeSpan(DateTime.Now.Ticks - BackgraoudTime.Ticks).TotalMinutes;
                try
                {
                    if (timeDifference > 20)
                    {
                        // After more than 20 minutes away, home is started and the stored member
                        // is cleared.
                        StartActivity(typeof(ActHome));
                        IsSec = true;
                        ThisMemberModel = null;
                    }
                    else if (BackPage != null && BackPage.ToString() != this.GetType().ToString())
                    {
                        // Reached when the remembered page is a different activity; it is reopened
                        // and the field is cleared so the same value is not used twice.
                        StartActivity(BackPage);
                        BackPage = null;
                        IsSec = true;
                    }
                    else
                    {
                        IsSec = false;
                    }
                }
                catch (Exception)
                {
                    // Any exception while redirecting falls back to the home screen.
                    StartActivity(typeof(ActHome));
                    IsSec = true;
                }
            }
            // Reset on every restart so only the restart right after a back press is exempt.
            IsBack = false;
        }

        protected override void OnStart()
        {
            base.OnStart();
            FlurryAgent.OnStartSession(this, "YOUR_FLURRY_API_KEY");
            FlurryAgent.OnPageView();
            FlurryAgent.LogEvent("Start Activity: " + this.GetType().ToString());
            // Recorded after the analytics calls, so the next restart of any activity can compare
            // against it.
            BackPage = this.GetType();
        }

        protected override void OnStop()
        {
            base.OnStop();
            FlurryAgent.OnEndSession(this);
        }

        /// <summary>
        /// Simulates a back key press from a background task, because SendKeyDownUpSync blocks
        /// until the event is handled and cannot be called on the main thread.
        /// </summary>
        public void Back()
        {
            Task.Factory.StartNew(() =>
            {
                Instrumentation inst = new Instrumentation();
                inst.SendKeyDownUpSync(Keycode.Back);
            });
        }

        /// <summary>
        /// Same as Back, but waits one second first; the sleep runs on the background task, so the
        /// UI stays responsive.
        /// </summary>
        public void BackAfterDelay()
        {
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(1000);
                Instrumentation inst = new Instrumentation();
                inst.SendKeyDownUpSync(Keycode.Back);
            });
        }

        /// <summary>
        /// Shows a non-cancelable update dialog built from ProductAlertData. Type "0" offers
        /// ignore, which continues to GoPage unless the IsBack parameter is true, and update. Type
        /// "1" offers only update, so the user cannot continue. Any other type shows the dialog
        /// with no buttons. The parameter hides the static field of the same name.
        /// </summary>
        public void HasPopAlertAlert(bool IsBack = false)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this,AlertDialog.ThemeHoloLight);
            AlertDialog alert = builder.Create();
            alert.SetTitle("更新通知");
            alert.SetMessage(ThisLionAppModel.ProductAlertData.UpdateAlertTxt);
            alert.SetCancelable(false);
            switch (ThisLionAppModel.ProductAlertData.UpdateAlertType)
            {
                case "0":
                    alert.SetButton2("忽略", (s, e) => { alert.Dismiss();
                        if(!IsBack) GoPage(); });
                    alert.SetButton("前往更新", (s, e) =>
                    {
                        alert.Dismiss();
                        GoGooglePlay(this,ThisLionAppModel.ProductAlertData.UpdateAlertUrl);
                    });
                    break;
                case "1":
                    alert.SetButton2("前往更新", (s, e) =>
                    {
                        alert.Dismiss();
                        GoGooglePlay(this, ThisLionAppModel.ProductAlertData.UpdateAlertUrl);
                    });
                    break;
                default:

                    break;
            }
            alert.Show();
        }

        public void GoPage()
        {
            // A blank or "0" flag shows the prompt; any other stored value goes straight home.
            var _IsLaunch = FileIOClass.readFile("IndexLoadFile");
            if (string.IsNullOrWhiteSpace(_IsLaunch) || _IsLaunch == "0")
            {
                // AlertMeg builds a view, so it is posted to the UI thread.
                RunOnUiThread(() => { AlertMeg(); });
            }
            else
            {
                StartActivity(typeof(ActHome));
            }
        }

        public void AlertMeg()
        {
            var EmployView = new AlertEmploy(this);
            EmployView.AlertMegEven("", Resources.GetString(Resource.String.main_Employ), Resources.GetString(Resource.String.wordConformEmploy), Resources.GetString(Resource.String.wordReject));
            // Left button stores "1" so later launches skip the prompt, then opens home.
            EmployView.SetAlerBtnLeftCustomClick((sender, e) =>
            {
                FileIOClass.writeFile("IndexLoadFile", "1");
                StartActivity(typeof(ActHome));
            });

            // Right button stores "0" so the prompt shows again next launch, then also opens home.
            EmployView.SetAlerBtnRighCustomClick((sender, e) =>
            {
                FileIOClass.writeFile("IndexLoadFile", "0");
                StartActivity(typeof(ActHome));
            });
        }

        public static void GoGooglePlay(Activity _activity, string strUrl)
        {
            // A null or empty URL is turned into an empty string before parsing.
            strUrl = !string.IsNullOrEmpty(strUrl) ? strUrl : string.Empty;
            Android.Net.Uri uri = Android.Net.Uri.Parse(strUrl);
            var intent = new Intent(Intent.ActionView, uri);
            try
            {
                _activity.StartActivity(intent);
            }
            catch (Exception)
            {
                // If starting the view activity throws, a toast is shown instead.
                Toast.MakeText(_activity, "Couldn't open google play", ToastLength.Long).Show();
            }
        }
    }

    /// <summary>
    /// Launcher entry point; NoHistory keeps it out of the back stack.
    /// </summary>
    [Activity(MainLauncher = true, Theme = "@style/Theme.Splash",NoHistory =true,ScreenOrientation =ScreenOrientation.Portrait)]
    public class ActLaunch : BaseActivity
    {
        /// <summary>
        /// Created only when a connection was found; GoAction and the notice dialog buttons share
        /// it.
        /// </summary>
        NorriMexAppRepository LMobile;
        protected async override void OnCreate(Bundle bundle)
        {
            #region controlArea
            base.OnCreate(bundle);
            // Without a connection, the startup checks are skipped and home opens directly.
            if (IsBackGroudWork)
            {
                ThisVersionNo = GetApps.GetVersionName(this);
                LMobile = new NorriMexAppRepository();                
                ThisLionAppModel = new LionAppModel();
                try
                {
                    ThisLionAppModel.BreakNoticeData = await LMobile.GetAppBreakNotice(EnumProductNumber.MUTUAL);
                    FlightAirLineRepository airLineRepository = new FlightAirLineRepository();
                    // The carrier logo URL is fetched before the notice branch and kept in a
                    // static field for other screens.
                    ThisFlightLogoUrl = await airLineRepository.FUNGetCarrImgUrl(true);
                    if (ThisLionAppModel.BreakNoticeData != null  && ThisLionAppModel.BreakNoticeData.HasBreakNotice)
                    {
                        //更新APP開啟
                        await LMobile.UpdateAppBreakNotice(ThisLionAppModel.BreakNoticeData.ID, 1);
                        // The notice is marked with status 1 before its dialog is shown on the UI
                        // thread.
                        RunOnUiThread(ShowBreakNotice);
                    }
                    else
                    {
                        var cm = (ConnectivityManager)GetSystemService(ConnectivityService);
                        var isnetwork = cm.ActiveNetworkInfo;
                        GoAction();
                    }
                }
                catch
                {
                    // A failure in any awaited call above shows the shared error message, and
                    // startup goes no further.
                    FlightTicketFun.ErrorMsg(this);
                }
            }
            else
            {
                StartActivity(typeof(ActHome));
            }
            #endregion
        }

        /// <summary>
        /// Runs the version check, then shows the update dialog or continues to GoPage. It is also
        /// called from notice dialog buttons, so it can run after a notice is confirmed. If the
        /// check throws, only the system error dialog is shown.
        /// </summary>
        async void GoAction()
        {
            try
            {
                ThisLionAppModel.ProductAlertData = await LMobile.CheckVersionNo(EnumProductNumber.MUTUAL, ThisVersionNo);
            }
            catch
            {
                RunOnUiThread(ShowSystemError);
                return;
            }
            if (ThisLionAppModel.ProductAlertData.HasPopAlert)
            {
                HasPopAlertAlert();
            }
            else
            {
                GoPage();
            }
        }

        /// <summary>
        /// Builds a non-cancelable notice dialog whose buttons depend on the notice type. Notice
        /// only lets the user leave, and ForceToUpdate offers leave or the store. OnlyConfirm and
        /// the ignore button of DefaultUpdate continue to GoAction. Going to the store records
        /// status 2. Unknown types show no buttons.
        /// </summary>
        void ShowBreakNotice()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this, AlertDialog.ThemeHoloLight);
            AlertDialog alert = builder.Create();
            alert.SetTitle("系統公告");
            alert.SetMessage(ThisLionAppModel.BreakNoticeData.Message);
            alert.SetCancelable(false);
            switch (ThisLionAppModel.BreakNoticeData.BreakNoticeType)
            {
                case (int)EnumBreakNoticeType.Notice:
                    alert.SetButton2("確認", (s, e) =>
                    {
                        alert.Dismiss();
                        // Moves the whole task to the background instead of finishing the
                        // activity.
                        MoveTaskToBack(true);
                    });
                    break;
                case (int)EnumBreakNoticeType.OnlyConfirm:
                    alert.SetButton2("確認", (s, e) =>
                    {
                        alert.Dismiss();
                        GoAction();
                    });
                    break;
                case (int)EnumBreakNoticeType.ForceToUpdate:
                    alert.SetButton2("退出", (s, e) =>
                    {
                        alert.Dismiss();
                        MoveTaskToBack(true);
                    });
                    alert.SetButton("前往", (s, e) =>
                    {
                        alert.Dismiss();
                        GoGooglePlay(this, ThisLionAppModel.BreakNoticeData.ConfirmURL);
                        LMobile.UpdateAppBreakNotice(ThisLionAppModel.BreakNoticeData.ID,2);
                    });
                    break;
                case (int)EnumBreakNoticeType.DefaultUpdate:
                    alert.SetButton2("前往", (s, e) =>
                    {
                        alert.Dismiss();
                        GoGooglePlay(this, ThisLionAppModel.BreakNoticeData.ConfirmURL);
                        LMobile.UpdateAppBreakNotice(ThisLionAppModel.BreakNoticeData.ID, 2);
                    });
                    alert.SetButton("忽略", (s, e) =>
                    {
                        alert.Dismiss();
                        GoAction();
                    });
                    break;
                default:
                    break;
            }
            alert.Show();
        }

        /// <summary>
        /// Error dialog whose only button moves the task to the background.
        /// </summary>
        void ShowSystemError()
        {
            var EmployView = new AlertEmploy(this);
            EmployView.AlertMegEven(Resources.GetString(Resource.String.systemErrTitle), Resources.GetString(Resource.String.systemErr), Resources.GetString(Resource.String.wordConformExit), "");

            EmployView.SetAlerBtnLeftCustomClick((sender, e) =>
            {
                MoveTaskToBack(true);
            });
        }
    }
}
