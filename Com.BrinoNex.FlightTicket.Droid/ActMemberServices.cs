/*
 * Runs the member-services screen. When no member is logged in, it shows the login, registration
 * and forgot-password entries. When a logged-in member with an accepted status is stored in the
 * static BaseActivity.ThisMemberModel, it shows the member's name, reset-password and logout
 * instead. An optional promotion list, passed as JSON in the "Promote" extra, is drawn as inflated
 * rows; tapping a row rechecks that promotion against the server before opening its detail screen.
 * Child screens are started for a result, and MemberServiceMenu rebuilds the menu on return, on
 * resume and after logout; the shared loadingMV overlay is started around async work and stopped
 * on every exit path.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Content.PM;
using Com.BrinoNex.FlightTicket.ViewModels;
using BelneTec.Components.DroidUtil;

using Com.BrinoNex.FlightTicket.Model;
using Android.Net;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity (Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]			
    public class ActMemberServices : BaseActivity
	{
        /// <summary>
        /// Extra keys shared by the login, forget and reset launches below; each launch sends this
        /// class's name, the entry that was tapped, and false for the random-password flag.
        /// </summary>
        const string from_act_name = "from_act_name";
        const string click_fun_name = "click_fun_name";
        const string use_random_password = "use_random_password";

        /// <summary>
        /// Holds the launching Intent after OnCreate; each click handler then overwrites it with
        /// its outgoing Intent.
        /// </summary>
        Intent intent;

        bool isBack;

        /// <summary>
        /// Localized suffixes that MemberServiceMenu appends to the member's name for Sex "M" or
        /// "F".
        /// </summary>
        string male;
        string female;

        LinearLayout layout_member_services_login;
        LinearLayout layout_member_services_add;
        LinearLayout layout_member_services_forget;
        LinearLayout layout_member_services_memeber;
        TextView txt_member_services_memeber_name;
        Button btn_member_services_logout;
        LinearLayout layout_member_services_reset_pw;
        LinearLayout layout_member_services_ticket_search;
        /// <summary>
        /// Views 1 to 3 are visible in the logged-out menu and views 4 to 5 in the logged-in menu,
        /// as set by MemberServiceMenu.
        /// </summary>
        View view_member_services_1;
        View view_member_services_2;
        View view_member_services_3;
        View view_member_services_4;
        View view_member_services_5;

        /// <summary>
        /// Both are created fresh on each registration click.
        /// </summary>
        MemberModel memberModel;
        LionMemberRepository lionmemberrepository;
        /// <summary>
        /// One loading overlay for the whole screen; handlers call SetStart before async work and
        /// SetStop on each branch, and OnDestroy dismisses it.
        /// </summary>
        LoadingMonthView loadingMV = null ;

        LinearLayout layout_member_services_item;
        /// <summary>
        /// Stays null when the "Promote" extra is absent; row tags index into this list.
        /// </summary>
        List<PromoteModel> promote;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

            SetContentView(Resource.Layout.member_services);

            var nav = FindViewById<NavigationView>(Resource.Id.nav_member_services);
            nav._activity = this;
            nav._lbl_title_text = Resources.GetString(Resource.String.home_page_20001);
            nav._btn_left_text = Resources.GetString(Resource.String.btn_left_text_01);
            nav.SetNavData();

            // Hides the soft keyboard before going back so it does not stay open over the previous
            // screen.
            nav.SetBtnLeftCustomClick((sender,e) => {
                var imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
                Back();
            });



            layout_member_services_login = FindViewById<LinearLayout>(Resource.Id.layout_member_services_login);
            layout_member_services_add = FindViewById<LinearLayout>(Resource.Id.layout_member_services_add);
            layout_member_services_forget = FindViewById<LinearLayout>(Resource.Id.layout_member_services_forget);
            male = Resources.GetString(Resource.String.person_male);
            female = Resources.GetString(Resource.String.person_female);
            txt_member_services_memeber_name = FindViewById<TextView>(Resource.Id.txt_member_services_memeber_name);
            layout_member_services_memeber = FindViewById<LinearLayout>(Resource.Id.layout_member_services_memeber);
            btn_member_services_logout = FindViewById<Button>(Resource.Id.btn_member_services_logout);

            layout_member_services_reset_pw = FindViewById<LinearLayout>(Resource.Id.layout_member_services_reset_pw);
            layout_member_services_ticket_search  = FindViewById<LinearLayout>(Resource.Id.layout_member_services_ticket_search);

            view_member_services_1 = FindViewById<View>(Resource.Id.view_member_services_1);
            view_member_services_2 = FindViewById<View>(Resource.Id.view_member_services_2);
            view_member_services_3 = FindViewById<View>(Resource.Id.view_member_services_3);
            view_member_services_4 = FindViewById<View>(Resource.Id.view_member_services_4);
            view_member_services_5 = FindViewById<View>(Resource.Id.view_member_services_5);

            // SetLoading followed by SetStop prepares the overlay in its hidden state, so the
            // handlers only need SetStart and SetStop later.
            loadingMV = new LoadingMonthView(BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();

            intent = Intent;

            // A JSON array of PromoteModel; without this extra, promote stays null and the
            // promotion section is hidden below.
            string promoteTemp = intent.GetStringExtra("Promote");
            if (promoteTemp != null)
            {
                promote = JsonConvert.DeserializeObject<List<PromoteModel>>(promoteTemp);
            }

            layout_member_services_login.Click += Layout_Member_Services_Login_Click;

            layout_member_services_add.Click += Layout_Member_Services_Add_Click;

            layout_member_services_forget.Click += Layout_Member_Services_Forget_Click;

            btn_member_services_logout.Click += Btn_Member_Services_Logout_Click;

            layout_member_services_reset_pw.Click += Layout_Member_Services_Reset_Pw_Click;

            layout_member_services_ticket_search.Click += Layout_Member_Services_Ticket_Search_Click;

            // Runs before the promotion code because the early returns below would otherwise skip
            // building the menu.
            MemberServiceMenu();


            //Promote start
            layout_member_services_item = FindViewById<LinearLayout>(Resource.Id.layout_member_services_item);

            // A null list and an empty list both hide the promotion section and leave OnCreate
            // before any row is inflated.
            if (promote == null)
            {

                var layout_member_services_promote = FindViewById<LinearLayout>(Resource.Id.layout_member_services_promote);
                layout_member_services_promote.Visibility = ViewStates.Gone;
                return;
            }

            if (promote.Count == 0)
            {
                var layout_member_services_promote = FindViewById<LinearLayout>(Resource.Id.layout_member_services_promote);
                layout_member_services_promote.Visibility = ViewStates.Gone;
                return;
            }

            for (int p = 0; p < promote.Count; p++)
            {
                View itemView = LayoutInflater.Inflate(Resource.Layout.listitem_member_services, null);

                TextView textView = itemView.FindViewById<TextView>(Resource.Id.layout_member_services_item_txt);
                textView.Text = promote[p].PromotionName;
                LinearLayout itemLayout = itemView.FindViewById<LinearLayout>(Resource.Id.layout_member_services_item_layout);
                // The row's index is stored in Tag, and the handler reads it back from sender; a
                // lambda capturing p would see the loop variable's final value.
                itemLayout.Tag = p;
                itemLayout.Click += async (sender, e) =>
                {
                    loadingMV.SetStart();

                    // Without an active, connected network, the spinner is stopped and the generic
                    // error is shown before any server call.
                    var connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);

                    var activeConnection = connectivityManager.ActiveNetworkInfo;
                    if ((activeConnection == null) || (!activeConnection.IsConnected))
                    {
                        loadingMV.SetStop();
                        FlightTicketFun.ErrorMsg(this);
                        return;
                    }

                    var itermPromote = (int)((LinearLayout)sender).Tag;

                    string userAccount = null;
                    // userAccount stays null unless a member and both nested MemberData levels are
                    // present; null is passed as is to the promotion query.
                    if (BaseActivity.ThisMemberModel != null && BaseActivity.ThisMemberModel.MemberData != null && BaseActivity.ThisMemberModel.MemberData.MemberData != null)
                    {
                        userAccount = BaseActivity.ThisMemberModel.MemberData.MemberData.Account;
                    }

                    try
                    {
                        var oldPromote = promote[itermPromote];

                        // Reloads the promotions valid now and matches the tapped one by
                        // PromotionID. For example, if the cached list holds IDs A and B and the
                        // server returns only B, tapping A shows the expired-or-used alert, while
                        // tapping B opens ActPromotion.
                        var validPromotes = await LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.Button4_ActivityPromotion, userAccount);

                        var newPromote = validPromotes.Find(item => item.PromotionID == oldPromote.PromotionID);

                        if (newPromote != null)
                        {

                            loadingMV.SetStop();
                            intent = new Intent();
                            intent.SetClass(this, typeof(ActPromotion));
                            // Sends the server's copy, not the cached one, so the detail screen
                            // gets current promotion data.
                            intent.PutExtra("PromoteDetail", JsonConvert.SerializeObject(newPromote));
                            StartActivity(intent);
                        }
                        else
                        {
                            // 此條促銷活動優惠代號，超過有效期限或則已經被使用。
                            loadingMV.SetStop();
                            AlertEmploy.AlertMeg(this, "", Resources.GetString(Resource.String.home_page_20023), "確認");
                        }

                    }
                    catch
                    {
                        loadingMV.SetStop();
                        FlightTicketFun.ErrorMsg(this);
                    }
                    
                };

                // Only the last row gets a bottom margin of 27, in pixels, which is the unit of
                // LayoutParams margins; the other rows keep default parameters.
                if (p == promote.Count - 1)
                {
                    LinearLayout.LayoutParams item_params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
                    item_params.BottomMargin = 27;
                    itemView.LayoutParameters = item_params;
                }


                layout_member_services_item.AddView(itemView);
            }
		}

        /// <summary>
        /// Opens the login screen for a result; OnActivityResult and OnResume then redraw the menu
        /// from whatever member state the login left.
        /// </summary>
        void Layout_Member_Services_Login_Click(object sender, EventArgs e)
        {

            intent = new Intent();
            intent.SetClass(this, typeof(ActMemberLogin));
            intent.PutExtra(from_act_name, this.GetType().Name);
            intent.PutExtra(click_fun_name, "layout_member_services_login");
            intent.PutExtra(use_random_password, false);

            StartActivityForResult(intent, 0);
        }

		/// <summary>
		/// Fetches the nationality list into a new MemberModel and passes the model, serialized to
		/// JSON, to registration; because the handler is async void, any failure of the fetch must
		/// be caught here.
		/// </summary>
		private async void Layout_Member_Services_Add_Click(object sender, EventArgs e)
		{
            loadingMV.SetStart();
			//New memberModel
			memberModel = new MemberModel();

			//New lionmemberrepository
			lionmemberrepository = new LionMemberRepository();

            try
            {
				//取得國籍列表
				memberModel.GeoInfoList = await lionmemberrepository.FunGetGetInfo();

                intent = new Intent();
                intent.PutExtra("MemberModel", JsonConvert.SerializeObject(memberModel));

				intent.SetClass(this, typeof(ActMemberRegistration));
                // The spinner is stopped before the child starts so it does not stay on screen
                // when this activity returns.
                loadingMV.SetStop();
                StartActivityForResult(intent, 0);
            }
            catch (Exception)
            {
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
                return;
            }
		}


        void Layout_Member_Services_Forget_Click(object sender, EventArgs e)
        {
            intent = new Intent();
            intent.SetClass(this, typeof(ActMemberForget));
            intent.PutExtra(from_act_name, this.GetType().Name);
            intent.PutExtra(click_fun_name, "layout_member_services_forget");
            intent.PutExtra(use_random_password, false);

            StartActivityForResult(intent, 0);
        }

        /// <summary>
        /// Asks for confirmation in a two-button alert. The left button does nothing, and the right
        /// one clears the static member and redraws the menu.
        /// </summary>
        void Btn_Member_Services_Logout_Click(object sender, EventArgs e)
        {

            AlertEmploy alert = new AlertEmploy(this);
            alert.AlertMegEven(Resources.GetString(Resource.String.app_message_11),
                Resources.GetString(Resource.String.app_message_12), Resources.GetString(Resource.String.btn_alert_btn_02),
                Resources.GetString(Resource.String.btn_alert_btn_01));
            alert.SetAlerBtnLeftCustomClick((ds, de) =>
            {
                //取消
            });

            alert.SetAlerBtnRighCustomClick((ds, de) =>
            {
                //會員退出
                BaseActivity.ThisMemberModel = null;
                MemberServiceMenu();
            });
                

        }

        void Layout_Member_Services_Reset_Pw_Click(object sender, EventArgs e)
        {

            intent = new Intent(this, typeof(ActMemberResetPW));
            intent.PutExtra(from_act_name, this.GetType().Name);
            intent.PutExtra(click_fun_name, "");
            intent.PutExtra(use_random_password, false);

            StartActivityForResult(intent, 0);

        }

        void Layout_Member_Services_Ticket_Search_Click(object sender, EventArgs e)
        {
            // A stored member whose status is nonzero goes to the order list. Otherwise the login
            // screen opens, tagged with this entry's name.
            if (BaseActivity.ThisMemberModel != null && BaseActivity.ThisMemberModel.MemberData.Status != 0)
            {
                intent = new Intent(this, typeof(ActMemberOrderList));
                StartActivityForResult(intent, 0);
            }
            else
            {

                intent = new Intent(this, typeof(ActMemberLogin));
                intent.PutExtra(from_act_name, this.GetType().Name);
                intent.PutExtra(click_fun_name, "layout_member_services_ticket_search");
                intent.PutExtra(use_random_password, false);

                StartActivityForResult(intent, 0);
            }
        }

        /// <summary>
        /// First resets every item to the logged-out layout, then switches to the logged-in layout
        /// only for a stored member with status 1, 6 or 4. Any other status shows the logged-out
        /// menu even though a member is stored. Because each call starts from a full reset, it can
        /// run repeatedly from OnCreate, OnResume, OnActivityResult and logout.
        /// </summary>
        void MemberServiceMenu()
        {

            layout_member_services_login.Visibility = ViewStates.Visible;
            layout_member_services_add.Visibility = ViewStates.Visible;
            layout_member_services_forget.Visibility = ViewStates.Visible;
            layout_member_services_memeber.Visibility = ViewStates.Gone;
            layout_member_services_reset_pw.Visibility = ViewStates.Gone;
            layout_member_services_ticket_search.Visibility = ViewStates.Visible;
            view_member_services_1.Visibility = ViewStates.Visible;
            view_member_services_2.Visibility = ViewStates.Visible;
            view_member_services_3.Visibility = ViewStates.Visible;
            view_member_services_4.Visibility = ViewStates.Gone;
            view_member_services_5.Visibility = ViewStates.Gone;

            if (BaseActivity.ThisMemberModel != null)
            {
                if (ThisMemberModel.MemberData.Status == 1 || ThisMemberModel.MemberData.Status == 6 || ThisMemberModel.MemberData.Status == 4)
                {
                    // Uses CName and falls back to ELastName when CName is null or whitespace,
                    // then adds a suffix. For example, a blank CName, ELastName "Smith" and Sex
                    // "F" give "Smith" followed by the female string; any other Sex value adds
                    // nothing.
                    if (!string.IsNullOrWhiteSpace(ThisMemberModel.MemberData.MemberData.CName))
                    {
                        txt_member_services_memeber_name.Text = ThisMemberModel.MemberData.MemberData.CName;
                    }
                    else
                    {
                        txt_member_services_memeber_name.Text = ThisMemberModel.MemberData.MemberData.ELastName;
                    }

                    if (ThisMemberModel.MemberData.MemberData.Sex == "M")
                    {
                        txt_member_services_memeber_name.Text += this.male;
                    }
                    else if (ThisMemberModel.MemberData.MemberData.Sex == "F")
                    {
                        txt_member_services_memeber_name.Text += this.female;
                    }

                    layout_member_services_login.Visibility = ViewStates.Gone;
                    layout_member_services_add.Visibility = ViewStates.Gone;
                    layout_member_services_forget.Visibility = ViewStates.Gone;

                    layout_member_services_memeber.Visibility = ViewStates.Visible;
                    layout_member_services_reset_pw.Visibility = ViewStates.Visible;
                    layout_member_services_ticket_search.Visibility = ViewStates.Visible;
                    view_member_services_1.Visibility = ViewStates.Gone;
                    view_member_services_2.Visibility = ViewStates.Gone;
                    view_member_services_3.Visibility = ViewStates.Gone;
                    view_member_services_4.Visibility = ViewStates.Visible;
                    view_member_services_5.Visibility = ViewStates.Visible;

                }
            }

            // Clears the fullscreen flag so the status bar shows on this screen.
            Window.ClearFlags(WindowManagerFlags.Fullscreen);


        }

        /// <summary>
        /// Whatever the request or result code, including a cancel, the menu is rebuilt from the
        /// current static member.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            isBack = true;

            MemberServiceMenu();

        }

        protected override void OnDestroy()
        {
			// Dismisses the loading dialog before the base teardown so the dialog does not outlive
			// the activity window.
			if (loadingMV != null)
			{
				loadingMV.DismissDialog();
			}

            base.OnDestroy();
        }

        /// <summary>
        /// Android delivers OnActivityResult before OnResume, so after a child screen returns the
        /// menu is rebuilt twice, which gives the same result; resuming from anywhere else also
        /// reflects any change in login state.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();

            isBack = true;

            MemberServiceMenu();
        }

   }
}
