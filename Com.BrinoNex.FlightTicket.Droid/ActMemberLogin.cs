/*
 * Runs the member sign-in screen. It collects an account and password, sends them to the member
 * repository in encrypted and hashed form, and routes the user onward by the numeric status that
 * comes back. The caller's screen name and clicked entry name arrive as intent extras in OnCreate.
 * They steer every later handler: where a successful login leads, and which extras go to the
 * registration, reset-password and forgot-password screens. The click handlers share the loading
 * view, the reused intent field and the base activity's member model, which is kept after a login
 * or reset and set back to null on failures.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.DroidUtil;
using Android.Views.InputMethods;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.Droid
{
	using txm = Com.BrinoNex.FlightTicket.ViewModels;

	/// <summary>
	/// NoHistory makes Android drop this activity from the back stack once another activity is
	/// started, so the screens opened after a login never return here.
	/// </summary>
	[Activity (Label = "@string/app_name", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

	public class ActMemberLogin : BaseActivity
	{
		private Android.Content.Intent intent;
		/// <summary>
		/// Holds the status code of the last login reply. It is read only after a successful
		/// repository call, because a failed call returns before the status checks.
		/// </summary>
		private int MemberDataStatus = 0;
		private string from_act_name = null;
		private string click_fun_name = null;
		private bool use_random_password = false;

		private TextBoxMonthView edit_member_login_acc;
		private TextBoxMonthView edit_member_login_pwd;
		private LoadingMonthView loadingMV;
		private MemberModel memberModel;
		private LionMemberRepository lionmemberrepository;
		
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			
			SetContentView (Resource.Layout.ActMemberLogin);

			// Both names are null when the caller sent no extras. They then match none of the
			// string checks in the handlers, which fall to their default branches.
			from_act_name = Intent.GetStringExtra ("from_act_name");
			click_fun_name = Intent.GetStringExtra ("click_fun_name");
			use_random_password = Intent.GetBooleanExtra ("use_random_password",false);

			var navigationView = FindViewById<NavigationView>(Resource.Id.NavigationLayout);
			navigationView._activity = this;
			navigationView._lbl_title_text = Resources.GetString(Resource.String.MemberLogin_title);
			navigationView._btn_left_text = Resources.GetString(Resource.String.back);
			navigationView.SetNavData();
			// The custom back handler hides the soft keyboard from this window's token before
			// calling Back().
			navigationView.SetBtnLeftCustomClick((a,b) => {
				var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
				imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
				Back(); });

			edit_member_login_acc = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_login_acc);
			edit_member_login_acc._activity = this;
			edit_member_login_acc._lbl_title_text = Resources.GetString(Resource.String.MemberLogin_TextBox1_Title);
			edit_member_login_acc._txt_data_hint = Resources.GetString(Resource.String.MemberLogin_TextBox1_Hint);
			edit_member_login_acc.SetTextBoxTypePassword();
			
			edit_member_login_pwd = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_login_pwd);
			edit_member_login_pwd._activity = this;
			edit_member_login_pwd._lbl_title_text = Resources.GetString(Resource.String.MemberLogin_TextBox2_Title);
			edit_member_login_pwd._txt_data_hint = Resources.GetString(Resource.String.MemberLogin_TextBox2_Hint);
			// Caps the password field at ten characters.
			edit_member_login_pwd._txt_data_Maxlength = 10;
			edit_member_login_pwd.SetTextBoxTypePassword();
			Window.ClearFlags(WindowManagerFlags.Fullscreen);

			Button Btn_Member_Login_login = FindViewById<Button>(Resource.Id.Btn_Member_Login_login);
			Btn_Member_Login_login.Click += Btn_Member_Login_login_Click;
			
			TextView Txt_Member_Login_Forget = FindViewById<TextView>(Resource.Id.Txt_Member_Login_Forget);
			Txt_Member_Login_Forget.Click += Txt_Member_Login_Forget_Click;
			
			TextView Txt_Member_Login_Add = FindViewById<TextView>(Resource.Id.Txt_Member_Login_Add);
			Txt_Member_Login_Add.Click += Txt_Member_Login_Add_Click;
			
			// Built once here and then toggled by SetStart and SetStop around each network call in
			// the click handlers.
			loadingMV = new LoadingMonthView(BaseContext);
			loadingMV._activity = this;
			loadingMV.SetLoading();
			loadingMV.SetStop();
		}

		/// <summary>
		/// Validates both fields, signs in, then branches on the returned status. Statuses 1 and 6
		/// keep the member model and load orders; the other listed statuses clear it and show an
		/// alert.
		/// </summary>
		async private void Btn_Member_Login_login_Click (object sender, EventArgs e) {
			string account = edit_member_login_acc.GetValue;
			string password = edit_member_login_pwd.GetValue;

			// Whitespace-only input counts as empty, so an account of spaces shows the account
			// alert and no request is made.
			if (string.IsNullOrWhiteSpace(account)) {
				AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.alert_error), Resources.GetString(Resource.String.MemberLogin_msg_Check_Account), Resources.GetString(Resource.String.certain));
				return;
			}
			if (string.IsNullOrWhiteSpace(password)) {
				AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.alert_error), Resources.GetString(Resource.String.MemberLogin_msg_Check_PW), Resources.GetString(Resource.String.certain));
				return;
			}

			loadingMV.SetStart();
			try {
				ThisMemberModel = new MemberModel();
				lionmemberrepository = new LionMemberRepository();
				// The account is encrypted with the member key, while the password is sent only as
				// a SHA digest of the account and password joined. For account "a1" and password
				// "p2" the digest is taken of "a1p2", so the same password hashes differently for
				// each account.
				ThisMemberModel.MemberData = await lionmemberrepository.GetLogin(EncryptHelper.Encrypt(account, EnumEncryptKeyselector.Member), EncryptHelper.Encrypt_SHA(account + password), true);
				// A second copy of the account, encrypted with the phone-number key, is kept on
				// the model for later messages.
				ThisMemberModel.Account_for_message = EncryptHelper.Encrypt(account, EnumEncryptKeyselector.PhoneNumber);
				MemberDataStatus = ThisMemberModel.MemberData.Status;
			} catch (Exception ex) {
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
				ThisMemberModel = null;
				return;
			}
			if (MemberDataStatus == 1) { //1.正常會員 (一般登入)
				// Orders are loaded with the plain account, not the encrypted one. A failure here
				// ends in the generic error, as a failed sign-in does.
				try {
					ThisMemberModel.OrderSaleData = await (new FlightOrderRepository()).FUNGetAppOrderSales(account);
				} catch (Exception) {
					loadingMV.SetStop();
					FlightTicketFun.ErrorMsg(this);
					ThisMemberModel = null;
					return;
				}

				loadingMV.SetStop();
				// Only a login opened from the ticket-search entry of the member services screen
				// goes on to the order list. Every other caller is returned to through a back
				// press.
				if(from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search"){
					intent = new Intent(this, typeof(ActMemberOrderList));
					StartActivity(intent);
				}
				else {
					base.OnBackPressed();
				}
			} else if (MemberDataStatus == 6) {//	6.忘密會員登入轉註冊會員
				try {
					ThisMemberModel.OrderSaleData = await (new FlightOrderRepository()).FUNGetAppOrderSales(account);
				} catch (Exception) {
					loadingMV.SetStop();
					FlightTicketFun.ErrorMsg(this);
					ThisMemberModel = null;
					return;
				}

				// Both branches open the reset-password screen with use_random_password set. They
				// differ only in whether the caller's names are forwarded or this activity's own
				// class name is sent with an empty click name.
				if(from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search") {
					intent = new Intent(this, typeof(ActMemberResetPW));
					intent.PutExtra("from_act_name", from_act_name);
					intent.PutExtra("click_fun_name", click_fun_name);
					intent.PutExtra("use_random_password",true);
					loadingMV.SetStop();
					StartActivity(intent);
				}
				else {
					intent = new Intent(this, typeof(ActMemberResetPW));
					intent.PutExtra("from_act_name", GetType().Name);
					intent.PutExtra("click_fun_name", "");
					intent.PutExtra("use_random_password",true);
					loadingMV.SetStop();
					StartActivity(intent);
				}
			} else if (MemberDataStatus == 0 || MemberDataStatus == 2 || MemberDataStatus == 3) {//	0:無會員資料(帳號錯)	2:已停用	3:已刪除
				// Missing, disabled and deleted accounts share one message, and both fields are
				// wiped.
				AlertEmploy.AlertMeg (this, Resources.GetString(Resource.String.alert_error), Resources.GetString(Resource.String.MemberLogin_Status_023), Resources.GetString(Resource.String.certain));
				edit_member_login_acc.GetValue = "";
				edit_member_login_pwd.GetValue = "";
				ThisMemberModel = null;
				loadingMV.SetStop();
			} else if (MemberDataStatus == 4) {//	4.密碼錯 (要5次限制)
				// Unlike the account errors above, both fields keep their text here.
				AlertEmploy.AlertMeg (this, Resources.GetString(Resource.String.alert_error), Resources.GetString(Resource.String.MemberLogin_Status_4), Resources.GetString(Resource.String.certain));
				ThisMemberModel = null;
				loadingMV.SetStop();
			} else if (MemberDataStatus == 5) { //	5.密碼錯5次 (通知選忘密碼)
				AlertEmploy alertEmploy = new AlertEmploy(this);
				alertEmploy.AlertMegEven(Resources.GetString(Resource.String.alert_error), Resources.GetString(Resource.String.MemberLogin_Status_5), Resources.GetString(Resource.String.confirm), Resources.GetString(Resource.String.cancel));
				// The left button's handler does nothing beyond the dialog's own behaviour. The
				// right button opens the forgot-password screen with the same extras the member
				// services forget entry would send.
				alertEmploy.SetAlerBtnLeftCustomClick((r, s) => {});
				alertEmploy.SetAlerBtnRighCustomClick(
					(r, s) => { 
							intent = new Intent(this, typeof(ActMemberForget));
							intent.PutExtra("from_act_name", "ActMemberServices");
							intent.PutExtra("click_fun_name", "layout_member_services_forget");
							intent.PutExtra("use_random_password",true);
							StartActivity(intent);					
					});
				// These lines follow the handler setup in code order; the model is cleared and the
				// fields emptied whichever button is later pressed.
				ThisMemberModel = null;
				edit_member_login_acc.GetValue = "";
				edit_member_login_pwd.GetValue = "";
				loadingMV.SetStop();
			}
		}
		
		/// <summary>
		/// Fetches the geographic info list that registration needs, then opens the registration
		/// screen with the model serialized to JSON in the "MemberModel" extra.
		/// </summary>
		async private void Txt_Member_Login_Add_Click (object sender, EventArgs e) {
			loadingMV.SetStart();
			memberModel = new MemberModel ();
			lionmemberrepository = new LionMemberRepository();

			intent = new Intent();
			// Default source name. PutExtra with the same key overwrites it in the branches below
			// when a known caller launched this screen.
			intent.PutExtra("from_act_name", "ActMemberLogin");        

			if(from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search") {
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("click_fun_name", click_fun_name);
				intent.PutExtra("use_random_password",false);
			}
			else if(from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login") {
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("click_fun_name", click_fun_name);
				intent.PutExtra("use_random_password",false);
			}
			else if(from_act_name == "ActPromotion"){
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("use_random_password",false);
			}

			try {
				memberModel.GeoInfoList = await lionmemberrepository.FunGetGetInfo();
				intent.PutExtra("MemberModel", JsonConvert.SerializeObject(memberModel));
				intent.SetClass(this, typeof(ActMemberRegistration));
				loadingMV.SetStop();
				StartActivity(intent);
			} catch {
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
			}
		}
		
		/// <summary>
		/// Opens the forgot-password screen without any network call, so no loading view is shown.
		/// Both member services entries forward the caller's names; any other caller names this
		/// activity as the source, with "ActMemberForget" as the click name.
		/// </summary>
		private void Txt_Member_Login_Forget_Click (object sender, EventArgs e) {
			intent = new Intent();
			if(from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login") {
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("click_fun_name", click_fun_name);
				intent.PutExtra("use_random_password",false);
			}
			else if(from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search") {
				intent.PutExtra("from_act_name", from_act_name);
				intent.PutExtra("click_fun_name", click_fun_name);
				intent.PutExtra("use_random_password",false);
			}
			else{
				intent.PutExtra("from_act_name", "ActMemberLogin");        
				intent.PutExtra("click_fun_name", "ActMemberForget");        
				intent.PutExtra("use_random_password",false);
			}
			intent.SetClass(this, typeof(ActMemberForget));
			StartActivity(intent);
		}
		
		protected override void OnDestroy () {
			// Dismisses the loading view's dialog before base teardown, whether or not a request
			// is still awaiting.
			if (loadingMV != null) loadingMV.DismissDialog ();
			
			base.OnDestroy ();
		}
	}
}
