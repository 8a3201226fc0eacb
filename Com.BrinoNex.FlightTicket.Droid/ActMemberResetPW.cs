/*
 * Change-password screen that checks the old password, the new password and its repeat, then sends
 * the account with both passwords AES-encrypted through the member repository. Three intent extras
 * control the screen: the title, whether the left button text is cleared, whether the Back key is
 * blocked, and where it goes after cancel or after a successful change. When the screen is opened
 * from ActMemberServices with a random password and the ticket-search click name, both cancel and
 * success open ActMemberOrderList. In every other case they go back.
 */
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BelneTec.Components.DroidUtil;
using System;
namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait, Label = "@string/app_name")]
    public class ActMemberResetPW : BaseActivity
    {
        Intent intent;
        string from_act_name;
        string click_fun_name;
        /// <summary>
        /// This is false when the extra is absent.
        /// </summary>
        bool use_random_password;

        TextBoxMonthView edit_member_chgpwd_old;
        TextBoxMonthView edit_member_chgpwd_new;
        TextBoxMonthView edit_member_chgpwd_again;

        LoadingMonthView loadingMV;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActMemberResetPW);
            from_act_name = Intent.GetStringExtra("from_act_name");
            click_fun_name = Intent.GetStringExtra("click_fun_name");
            use_random_password = Intent.GetBooleanExtra("use_random_password", false);


            NavigationView navigation_bar = FindViewById<NavigationView>(Resource.Id.layout_navColor);

            navigation_bar._activity = this;
            // Example: from_act_name "ActMemberServices" with use_random_password false gets
            // Str_Pwd_Title. Any other source, a missing extra (null), or a random password gets
            // Str_Pwd_First.
            if (from_act_name != "ActMemberServices" || use_random_password)
            {
                navigation_bar._lbl_title_text = this.Resources.GetString(Resource.String.Str_Pwd_First);
            }
            else
            {
                navigation_bar._lbl_title_text = this.Resources.GetString(Resource.String.Str_Pwd_Title);
            }
            navigation_bar._btn_left_text = this.Resources.GetString(Resource.String.Str_Pwd_CanTitle);

            navigation_bar.SetNavData();

            // Under the same condition the left text is cleared after SetNavData has already
            // applied it, so ChangLeftText has to push the change.
            if (from_act_name != "ActMemberServices" || use_random_password)
            {
                navigation_bar._btn_left_text = "";
                navigation_bar.ChangLeftText();
            }

            navigation_bar.SetBtnLeftCustomClick
            (
                delegate
                {
                    var inputManager = (InputMethodManager)this.GetSystemService(InputMethodService);
                    inputManager.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

                    Back();
                }
            );

            // Each of the three boxes gets a title, a hint and password-type input.
            edit_member_chgpwd_old = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_chgpwd_old);
            edit_member_chgpwd_old._activity = this;
            edit_member_chgpwd_old._lbl_title_text = this.Resources.GetString(Resource.String.Str_Pwd_Old_Pwd);
            edit_member_chgpwd_old._txt_data_hint = this.Resources.GetString(Resource.String.str_input_hint);
            edit_member_chgpwd_old.SetTextBoxTypePassword();

            edit_member_chgpwd_new = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_chgpwd_new);
            edit_member_chgpwd_new._activity = this;
            edit_member_chgpwd_new._lbl_title_text = this.Resources.GetString(Resource.String.Str_Pwd_New_Pwd);
            edit_member_chgpwd_new._txt_data_hint = this.Resources.GetString(Resource.String.str_input_hint);
            edit_member_chgpwd_new.SetTextBoxTypePassword();

            edit_member_chgpwd_again = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_chgpwd_again);
            edit_member_chgpwd_again._activity = this;
            edit_member_chgpwd_again._lbl_title_text = this.Resources.GetString(Resource.String.Str_Pwd_Again);
            edit_member_chgpwd_again._txt_data_hint = this.Resources.GetString(Resource.String.str_input_hint);
            edit_member_chgpwd_again.SetTextBoxTypePassword();

            Window.ClearFlags(WindowManagerFlags.ForceNotFullscreen);

            Button btn_chgpwd_send = FindViewById<Button>(Resource.Id.btn_chgpwd_send);
            btn_chgpwd_send.Click += Btn_Chgpwd_Send_Click;

            Button btn_chgpwd_canel = FindViewById<Button>(Resource.Id.btn_chgpwd_canel);
            btn_chgpwd_canel.Click += Btn_Chgpwd_Canel_Click;
        }

        private async void Btn_Chgpwd_Send_Click(object sender, System.EventArgs e)
        {
            // The account comes from the shared static member model, not from this activity's
            // intent.
            var account = BaseActivity.ThisMemberModel.MemberData.MemberData.Account;

            var oldpwd = edit_member_chgpwd_old.GetValue;
            var pwd = edit_member_chgpwd_new.GetValue;
            var pwdAgain = edit_member_chgpwd_again.GetValue;

            // The checks run in order, and the first failure shows its hint and stops. Text made
            // only of whitespace counts as empty.
            if (string.IsNullOrWhiteSpace(oldpwd))
            {
                AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.Str_Pwd_Note), this.Resources.GetString(Resource.String.Str_Pwd_Old_Pwd_Hint), this.Resources.GetString(Resource.String.str_alert_btn_left));

                return;
            }

            if (string.IsNullOrWhiteSpace(pwd))
            {
                AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.Str_Pwd_Note), this.Resources.GetString(Resource.String.Str_Pwd_New_Hint), this.Resources.GetString(Resource.String.str_alert_btn_left));
                return;
            }

            if (string.IsNullOrWhiteSpace(pwdAgain))
            {
                AlertEmploy.AlertMeg(this,this.Resources.GetString(Resource.String.Str_Pwd_Note), this.Resources.GetString(Resource.String.Str_Pwd_Again_Hint), this.Resources.GetString(Resource.String.str_alert_btn_left));
                return;
            }

            // This is an ordinal, case-sensitive comparison, and pwdAgain cannot be null here. The
            // new password is never compared with the old one.
            if (!pwdAgain.Equals(pwd))
            {
                AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.Str_Pwd_Note), this.Resources.GetString(Resource.String.Str_Pwd_Different), this.Resources.GetString(Resource.String.str_alert_btn_left));
                return;
            }

            //submit
            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStart();
            // The loading view is shown only after every check has passed, so a validation alert
            // never leaves it running.
            try
            {
                var lionmemberrepository = new LionMemberRepository();

                // The old and new passwords are both encrypted with the same key selector, while
                // the account is sent unencrypted. A true result means the change succeeded.
                var not_error = await lionmemberrepository.UpdatePassword(account, EncryptHelper.Encrypt(oldpwd, EnumEncryptKeyselector.AesReCaptch), EncryptHelper.Encrypt(pwd, EnumEncryptKeyselector.AesReCaptch));

                // Loading stops before the branch, so both the failure alert and the success alert
                // appear without it.
                loadingMV.SetStop();

                if (!not_error)
                {
                    AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.Str_Pwd_Note), this.Resources.GetString(Resource.String.Str_Pwd_Change_Failure), this.Resources.GetString(Resource.String.str_alert_btn_left));
                    return;
                }
                else
                {                   

                    // An AlertEmploy instance is used here so its left button can be given
                    // OnChangeSuccessClick, which decides where to navigate.
                    AlertEmploy AlertEmp = new AlertEmploy(this);
                    AlertEmp.AlertMegEven(this.Resources.GetString(Resource.String.Str_Pwd_Send_Mail), this.Resources.GetString(Resource.String.Str_Pwd_Check), this.Resources.GetString(Resource.String.str_alert_btn_left), "");
                    AlertEmp.SetAlerBtnLeftCustomClick(OnChangeSuccessClick);
                }
            }
            catch (System.Exception)
            {
                // Any exception from the request stops the loading view and shows the generic
                // error, and the screen stays open.
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
            }
        }

        private void Btn_Chgpwd_Canel_Click(object sender, System.EventArgs e)
        {
            // Only this exact combination of source, random password and click name leads to the
            // order list. Anything else falls back to the default back action.
            if (from_act_name == "ActMemberServices" && use_random_password && click_fun_name == "layout_member_services_ticket_search") //特別行程
            {
                intent = new Intent(this, typeof(ActMemberOrderList)); //回到會員機票查詢
                this.StartActivity(intent);
            }
            else
            {
                this.OnBackPressed();
            }
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                // With a random password the Back key is consumed by returning true, so the user
                // cannot leave with Back. Otherwise the default handling applies.
                if (use_random_password)
                {
                    return true;
                }
            }

            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnDestroy()
        {
            // The field is null unless a submit reached the loading step.
            if (loadingMV != null) { loadingMV.DismissDialog(); }
            base.OnDestroy();
        }

        private void GoBack()
        {
            this.OnBackPressed();
        }

        private void OnChangeSuccessClick(object ss, DialogClickEventArgs ee)
        {
            // This is the same condition as cancel. Outside it, the keyboard is hidden before
            // going back.
            if (from_act_name == "ActMemberServices" && use_random_password && click_fun_name == "layout_member_services_ticket_search") //特別行程
            {
                intent = new Intent(this, typeof(ActMemberOrderList)); //回到會員機票查詢
                this.StartActivity(intent);
            }
            else
            {
                var inputManager = (InputMethodManager)this.GetSystemService(InputMethodService);
                inputManager.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

                GoBack();
            }
        }
    }
}
