/*
 * Runs the member sign-up screen. OnCreate builds the form, refilling it when the intent carries a
 * RegistList string array in the index order that Layout_Member_Re_Mattersagreed_Click writes, and
 * fills the continent and country spinners from the GeoInfoList of a MemberModel passed as JSON.
 * The continent spinner's handler rebuilds the country list and shares the isFirstAdd flag with
 * OnCreate, so the first selection event after setup keeps the prepared list and default country.
 * The add button validates the fields, requires the terms checkbox, adds the member, sends a
 * validation email and loads login and order data into ThisMemberModel while a loading view is
 * shown. The back key hides the keyboard and, depending on the from_act_name and click_fun_name
 * extras, starts ActMemberLogin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BelneTec.Components.DroidUtil;
using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;
using Java.Lang;
using Newtonsoft.Json;
using Exception = System.Exception;
using String = System.String;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// NoHistory takes the activity off the back stack once the user leaves it, so opening the
    /// terms screen ends it; the typed values survive only through the RegistList extra that is
    /// sent along.
    /// </summary>
    [Activity(Label = "@string/app_name", NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActMemberRegistration : BaseActivity
    {
        /// <summary>
        /// Reused for every outgoing intent this screen builds.
        /// </summary>
        private Intent intent;
        /// <summary>
        /// Null when the intent has no RegistList extra. Otherwise indices 0 to 11 hold account,
        /// password, repeat password, email, Chinese name, English name part 1, English name part
        /// 2, continent name, country short name, birthdate, sex and phone.
        /// </summary>
        private IList<String> registList;
        /// <summary>
        /// Compared against fixed activity and handler names to pick the back label, the back-key
        /// target and what happens after a successful registration.
        /// </summary>
        private String from_act_name, click_fun_name;
        private bool use_random_password;
        private LionMemberRepository lionmemberrepository;
        /// <summary>
        /// Starts true, is cleared by OnCreate before the continent handler is attached, and is
        /// reset to true at the end of every handler call; the handler rebuilds the country list
        /// only while it is true.
        /// </summary>
        private bool isFirstAdd = true;
        private MemberModel memberModel;
        private ArrayAdapter<string> continentAdapter; //大洲
        private ArrayAdapter<string> countryAdapter;   //國家
        /// <summary>
        /// Holds entries of the form "ID-Big5Name" for the currently selected continent;
        /// GetCountryShortName splits them on '-'.
        /// </summary>
        private List<string> countryList;
        /// <summary>
        /// Field used as the loop counter by both loops in OnCreate.
        /// </summary>
        private int i;

        private Spinner spinner_member_re_continent;
        private Spinner spinner_member_re_country;
        private LinearLayout layout_spinner_continent;
        private LinearLayout layout_spinner_country;

        private ScrollView scroll_member_re_item;
        private EditText edit_member_re_acc;
        private TextBoxMonthView edit_member_re_pwd, edit_member_re_pwdcheck, edit_member_re_chname;
        private TextBoxEnnameView edit_member_re_enname;
        private TextBoxMonthView edit_member_re_birthdate;
        private RadioSexView radio_member_re_sex;
        private TextBoxMonthView edit_member_re_email, edit_member_re_phone;
        private CheckBox chkbox_member_re_agree;
        private LinearLayout layout_member_re_agree, layout_member_re_mattersagreed;
        private Button btn_member_re_add;

        private LoadingMonthView loadingMV;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_member_registration);

            // Both values stay null when the extras are absent, which falls through to the default
            // branches below.
            from_act_name = this.Intent.GetStringExtra("from_act_name");
            click_fun_name = this.Intent.GetStringExtra("click_fun_name");
            use_random_password = this.Intent.GetBooleanExtra("use_random_password", false);

            registList = new List<String>();
            // The new list is replaced by the extra, so registList is null when no RegistList was
            // sent; every later index read is guarded by a null check.
            registList = this.Intent.GetStringArrayListExtra("RegistList");

            var act_navgationview = FindViewById<NavigationView>(Resource.Id.act_navgationview);
            act_navgationview._activity = this;
            act_navgationview._lbl_title_text = this.Resources.GetString(Resource.String.title_member_registration);
            // Both member-services entry points get the same back label; any other source,
            // including a null from_act_name, gets the home label.
            if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login")
            {
                act_navgationview._btn_left_text = this.Resources.GetString(Resource.String.title_fun_back_member_services);
            }
            else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search")
            {
                act_navgationview._btn_left_text = this.Resources.GetString(Resource.String.title_fun_back_member_services);
            }
            else
            {
                act_navgationview._btn_left_text = this.Resources.GetString(Resource.String.title_fun_back_act_aboutTheHome);
            }
            act_navgationview.SetNavData();
            act_navgationview.SetBtnLeftCustomClick(delegate
                {
                    Back();
                });

            // The MemberModel arrives as JSON; its GeoInfoList decides whether the location
            // spinners are wired at all.
            String memberModelJson = this.Intent.GetStringExtra("MemberModel");
            memberModel = new MemberModel();
            memberModel = JsonConvert.DeserializeObject<MemberModel>(memberModelJson);

            // The loading view is prepared and left stopped; the add button starts it and every
            // exit path of that handler stops it.
            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();

            // With no geo list the spinner fields stay null, no spinner handlers are attached, and
            // the later ?. reads yield null or an empty country.
            if (memberModel.GeoInfoList != null)
            {
                spinner_member_re_continent = FindViewById<Spinner>(Resource.Id.spinner_member_re_continent);
                spinner_member_re_country = FindViewById<Spinner>(Resource.Id.spinner_member_re_country);
                layout_spinner_continent = FindViewById<LinearLayout>(Resource.Id.layout_spinner_continent);
                layout_spinner_country = FindViewById<LinearLayout>(Resource.Id.layout_spinner_country);

                List<string> continentList = new List<string>();
                for (i = 0; i < memberModel.GeoInfoList.Count; i++)
                {
                    // Adapter positions match GeoInfoList positions, which lets the selection
                    // handler index GeoInfoList with e.Position.
                    continentList.Add(memberModel.GeoInfoList[i].Big5Name);
                }
                continentAdapter = new ArrayAdapter<string>(this, Resource.Layout.model_spinner_custom, Resource.Id.model_sp_customtext,
                                                           continentList.ToArray());    //建立adapter並帶入資料
                spinner_member_re_continent.Adapter = continentAdapter;                 //將spinner放入adapter內

                countryList = new List<string>();
                string asiaName;
                for (i = 0; i < memberModel.GeoInfoList.Count; i++)
                {
                    // The continent to preselect is the saved name at index 7 when refilling,
                    // otherwise the Asia resource string.
                    if (registList != null)
                    {
                        asiaName = registList[7];
                    }
                    else
                    {
                        asiaName = base.Resources.GetString(Resource.String.member_spinner_continent_asia);
                    }
                    // Every continent whose Big5Name matches adds its countries, and the last
                    // match becomes the selected continent; with no match the country spinner is
                    // left empty.
                    if (memberModel.GeoInfoList[i].Big5Name == asiaName)
                    {
                        for (int j = 0; j < memberModel.GeoInfoList[i].SubGeos.Count; j++)
                        {
                            countryList.Add(memberModel.GeoInfoList[i].SubGeos[j].ID + "-" +
                                            memberModel.GeoInfoList[i].SubGeos[j].Big5Name);
                        }
                        // This selection must happen before FindDefaultCountry, which reads the
                        // continent spinner's SelectedItemPosition.
                        spinner_member_re_continent.SetSelection(i);
                    }
                }
                countryAdapter = new ArrayAdapter<string>(this, Resource.Layout.model_spinner_custom, Resource.Id.model_sp_customtext,
                                                           countryList.ToArray());    //建立adapter並帶入資料
                spinner_member_re_country.Adapter = countryAdapter;                 //將spinner放入adapter內

                //初次加入不觸發，藉以設定好預設地區為下次新增會被使用的選項
                if (isFirstAdd)
                {
                    isFirstAdd = false;
                    FindDefaultCountry();
                }

                //大洲下拉選單被點擊事件
                spinner_member_re_continent.ItemSelected += Spinner_Member_Re_Continent_Click;
                // Tapping the surrounding layout opens the spinner's dropdown, so the whole row is
                // clickable.
                layout_spinner_continent.Click += delegate(object sender, EventArgs e)
                    {
                        spinner_member_re_continent.PerformClick();
                    };

                //國家下拉選單被點擊事件
                layout_spinner_country.Click += delegate(object sender, EventArgs e)
                    {
                        spinner_member_re_country.PerformClick();
                    };
            }

            edit_member_re_acc = FindViewById<EditText>(Resource.Id.edit_member_re_acc);
            edit_member_re_acc.Hint = this.Resources.GetString(Resource.String.member_edit_hint_login_account);
            // Limits the account field to 20 characters.
            edit_member_re_acc.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(20) });
            if (registList != null)
            {
                edit_member_re_acc.Text = registList[0];
            }

            edit_member_re_pwd = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_re_pwd);
            edit_member_re_pwd._activity = this;
            edit_member_re_pwd._lbl_title_text = this.Resources.GetString(Resource.String.member_text_login_password);
            edit_member_re_pwd._txt_data_hint = this.Resources.GetString(Resource.String.member_edit_hint_login_password);
            // Password and repeat password are limited to 10 characters and shown as password
            // fields.
            edit_member_re_pwd._txt_data_Maxlength = 10;
            if (registList != null)
            {
                edit_member_re_pwd._txt_data_text = registList[1];
            }
            edit_member_re_pwd.SetTextBoxCellTypePassword();

            edit_member_re_pwdcheck = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_re_pwdcheck);
            edit_member_re_pwdcheck._activity = this;
            edit_member_re_pwdcheck._lbl_title_text = this.Resources.GetString(Resource.String.member_text_repeat_password);
            edit_member_re_pwdcheck._txt_data_hint = this.Resources.GetString(Resource.String.member_edit_hint_repeat_password);
            edit_member_re_pwdcheck._txt_data_Maxlength = 10;
            if (registList != null)
            {
                edit_member_re_pwdcheck._txt_data_text = registList[2];
            }
            edit_member_re_pwdcheck.SetTextBoxCellTypePassword();

            edit_member_re_chname = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_re_chname);
            edit_member_re_chname._activity = this;
            edit_member_re_chname._lbl_title_text = this.Resources.GetString(Resource.String.member_text_chinese_name);
            edit_member_re_chname._txt_data_hint = this.Resources.GetString(Resource.String.member_text_chinese_name_hint);
            edit_member_re_chname._txt_data_Maxlength = 20;
            if (registList != null)
            {
                // Index 4 is the Chinese name; index 3, the email, is applied further down.
                edit_member_re_chname._txt_data_text = registList[4];
            }
            edit_member_re_chname.SetTextBoxData();

            edit_member_re_enname = FindViewById<TextBoxEnnameView>(Resource.Id.edit_member_re_enname);
            edit_member_re_enname._activity = this;
            edit_member_re_enname._lbl_title_text = this.Resources.GetString(Resource.String.member_text_enlish_name);

            edit_member_re_enname._txt_data1_hint = this.Resources.GetString(Resource.String.member_text_enlish_firstname_hint);
            edit_member_re_enname._txt_data1_Maxlength = 20;
            edit_member_re_enname._txt_data2_hint = this.Resources.GetString(Resource.String.member_text_enlish_lastname_hint);
            edit_member_re_enname._txt_data2_Maxlength = 20;
            if (registList != null)
            {
                // Part 1 and part 2 map to indices 5 and 6, the same order GetValue1 and GetValue2
                // are written in the agreement handler.
                edit_member_re_enname._txt_data1_text = registList[5];
            }
            if (registList != null)
            {
                edit_member_re_enname._txt_data2_text = registList[6];
            }
            edit_member_re_enname.SetTextBoxData();

            edit_member_re_birthdate = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_re_birthdate);
            edit_member_re_birthdate._activity = this;
            edit_member_re_birthdate._lbl_title_text = this.Resources.GetString(Resource.String.member_text_birthday);
            edit_member_re_birthdate._txt_data_hint = this.Resources.GetString(Resource.String.member_edit_hint_birthday);
            if (registList != null)
            {
                edit_member_re_birthdate._txt_data_text = registList[9];
            }
            // The birthdate takes at most eight characters and uses the phone cell type.
            edit_member_re_birthdate._txt_data_Maxlength = 8;
            edit_member_re_birthdate.SetTextBoxCellTypePhone();

            radio_member_re_sex = FindViewById<RadioSexView>(Resource.Id.radio_member_re_sex);
            radio_member_re_sex._activity = this;
            if (registList != null)
            {
                // The sex value from index 10 is assigned before SetTextBoxData so the control
                // shows it.
                radio_member_re_sex.GetValue = registList[10];
            }
            radio_member_re_sex.SetTextBoxData();

            edit_member_re_email = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_re_email);
            edit_member_re_email._activity = this;
            edit_member_re_email._lbl_title_text = this.Resources.GetString(Resource.String.member_text_email);
            edit_member_re_email._txt_data_hint = this.Resources.GetString(Resource.String.member_edit_hint_email);
            if (registList != null)
            {
                edit_member_re_email._txt_data_text = registList[3];
            }
            edit_member_re_email.SetTextBoxCellTypeEmail();

            edit_member_re_phone = FindViewById<TextBoxMonthView>(Resource.Id.edit_member_re_phone);
            edit_member_re_phone._activity = this;
            edit_member_re_phone._lbl_title_text = this.Resources.GetString(Resource.String.member_text_phone);
            edit_member_re_phone._txt_data_hint = this.Resources.GetString(Resource.String.member_text_phone_hint);
            if (registList != null)
            {
                edit_member_re_phone._txt_data_text = registList[11];
            }
            edit_member_re_phone._txt_data_Maxlength = 20;
            edit_member_re_phone.SetTextBoxCellTypePhone();

            chkbox_member_re_agree = FindViewById<CheckBox>(Resource.Id.chkbox_member_re_agree);
            layout_member_re_agree = FindViewById<LinearLayout>(Resource.Id.layout_member_re_agree);
            // Tapping the agreement row toggles the checkbox as if it were clicked directly.
            layout_member_re_agree.Click += delegate(object sender, EventArgs e)
                {
                    chkbox_member_re_agree.PerformClick();
                };
            layout_member_re_mattersagreed = FindViewById<LinearLayout>(Resource.Id.layout_member_re_mattersagreed);
            layout_member_re_mattersagreed.Click += Layout_Member_Re_Mattersagreed_Click;
            btn_member_re_add = FindViewById<Button>(Resource.Id.btn_member_re_add);
            btn_member_re_add.Click += Btn_Member_Re_Add_Click;

            scroll_member_re_item = FindViewById<ScrollView>(Resource.Id.scroll_member_re_item);
            // Scrolls the form back to the top after all fields are filled.
            scroll_member_re_item.SmoothScrollTo(0, 0);
        }

        /// <summary>
        /// Handles continent selection: rebuilds the country spinner from the chosen continent's
        /// SubGeos, and when Asia is chosen reapplies the default country.
        /// </summary>
        private void Spinner_Member_Re_Continent_Click(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (isFirstAdd)     //初次加入不觸發，藉以設定好預設地區為下次新增會被使用的選項
            {
                //重新選擇大洲就重新建立國家下拉選單資料
                countryList.Clear();
                // e.Position indexes GeoInfoList directly, relying on the continent adapter having
                // been built from that list in the same order.
                for (int i = 0; i < memberModel.GeoInfoList[e.Position].SubGeos.Count; i++)
                {
                    countryList.Add(memberModel.GeoInfoList[e.Position].SubGeos[i].ID + "-" +
                                    memberModel.GeoInfoList[e.Position].SubGeos[i].Big5Name);
                }
                countryAdapter = new ArrayAdapter<string>(this, Resource.Layout.model_spinner_custom, Resource.Id.model_sp_customtext,
                                                               countryList.ToArray());    //建立adapter並帶入資料
                spinner_member_re_country.Adapter = countryAdapter;                 //將spinner放入adapter內
            }

            // This compares against the Asia resource string only, not the saved continent name
            // used in OnCreate.
            if (memberModel.GeoInfoList[e.Position].Big5Name == this.Resources.GetString(Resource.String.member_spinner_continent_asia))
            {
                // Clearing the flag before FindDefaultCountry and setting it true afterwards
                // leaves it true for the next user selection, so only the very first event after
                // OnCreate skips the rebuild.
                isFirstAdd = false;
                FindDefaultCountry();   //重置預設國家
            }
            isFirstAdd = true;
        }

        /// <summary>
        /// 尋找預設國家
        /// </summary>
        private void FindDefaultCountry()
        {
            string countryName;
            // Index 8 holds the short name that GetCountryShortName returned, which is the SubGeo
            // ID, so it matches p.ID below.
            if (registList != null)
                countryName = registList[8];
            else
                countryName = this.Resources.GetString(Resource.String.member_spinner_country_taiwan);
            int countryIndex;
            // The country is looked up in the selected continent. A -1 result leaves the current
            // selection in place.
            countryIndex = memberModel.GeoInfoList[spinner_member_re_continent.SelectedItemPosition].SubGeos.FindIndex(p => p.ID == countryName);
            if (countryIndex != -1)
            {
                spinner_member_re_country.SetSelection(countryIndex);
            }
        }

        /// <summary>
        /// Collects every form value in the fixed RegistList order and opens ActMemberMustKnow with
        /// it; OnCreate reads the same indices when an intent brings the list back.
        /// </summary>
        private void Layout_Member_Re_Mattersagreed_Click(object sender, EventArgs e)
        {
            IList<string> registlist = new List<string>();
            registlist.Add(edit_member_re_acc.Text);    //會員帳號
            registlist.Add(edit_member_re_pwd.GetValue); //會員密碼
            registlist.Add(edit_member_re_pwdcheck.GetValue);  //再次確認密碼
            registlist.Add(edit_member_re_email.GetValue);  //Email
            registlist.Add(edit_member_re_chname.GetValue);   //中文姓名
            registlist.Add(edit_member_re_enname.GetValue1); //英文姓
            registlist.Add(edit_member_re_enname.GetValue2); //英文名
            // The spinners are only set up when GeoInfoList was present, and an empty list has no
            // selected item; the continent name is then null.
            registlist.Add(spinner_member_re_continent?.SelectedItem?.ToString());   //大洲名
            registlist.Add(GetCountryShortName()); //國家ShortName
            registlist.Add(edit_member_re_birthdate.GetValue); //生日
            registlist.Add(radio_member_re_sex.GetValue); //性別
            registlist.Add(edit_member_re_phone.GetValue); //聯絡電話

            intent = new Intent();
            intent.PutStringArrayListExtra("RegistList", registlist);
            // The source is always reported as the member-services ticket-search entry, whatever
            // the original source was.
            intent.PutExtra("from_act_name", "ActMemberServices");
            intent.PutExtra("click_fun_name", "layout_member_services_ticket_search");
            intent.PutExtra("use_random_password", false);
            intent.SetClass(this, typeof(ActMemberMustKnow));
            StartActivity(intent);
        }

        /// <summary>
        /// Takes the text of the selected country entry and returns the part before the first '-',
        /// which is the SubGeo ID that FindDefaultCountry and AddMember use.
        /// </summary>
        private String GetCountryShortName()
        {
            //線上客服問題單號791375
            //建因是國家下拉選單項目可能會顯示「TW-台北市」，需判斷有沒有破折號
            string[] countryParts = (spinner_member_re_country?.SelectedItem?.ToString() ?? "").Split('-');
            // An item without '-', or no item at all, returns "", and callers then send an empty
            // country. For "TW-台北市" the result is "TW". Only the part before the first '-' is kept.
            if (countryParts.Count() > 1)
            {
                return countryParts[0];
            }
            return "";
        }

        /// <summary>
        /// async void click handler: any exception from validation, the network calls or the
        /// dialogs lands in the catch, which stops the loading view and shows a generic error.
        /// </summary>
        private async void Btn_Member_Re_Add_Click(object sender, EventArgs e)
        {
            try
            {
                lionmemberrepository = new LionMemberRepository();

                // The geo list is fetched again into memberModel.
                memberModel.GeoInfoList = await lionmemberrepository.FunGetGetInfo();

                // Read once and used for both validation and AddMember, so both see the same
                // country.
                var ShortName = GetCountryShortName();
                // A null or empty result means every field passed; otherwise the returned text
                // itself is shown as the alert message.
                var ChkResult = lionmemberrepository.CheckAddMemberVerification(edit_member_re_acc.Text, edit_member_re_pwd.GetValue, edit_member_re_pwdcheck.GetValue, edit_member_re_email.GetValue
                                        , edit_member_re_chname.GetValue, edit_member_re_enname.GetValue2, edit_member_re_enname.GetValue1, ShortName
                                        , edit_member_re_birthdate.GetValue, radio_member_re_sex.GetValue, edit_member_re_phone.GetValue);
                if (string.IsNullOrEmpty(ChkResult))
                {
                    //檢查有無勾《我已詳細閱讀並同意本網站服務條款與隱私權聲明》選項，沒有則提示
                    if (!chkbox_member_re_agree.Checked)
                    {
                        AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.app_alert_Title),
                                this.Resources.GetString(Resource.String.member_text_agreed_no
                            ), this.Resources.GetString(Resource.String.app_btn_OK));
                    }
                    else
                    {
                        loadingMV.SetStart(); //點確定後, 開啟背景讀取loading

                        lionmemberrepository = new LionMemberRepository();
                        // Account, password and email pass through EncryptHelper.Encrypt with the
                        // New selector; names, country, birthdate, sex and phone are sent as
                        // typed. The English name goes as GetValue2 then GetValue1, the same order
                        // as in the validation call.
                        var IsAdded = await lionmemberrepository.AddMember(EncryptHelper.Encrypt(edit_member_re_acc.Text, EnumEncryptKeyselector.New), EncryptHelper.Encrypt(edit_member_re_pwd.GetValue, EnumEncryptKeyselector.New),
                            EncryptHelper.Encrypt(edit_member_re_email.GetValue, EnumEncryptKeyselector.New), edit_member_re_chname.GetValue, edit_member_re_enname.GetValue2, edit_member_re_enname.GetValue1,
                            ShortName, edit_member_re_birthdate.GetValue, radio_member_re_sex.GetValue, edit_member_re_phone.GetValue);
                        if (IsAdded)
                        {
                            //發送會員認證信
                            bool IsEmailValidated = await lionmemberrepository.SendAddMemberEmailValidate(EncryptHelper.Encrypt(edit_member_re_acc.Text, EnumEncryptKeyselector.New), EncryptHelper.Encrypt(edit_member_re_email.GetValue, EnumEncryptKeyselector.New));
                            // If the validation email is not sent, the loading view stops and no
                            // message is shown.
                            if (IsEmailValidated)
                            {
                                //如果驗證信發送出去, 獲寫入使用者權限資料
                                ThisMemberModel = new MemberModel();
                                var loginMemberModel = ThisMemberModel;
                                // The login call gets the account encrypted with the New selector
                                // and an SHA value of account followed by password.
                                loginMemberModel.MemberData = await lionmemberrepository.GetLogin(EncryptHelper.Encrypt(edit_member_re_acc.Text, EnumEncryptKeyselector.New), EncryptHelper.Encrypt_SHA(edit_member_re_acc.Text + edit_member_re_pwd.GetValue), false);
                                // Account_for_message is encrypted with the PhoneNumber selector
                                // rather than New.
                                loginMemberModel.Account_for_message = EncryptHelper.Encrypt(edit_member_re_acc.Text, EnumEncryptKeyselector.PhoneNumber);
                                var orderSalesRepository = new FlightOrderRepository();
                                // Order sales are requested with the plain, unencrypted account.
                                loginMemberModel.OrderSaleData = await orderSalesRepository.FUNGetAppOrderSales(edit_member_re_acc.Text);

                                loadingMV.SetStop(); //接收值完成, 關閉背景Loading
                                var alertEmploy = new AlertEmploy(this);
                                alertEmploy.AlertMegEven(this.Resources.GetString(Resource.String.member_message_registered_title),
                                    this.Resources.GetString(Resource.String.member_message_registered_yes), this.Resources.GetString(Resource.String.app_btn_OK), "");

                                // The routing runs only when the dialog's left button is pressed;
                                // registration has already succeeded by then.
                                alertEmploy.SetAlerBtnLeftCustomClick(delegate(object ss, DialogClickEventArgs ee)
                            {
                                // Both member-services entry points return through the normal back
                                // handling.
                                if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search")
                                {
                                    base.OnBackPressed();
                                }
                                else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login")
                                {
                                    base.OnBackPressed();
                                }
                                else
                                {
                                    InputMethodManager imm =
                                   (InputMethodManager)
                                   this.GetSystemService(Context.InputMethodService);
                                    imm.HideSoftInputFromWindow(
                                        this.Window.DecorView.WindowToken,
                                        HideSoftInputFlags.NotAlways);
                                    // Otherwise the keyboard is hidden before leaving through
                                    // BackAfterDelay.
                                    BackAfterDelay();
                                }
                            });
                            }
                            else
                            {
                                // Email sending failed: only the loading view is closed.
                                loadingMV.SetStop(); //接收值完成, 關閉背景Loading
                            }
                        }
                        else
                        {
                            // AddMember returned false, reported with the service error dialog.
                            loadingMV.SetStop(); //接收值完成, 關閉背景Loading
                            AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.member_registered_service_error_title),
                                                    this.Resources.GetString(Resource.String.member_registered_service_error), this.Resources.GetString(Resource.String.app_btn_OK));
                        }

                    }
                }
                else
                {
                    AlertEmploy.AlertMeg(this, this.Resources.GetString(Resource.String.app_alert_Title), ChkResult, this.Resources.GetString(Resource.String.app_btn_OK));
                }
            }
            catch (Exception)
            {
                loadingMV.SetStop(); //接收值完成, 關閉背景Loading

                FlightTicketFun.ErrorMsg(this);
            }
        }

        /// <summary>
        /// 物理返回鍵動作
        /// </summary>
        private void MyBackWay()
        {
            // The keyboard is hidden first so it does not stay open over the next screen.
            InputMethodManager imm =
                                   (InputMethodManager)
                                   this.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(
                this.Window.DecorView.WindowToken,
                HideSoftInputFlags.NotAlways);

            // The login and ticket-search sources start ActMemberLogin with identical extras and
            // use_random_password false.
            if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_login")
            {
                intent = new Intent();
                intent.PutExtra("from_act_name", from_act_name);
                intent.PutExtra("click_fun_name", click_fun_name);
                intent.PutExtra("use_random_password", false);
                intent.SetClass(this, typeof(ActMemberLogin));
                StartActivity(intent);
            }
            else if (from_act_name == "ActMemberServices" && click_fun_name == "layout_member_services_ticket_search")
            {
                intent = new Intent();
                intent.PutExtra("from_act_name", from_act_name);
                intent.PutExtra("click_fun_name", click_fun_name);
                intent.PutExtra("use_random_password", false);
                intent.SetClass(this, typeof(ActMemberLogin));
                StartActivity(intent);
            }
            else if (from_act_name == "ActMemberLogin")
            {
                // From ActMemberLogin, the login screen is started with no extras; any other
                // source starts nothing here and is left to base handling.
                StartActivity(typeof(ActMemberLogin));
            }
        }

        //覆寫手機返回Back按鈕事件
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // MyBackWay only starts the next activity; base.OnKeyDown still runs afterwards for
            // every key, including Back.
            if (keyCode == Keycode.Back)
            {
                MyBackWay();
            }
            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnDestroy()
        {
            // loadingMV may be null if OnCreate did not reach its creation.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();  //避免錯誤訊息出現時loading圖示仍留存
            }
            base.OnDestroy();
        }
    }
}
