/*
 * Handles a forgot-password request. The user enters an account and an email address, which are
 * validated, encrypted and sent to the member repository, and the outcome is shown in a dialog.
 * OnCreate reads three intent extras into fields that later set the navigation label, where the
 * Back key leads and what the success dialog's OK button does. The send handler keeps its loading
 * view in a field so that OnDestroy can dismiss it.
 */
using System;
using Org.Json;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;
using System.Text;
using Java.Security;
using Javax.Crypto;
using Javax.Crypto.Spec;
using BelneTec.Components.DroidUtil;


namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
	public class ActMemberForget : BaseActivity
	{
		Intent intent;
		/// <summary>
		/// Each of these is copied from the launching intent in OnCreate and compared as plain
		/// strings in OnCreate, MyBackWay and MyRemindBtnOkOnEven. A missing extra stays null and
		/// matches no named origin.
		/// </summary>
		string from_act_name;
		string click_fun_name;
		/// <summary>
		/// False when the extra is absent.
		/// </summary>
		bool use_random_password;

		TextBoxMonthView edit_member_login_acc;
		TextBoxMonthView edit_member_forget_email;
		/// <summary>
		/// Stays null until a send passes validation, which is why OnDestroy checks it.
		/// </summary>
		LoadingMonthView loadingMV;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			this.SetContentView(Resource.Layout.ViewForgetPassword);

			from_act_name = this.Intent.GetStringExtra("from_act_name");
			click_fun_name = this.Intent.GetStringExtra("click_fun_name");
			use_random_password = this.Intent.GetBooleanExtra("use_random_password", false);

			var view_Nav = FindViewById<NavigationView>(Resource.Id.ForgetPassword_NavigationView);
			view_Nav._activity = this;
			view_Nav._lbl_title_text = this.Resources.GetString(Resource.String.member_services_forget);

			// Both ActMemberServices entry points, login and ticket search, label the left button
			// with the login string. Any other origin, including a missing extra, gets the
			// member-services string.
			if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login")
			{
				view_Nav._btn_left_text = this.Resources.GetString(Resource.String.member_services_login);
			}else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search")
			{
				view_Nav._btn_left_text = this.Resources.GetString(Resource.String.member_services_login);
			}else {
				view_Nav._btn_left_text = this.Resources.GetString(Resource.String.member_services);
			}
			view_Nav.SetNavData();

			view_Nav.SetBtnLeftCustomClick((object sender, EventArgs e) =>
			{
				Back();
			});

			edit_member_login_acc = FindViewById<TextBoxMonthView>(Resource.Id.ForgetPassword_TextBox1);
			edit_member_login_acc._activity = this;
			edit_member_login_acc._lbl_title_text = this.Resources.GetString(Resource.String.member_password);
			edit_member_login_acc._txt_data_hint = this.Resources.GetString(Resource.String.member_password_txt);
			edit_member_login_acc.SetTextBoxTypePassword();

			edit_member_forget_email = FindViewById<TextBoxMonthView>(Resource.Id.ForgetPassword_TextBox2);
			edit_member_forget_email._activity = this;
			edit_member_forget_email._lbl_title_text = this.Resources.GetString(Resource.String.member_forget_email);
			edit_member_forget_email._txt_data_hint = this.Resources.GetString(Resource.String.member_email_txt);
			edit_member_forget_email.SetTextBoxTypeEmail();

			Button btn_reset_pw_send = FindViewById<Button>(Resource.Id.btn_Member_Reset_Pw_Send);
			btn_reset_pw_send.Click += Btn_Member_Reset_Pw_Send_Click;
		}

		async void Btn_Member_Reset_Pw_Send_Click(object sender, EventArgs e)
		{
			EventHandler<Android.Content.DialogClickEventArgs> evenInput = null;
			string providId;
			string email;
			// Checks stop at the first failure, in this order: empty account, empty email, then an
			// email that fails the pattern. Whitespace-only input counts as empty.
			if (string.IsNullOrWhiteSpace(edit_member_login_acc.GetValue))
			{
				AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.DialogMessageTitle), this.Resources.GetString(Resource.String.user_account_empty_remind), this.Resources.GetString(Resource.String.dialogButtonOk));
				return;
			}
			if (string.IsNullOrWhiteSpace(edit_member_forget_email.GetValue))
			{
				AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.DialogMessageTitle), this.Resources.GetString(Resource.String.user_address_empty_remind), this.Resources.GetString(Resource.String.dialogButtonOk));
				return;
			}
			providId = edit_member_login_acc.GetValue;
			email = edit_member_forget_email.GetValue;
			// The pattern has no start anchor, so it only needs an '@' followed by at least one
			// character: "a@b" and "@b" pass, while "ab@" and "ab" fail.
			bool vaildEmail = Regex.IsMatch(email, @"(@)(.+)$");
			if (!vaildEmail)
			{
				AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.DialogMessageTitle), this.Resources.GetString(Resource.String.user_address_not_match_remind), this.Resources.GetString(Resource.String.dialogButtonOk));
				return;
			}

			loadingMV = new LoadingMonthView(BaseContext);
			loadingMV._activity = this;
			loadingMV.SetLoading();
			loadingMV.SetStart();

			try {
			    var mr = new LionMemberRepository();

				// Both values go through the same key selector before the request. A false result
				// shows the failure dialog instead of the success one.
				bool Result = await mr.GetNewCustPassword(EncryptHelper.Encrypt(providId, EnumEncryptKeyselector.KeyOne), EncryptHelper.Encrypt(email, EnumEncryptKeyselector.KeyOne));

			    loadingMV.SetStop();

			    InputMethodManager im = (InputMethodManager) this.GetSystemService(Context.InputMethodService);
			    im.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

			    if (Result) {
			        AlertEmploy alert = new AlertEmploy(this);
			        alert.AlertMegEven(this.Resources.GetString(Resource.String.massage_reset_password), this.Resources.GetString(Resource.String.massage_reset_password_sendmail), this.Resources.GetString(Resource.String.dialogButtonOk), "");
			        // evenInput is null at the start of every click, so this always attaches
			        // MyRemindBtnOkOnEven to the dialog's left button.
			        alert.SetAlerBtnLeftCustomClick(evenInput ?? (evenInput = MyRemindBtnOkOnEven));
			    } else {
			        AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.DialogMessageTitle), this.Resources.GetString(Resource.String.massage_reset_password_no), this.Resources.GetString(Resource.String.dialogButtonChecked));
			    }
			} catch (Exception) {
			    // A failure anywhere in the try, including encryption, stops the loading view and
			    // shows the shared error message. The exception itself is not kept.
			    loadingMV.SetStop();
			    FlightTicketFun.ErrorMsg(this);
			}
		}

		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back)
			{
				// MyBackWay may start a login screen, and the base handler still processes Back
				// afterwards.
				MyBackWay();
			}
			return base.OnKeyDown(keyCode, e);
		}

		/// <summary>
		/// Hides the keyboard, then picks where Back leads. Either ActMemberServices origin opens
		/// ActMemberLogin with the same two origin extras and use_random_password set to false. A
		/// random-password run or an ActMemberLogin origin opens ActMemberLogin with no extras.
		/// Anything else starts nothing.
		/// </summary>
		void MyBackWay()
		{
			InputMethodManager im = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
			im.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

			if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login")
			{
				intent = new Intent();
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("click_fun_name", click_fun_name);
				intent.PutExtra("use_random_password", false);
				intent.SetClass(this, typeof(ActMemberLogin));
				this.StartActivity(intent);
			}
			else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search")
			{
				intent = new Intent();
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("click_fun_name", click_fun_name);
				intent.PutExtra("use_random_password", false);
				intent.SetClass(this, typeof(ActMemberLogin));
				this.StartActivity(intent);
			}
			else if (use_random_password || from_act_name == "ActMemberLogin")
			{
				StartActivity(typeof(ActMemberLogin));
			}
		}

		/// <summary>
		/// Dismisses the loading dialog when a send has created one, so it is not left showing
		/// after the activity goes.
		/// </summary>
		protected override void OnDestroy()
		{
			if (loadingMV != null)
			{
				loadingMV.DismissDialog();
			}

			base.OnDestroy();
		}

		void ReturnToPrevious()
		{

			base.OnBackPressed();
		}

		/// <summary>
		/// Runs when the success dialog's OK is pressed. Both forget cases, login without a random
		/// password, and ticket search without one go back through the base Back handling. Login
		/// with a random password, and an ActMemberLogin origin with click ActMemberForget without
		/// one, open ActMemberLogin with ClearTop, which closes any activities above an existing
		/// login screen in the task. Other combinations do nothing.
		/// </summary>
		void MyRemindBtnOkOnEven(Object ss, DialogClickEventArgs ee)
		{
			if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_forget" && !use_random_password)
			{
				ReturnToPrevious();
			}

			else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_forget" && use_random_password)
			{
				ReturnToPrevious();
			}
			else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login" && !use_random_password)
			{
				ReturnToPrevious();
			}
			else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login" && use_random_password)
			{
				intent = new Intent(this, typeof(ActMemberLogin));
				intent.AddFlags(ActivityFlags.ClearTop);
				this.StartActivity(intent);
			}
			else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search" && !use_random_password)
			{
				ReturnToPrevious();
			}
			else if (from_act_name == "ActMemberLogin" && click_fun_name == "ActMemberForget" && !use_random_password)
			{
				intent = new Intent(this, typeof(ActMemberLogin));
				intent.AddFlags(ActivityFlags.ClearTop);
				this.StartActivity(intent);
			}

		}
	}
}
