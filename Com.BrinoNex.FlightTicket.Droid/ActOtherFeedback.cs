/*
 * Shows a feedback form whose category and subcategory spinners are filled from a MoreModel that
 * arrives as JSON in the starting Intent, then validates the entries and posts them through
 * LionMemberRepository.FunSetInsertContact. OnCreate binds the navigation bar, four text boxes,
 * both spinners and the send button, and prefills the name box when BaseActivity.ThisMemberModel
 * is set. The first spinner's ItemSelected handler records the chosen category ID and position and
 * rebuilds the second spinner's list. The second spinner's handler uses that stored position to
 * look up the subcategory ID. Btn_Other_Feedback_Send_Click reads both IDs and the form fields and
 * shows a loading view while the request runs, and OnDestroy dismisses that view if one was
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.DroidUtil;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// Locked to portrait; OnCreate expects a MoreModel JSON string under the "MoreModel" extra of
    /// the starting Intent.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActOtherFeedback : BaseActivity
    {
        #region 變數

        /// <summary>
        /// Adapters and name lists for the two spinners; the second adapter is replaced each time a
        /// different category is chosen.
        /// </summary>
        private ArrayAdapter<string> complainttype1Adapter;
        private ArrayAdapter<string> complainttype2Adapter;
        private List<string> complainttype1List;
        private List<string> complainttype2List;

        // Spinner選到的ID
        private string spinner_complainttype1_selectedID;
        /// <summary>
        /// Both IDs are set only inside the spinners' ItemSelected handlers, and Send passes them
        /// on as they stand.
        /// </summary>
        private string spinner_complainttype2_selectedID;
        /// <summary>
        /// Index of the category whose subtypes the second spinner currently lists; the second
        /// spinner's handler indexes InquiryTypeList with it.
        /// </summary>
        private int spinner_complainttype1_selectedLoc;
        /// <summary>
        /// Kept as a field so the category index found by the preselect loop in OnCreate is still
        /// available after that loop ends.
        /// </summary>
        private int i;

        #endregion

        // 顯示名稱 項目
        private TextBoxMonthView edit_other_feedback_name;

        // 顯示聯絡電話 項目
        private TextBoxMonthView edit_other_feedback_phone;

        // 顯示電子郵件 項目
        private TextBoxMonthView edit_other_feedback_email;

        // 顯示訂位代號 項目
        private TextBoxMonthView edit_other_feedback_space;

        // 顯示類別1 項目
        private Spinner spinner_other_feedback_complainttype1;
        private Spinner spinner_other_feedback_complainttype2;
        /// <summary>
        /// Rows that wrap the spinners; tapping anywhere on a row opens its spinner.
        /// </summary>
        private LinearLayout layout_other_feedback_complainttype1;
        private LinearLayout layout_other_feedback_complainttype2;

        // 顯示內容 項目
        private Button btn_other_feedback_send;
        /// <summary>
        /// Free-text content; Send requires it to be non-blank and at most 300 characters.
        /// </summary>
        private EditText edit_other_feedback_suggestion;

        // VM
        private LionMemberRepository lionMemberRepository;

        // 讀取畫面
        private LoadingMonthView loadingMV;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActOtherFeedback);

            // 導覽列
            NavigationView navigationView = FindViewById<NavigationView>(Resource.Id.ActOtherFeedback_Nav);
            // Each custom view gets its activity and texts through fields before its Set call, and
            // the same pattern is used for every text box below.
            navigationView._activity = this;
            navigationView._lbl_title_text = Resources.GetString(Resource.String.ActOtherFeedback_Nav_Txt_Title);
            navigationView._btn_left_text = Resources.GetString(Resource.String.ActOtherFeedback_Nav_Txt_Left);
            navigationView.SetNavData();

            navigationView.SetBtnLeftCustomClick((sender, e) =>
            {
                Back();
            });

            edit_other_feedback_name = FindViewById<TextBoxMonthView>(Resource.Id.ActOtherFeedback_Edit_Name);
            edit_other_feedback_name._activity = this;
            edit_other_feedback_name._lbl_title_text = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Name);
            // The name is prefilled only for a signed-in member: CName if it is not null or empty,
            // otherwise ELastName.
            if (BaseActivity.ThisMemberModel != null)
            {
                edit_other_feedback_name._txt_data_text = !string.IsNullOrEmpty(BaseActivity.ThisMemberModel.MemberData.MemberData.CName) ? BaseActivity.ThisMemberModel.MemberData.MemberData.CName : BaseActivity.ThisMemberModel.MemberData.MemberData.ELastName;
            }
            edit_other_feedback_name._txt_data_hint = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Name_Hint);
            // Length limits are 20 characters for the name, phone and booking code, and 40 for the
            // email.
            edit_other_feedback_name._txt_data_Maxlength = 20;
            edit_other_feedback_name.SetTextBoxData();

            edit_other_feedback_phone = FindViewById<TextBoxMonthView>(Resource.Id.ActOtherFeedback_Edit_Phone);
            edit_other_feedback_phone._activity = this;
            edit_other_feedback_phone._lbl_title_text = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Phone);
            edit_other_feedback_phone._txt_data_hint = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Phone_Hint);
            edit_other_feedback_phone._txt_data_Maxlength = 20;
            edit_other_feedback_phone.SetTextBoxCellTypePhone();

            edit_other_feedback_email = FindViewById<TextBoxMonthView>(Resource.Id.ActOtherFeedback_Edit_Email);
            edit_other_feedback_email._activity = this;
            edit_other_feedback_email._lbl_title_text = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Email);
            edit_other_feedback_email._txt_data_hint = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Email_Hint);
            edit_other_feedback_email._txt_data_Maxlength = 40;
            edit_other_feedback_email.SetTextBoxCellTypeEmail();

            edit_other_feedback_space = FindViewById<TextBoxMonthView>(Resource.Id.ActOtherFeedback_Edit_Space);
            edit_other_feedback_space._activity = this;
            edit_other_feedback_space._lbl_title_text = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Space);
            edit_other_feedback_space._txt_data_hint = Resources.GetString(Resource.String.ActOtherFeedback_Edit_Space_Hint);
            edit_other_feedback_space._txt_data_Maxlength = 20;
            edit_other_feedback_space.SetTextBoxData();

            spinner_other_feedback_complainttype1 = FindViewById<Spinner>(Resource.Id.Spinner_Other_Feedback_Contenttype1);
            spinner_other_feedback_complainttype2 = FindViewById<Spinner>(Resource.Id.Spinner_Other_Feedback_Contenttype2);
            layout_other_feedback_complainttype1 = FindViewById<LinearLayout>(Resource.Id.ActOtherFeedback_Contenttype1_Layout);
            layout_other_feedback_complainttype2 = FindViewById<LinearLayout>(Resource.Id.ActOtherFeedback_Contenttype2_Layout);

            // 客服資料
            MoreModel moreModel = new MoreModel();

            // 接收Intent參數
            Intent intent = new Intent();
            intent = this.Intent;

            // 取出參數裡的json字串
            string MoreModel_json = intent.GetStringExtra("MoreModel");

            // json字串轉物件
            moreModel = JsonConvert.DeserializeObject<MoreModel>(MoreModel_json);

            // complainttype1
            complainttype1List = new List<string>();

            // Names are added in InquiryTypeList order, so spinner position p maps to
            // InquiryTypeList[p] in the handlers below.
            for (i = 0; i < moreModel.InquiryTypeList.Count; i++)
            {
                complainttype1List.Add(moreModel.InquiryTypeList[i].Big5Name);
            }

            complainttype1Adapter = new ArrayAdapter<string>(this, Resource.Layout.SimpleSpinner, Resource.Id.spinner_text, complainttype1List.ToArray());
            spinner_other_feedback_complainttype1.Adapter = complainttype1Adapter;

            // Preselects the category whose name equals the Other_feedback_aa string. If none
            // matches, the loop ends with i equal to the list count, and the first category, which
            // the spinner shows, is used.
            for (i = 0; i < moreModel.InquiryTypeList.Count; i++)
            {
                if (moreModel.InquiryTypeList[i].Big5Name == Resources.GetString(Resource.String.Other_feedback_aa))
                {
                    spinner_other_feedback_complainttype1.SetSelection(i);
                    break;
                }
            }
            if (i == moreModel.InquiryTypeList.Count)
                i = 0;

            // complainttype2
            complainttype2List = new List<string>();

            // Subtype names of category i, in list order, so position k of the second spinner maps
            // to SubTypes[k].
            for (int j = 0; j < moreModel.InquiryTypeList[i].SubTypes.Count; j++)
            {
                complainttype2List.Add(moreModel.InquiryTypeList[i].SubTypes[j].Big5Name);
            }

            complainttype2Adapter = new ArrayAdapter<string>(this, Resource.Layout.SimpleSpinner, Resource.Id.spinner_text, complainttype2List.ToArray());
            spinner_other_feedback_complainttype2.Adapter = complainttype2Adapter;

            // Preselects the subtype whose name equals the Other_feedback_bb string; if none
            // matches, the spinner stays on its first entry.
            for (int k = 0; k < moreModel.InquiryTypeList[i].SubTypes.Count; k++)
            {
                if (moreModel.InquiryTypeList[i].SubTypes[k].Big5Name == Resources.GetString(Resource.String.Other_feedback_bb))
                {
                    spinner_other_feedback_complainttype2.SetSelection(k);
                    break;
                }
            }

            // Spinner事件
            spinner_complainttype1_selectedLoc = i;
            // The ID is recorded before the early return, so it is stored even when the position
            // has not changed.
            spinner_other_feedback_complainttype1.ItemSelected += (sender, e) =>
            {
                spinner_complainttype1_selectedID = moreModel.InquiryTypeList[e.Position].ID;
                // The initial selection is the preselected category: its subtypes and the
                // preselected subtype stay.
                if (e.Position == spinner_complainttype1_selectedLoc)
                    return;
                // This must be updated before the new adapter is set, because the second spinner's
                // handler reads subtype IDs from the category at this index. If it lagged behind,
                // the IDs would come from the old category.
                spinner_complainttype1_selectedLoc = e.Position;

                // 更新complainttype2
                complainttype2List.Clear();

                for (int j = 0; j < moreModel.InquiryTypeList[e.Position].SubTypes.Count; j++)
                {
                    complainttype2List.Add(moreModel.InquiryTypeList[e.Position].SubTypes[j].Big5Name);
                }

                // A new adapter replaces the old one so the second spinner shows the new
                // category's subtypes, starting again from its first entry.
                complainttype2Adapter = new ArrayAdapter<string>(this, Resource.Layout.SimpleSpinner, Resource.Id.spinner_text, complainttype2List.ToArray());
                spinner_other_feedback_complainttype2.Adapter = complainttype2Adapter;
            };

            spinner_other_feedback_complainttype2.ItemSelected += (sender, e) =>
            {
                // Example: category position 2 and subtype position 1 give
                // InquiryTypeList[2].SubTypes[1].ID.
                spinner_complainttype2_selectedID = moreModel.InquiryTypeList[spinner_complainttype1_selectedLoc].SubTypes[e.Position].ID;
            };

            layout_other_feedback_complainttype1.Click += (sender, e) =>
            {
                // Opens the spinner's dropdown, so the whole row acts as the spinner.
                spinner_other_feedback_complainttype1.PerformClick();
            };

            layout_other_feedback_complainttype2.Click += (sender, e) =>
            {
                spinner_other_feedback_complainttype2.PerformClick();
            };

            edit_other_feedback_suggestion = FindViewById<EditText>(Resource.Id.ActOtherFeedback_Edit_Suggestion);

            btn_other_feedback_send = FindViewById<Button>(Resource.Id.ActOtherFeedback_btn_Contact);
            btn_other_feedback_send.Click += Btn_Other_Feedback_Send_Click;
        }

        /// <summary>
        /// 送出
        /// </summary>
        private async void Btn_Other_Feedback_Send_Click(object sender, EventArgs e)
        {
            // Checks run in a fixed order: name, phone, email, booking code, then content. Each
            // failure shows one alert and returns, so only the first problem is reported.
            if (string.IsNullOrWhiteSpace(edit_other_feedback_name.GetValue))
            {
                AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.SystemErrMsgTitle),
                                   Resources.GetString(Resource.String.Other_feedback_error_name), Resources.GetString(Resource.String.SystemConfirm));
                return;
            }

            if (string.IsNullOrWhiteSpace(edit_other_feedback_phone.GetValue))
            {
                AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.SystemErrMsgTitle),
                                   Resources.GetString(Resource.String.Other_feedback_error_phone), Resources.GetString(Resource.String.SystemConfirm));
                return;
            }

            if (string.IsNullOrWhiteSpace(edit_other_feedback_email.GetValue))
            {
                AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.SystemErrMsgTitle),
                                   Resources.GetString(Resource.String.Other_feedback_error_email), Resources.GetString(Resource.String.SystemConfirm));
                return;
            }
            else
            {
                bool rule = System.Text.RegularExpressions.Regex.IsMatch(edit_other_feedback_email.GetValue, @"^[\w-]+(\.[\w-]+)*@[\w-]+(\.[\w-]+)+$");

                if (!rule)
                {
                    AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.SystemErrMsgTitle),
                                   Resources.GetString(Resource.String.Other_feedback_error_email_format), Resources.GetString(Resource.String.SystemConfirm));
                    return;
                }
            }

            if (string.IsNullOrWhiteSpace(edit_other_feedback_space.GetValue))
            {
                AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.SystemErrMsgTitle),
                                   Resources.GetString(Resource.String.Other_feedback_error_space), Resources.GetString(Resource.String.SystemConfirm));
                return;
            }

            if (string.IsNullOrWhiteSpace(edit_other_feedback_suggestion.Text))
            {
                AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.SystemErrMsgTitle),
                                   Resources.GetString(Resource.String.Other_feedback_error_suggestion), Resources.GetString(Resource.String.SystemConfirm));
                return;
            }

            // Length counts UTF-16 code units, so 301 units are rejected. This alert uses the
            // Popup_Indicator title and button strings instead of the System ones.
            if (edit_other_feedback_suggestion.Text.Length > 300)
            {
                AlertEmploy.AlertMeg(this, Resources.GetString(Resource.String.Popup_Indicator_Title),
                Resources.GetString(Resource.String.Other_feedback_error_suggestion_MaxLength), Resources.GetString(Resource.String.Popup_Indicator_Confirm));
                return;
            }

            // The loading view is created only after every check passes, and it is stopped on each
            // path below: after the await and in the catch.
            loadingMV = new LoadingMonthView(BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStart();

            try
            {
                lionMemberRepository = new LionMemberRepository();

                // The text fields are read again here; the two IDs come from the spinner handlers.
                bool result = await lionMemberRepository.FunSetInsertContact(
                           edit_other_feedback_name.GetValue,
                           edit_other_feedback_phone.GetValue,
                           edit_other_feedback_email.GetValue,
                           edit_other_feedback_space.GetValue,
                           spinner_complainttype1_selectedID,
                           spinner_complainttype2_selectedID,
                           edit_other_feedback_suggestion.Text);
                loadingMV.SetStop();

                if (result)
                {
                    AlertEmploy AlerE = new AlertEmploy(this);

                    AlerE.AlertMegEven(
                                       Resources.GetString(Resource.String.Other_feedback_send_ok),
                                       Resources.GetString(Resource.String.ActOtherMailBoxFeedback_Edit_ComplaintType_OK),
                                       Resources.GetString(Resource.String.Popup_Indicator_Confirm),
                                       "");

                    // Only the left button gets a handler. It hides the soft keyboard from the
                    // window before calling BackAfterDelay.
                    AlerE.SetAlerBtnLeftCustomClick((ss, ee) =>
                    {
                        InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

                        BackAfterDelay();
                    });
                }
                else
                {
                    // A false result shows the same generic error as an exception does.
                    FlightTicketFun.ErrorMsg(this);
                }
            }
            catch (Exception)
            {
                // Any exception from the request or from building the success alert lands here.
                // The loading view is stopped before the generic error is shown.
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
            }
        }

        protected override void OnDestroy()
        {
            // loadingMV stays null unless a send passed validation, hence the check.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }
            base.OnDestroy();
        }
    }
}
