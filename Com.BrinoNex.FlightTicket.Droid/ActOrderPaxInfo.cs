/*
 * Edits one passenger of an order. OnCreate deserializes the OrderModel JSON and the passenger
 * index from the intent, pre-fills the Chinese name, passport surname and given name, birth date
 * and title from order.paxData, and wires up the next button. On tap, the fields are checked in a
 * fixed order and the first failure shows an alert and stops. The birth date, measured against the
 * first segment's departure date, then makes the passenger an adult or a child, and the order's
 * adult and child counts are checked against the booked numbers. When every check passes, the
 * values are written into PostOrderData.paxs at that index and the whole order is returned as a
 * JSON result before the screen goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;
using System.Text.RegularExpressions;

using Newtonsoft.Json;

using BelneTec.Components.DroidUtil;

using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// NoHistory keeps this screen off the back stack once the user leaves it.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class ActOrderPaxInfo : BaseActivity
    {
        private Intent intent;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Order_pax_info_activity_main);

            NavigationView mv_nav = FindViewById<NavigationView>(Resource.Id.navigationView_order_pax_info);
            mv_nav._activity = this;
            mv_nav._btn_left_text = this.Resources.GetString(Resource.String.navigation_back_btn_text);
            mv_nav._lbl_title_text = this.Resources.GetString(Resource.String.navigation_order_pax_info_btn_text);
            mv_nav.SetNavData();
            mv_nav.SetBtnLeftCustomClick(delegate
            {
                //隱藏鍵盤
                Android.Views.InputMethods.InputMethodManager mim = (Android.Views.InputMethods.InputMethodManager)this.GetSystemService(Context.InputMethodService);
                // Hides the soft keyboard so it does not stay open after the screen closes.
                mim.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

                this.Back();
            });

            intent = this.Intent;

            string pData = intent.GetStringExtra("OrderModel");
            string pPaxNo = intent.GetStringExtra("PaxNo");
            // Index into PostOrderData.paxs that the form edits. int.Parse throws if the "PaxNo"
            // extra is missing or not numeric.
            int PaxNo = int.Parse(pPaxNo);

            OrderModel order = new OrderModel();
            order = JsonConvert.DeserializeObject<OrderModel>(pData);

            TextBoxMonthView pax_info_chname = FindViewById<TextBoxMonthView>(Resource.Id.order_pax_info_chname);
            TextBoxEnnameView pax_info_enname = FindViewById<TextBoxEnnameView>(Resource.Id.order_pax_info_enname);
            TextBoxMonthView pax_info_birthdate = FindViewById<TextBoxMonthView>(Resource.Id.order_pax_info_birthdate);
            Spinner spinner_order_pax_info_title = FindViewById<Spinner>(Resource.Id.spinner_order_pax_info_title);

            //設定中文姓名
            pax_info_chname._activity = this;
            pax_info_chname._lbl_title_text = @"中文姓名";
            pax_info_chname._txt_data_hint = "例如：張小美";
            pax_info_chname._txt_data_Maxlength = 20;
            // The form is pre-filled from order.paxData, but on save it writes to
            // order.PostOrderData.paxs[PaxNo].
            pax_info_chname._txt_data_text = order.paxData.cname;
            pax_info_chname.SetTextBoxData();

            //設定英文姓名
            pax_info_enname._activity = this;
            pax_info_enname._lbl_title_text = @"護照英文姓名";
            pax_info_enname._txt_data1_hint = "LastName(姓)例如： CHANG";
            pax_info_enname._txt_data1_Maxlength = 20;
            pax_info_enname._txt_data2_hint = "FirstName(名)例如： HSIAOMI";
            pax_info_enname._txt_data2_Maxlength = 20;
            // ToUpper is called on enamel and ename directly, so both must be non-null in the
            // incoming JSON.
            pax_info_enname._txt_data1_text = order.paxData.enamel.ToUpper();
            pax_info_enname._txt_data2_text = order.paxData.ename.ToUpper();
            pax_info_enname.SetTextBoxData();

            //設定生日
            pax_info_birthdate._activity = this;
            pax_info_birthdate._lbl_title_text = @"生日";
            pax_info_birthdate._txt_data_hint = "YYYYMMDD";
            pax_info_birthdate._txt_data_text = order.paxData.birth;
            // Eight characters matches the yyyyMMdd form that DateTime.ParseExact needs in the
            // click handler, for example 19900215.
            pax_info_birthdate._txt_data_Maxlength = 8;
            pax_info_birthdate.SetTextBoxCellTypePhone();

            // Position 0 is a placeholder that the click handler rejects. Positions 1 and 2 map to
            // sex M and F, both when pre-filling and when saving.
            List<string> Title_List = new List<string>
            {
                "請選擇",
                "先生",
                "小姐"
            };

            var adapter = new ArrayAdapter<String>(this, Resource.Layout.spinner_item_1, Resource.Id.order_placement_sp_tv, Title_List.ToArray());
            adapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item_1);

            spinner_order_pax_info_title.Adapter = adapter;

            // Any other sex value, including null or empty, selects the placeholder, so the user
            // must pick a title.
            switch (order.paxData.sex)
            {
                case "M":
                    spinner_order_pax_info_title.SetSelection(1);
                    break;
                case "F":
                    spinner_order_pax_info_title.SetSelection(2);
                    break;
                default:
                    spinner_order_pax_info_title.SetSelection(0);
                    break;
            }

            Button btn_order_pax_info_next = FindViewById<Button>(Resource.Id.btn_order_pax_info_next);
            btn_order_pax_info_next.Click += (sender, e) =>
            {

                // Each check below ends in return, so the first failing field is the only one
                // reported and the order is left unchanged.
                if (string.IsNullOrEmpty(pax_info_chname.GetValue))
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "中文姓名未輸入", "");
                    return;
                }
                else if (Regex.IsMatch(pax_info_chname.GetValue, @"[\W_]+"))
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "中文姓名輸入錯誤", "");
                    return;
                }
                else if (string.IsNullOrEmpty(pax_info_enname.GetValue2) || string.IsNullOrEmpty(pax_info_enname.GetValue1))
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "護照英文姓或名未輸入", "");
                    return;
                }
                else if (pax_info_enname.GetValue1.Length > 20)
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "英文姓請輸入長度介於 1 和 20 之間的字串", "");
                    return;
                }
                else if (!Regex.IsMatch(pax_info_enname.GetValue1, "^[A-Za-z]+$"))
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "英文姓僅可輸入字母", "");
                    return;
                }
                else if (pax_info_enname.GetValue2.Length > 20)
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "英文名請輸入長度介於 1 和 20 之間的字串", "");
                    return;
                }
                else if (!Regex.IsMatch(pax_info_enname.GetValue2, "^[A-Za-z]+$"))
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "英文名僅可輸入字母", "");
                    return;
                }
                else if (spinner_order_pax_info_title.SelectedItemPosition == 0)
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "尚未選擇稱謂", "");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(pax_info_birthdate.GetValue))
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "出生日期未輸入", "");
                    return;
                }
                else if (!LionMemberRepository.ConvertStringToDateTime(pax_info_birthdate.GetValue).HasValue)
                {
                    AlertEmploy.AlertMeg(this, "旅客資訊錯誤", "出生日期請輸入正確的日期", "");
                    return;
                }
                else
                {

                    //會員中心進入就會有資料，第一筆為登入者本人
                    // Only the member's own entry is filled early, so it is not counted as a new
                    // passenger below; any other entry with an empty name still is.
                    if (PaxNo == 0 && string.IsNullOrEmpty(order.PostOrderData.paxs[0].cname))
                    {
                        order.PostOrderData.paxs[PaxNo].cname = pax_info_chname.GetValue;
                    }

                    var countM = 0; //今稱謂有 M 的數量
                    var countC = 0; //今稱謂有 C 的數量
                    var countCHD = 0; //今稱謂有 CHD 的數量
                    // Booked adult and child counts from the pre-order. int.Parse throws if act1
                    // or act2 is not numeric.
                    var Only_act1 = int.Parse(order.PreOrderData.act1); //成人
                    var Only_act2 = int.Parse(order.PreOrderData.act2); //小孩
                    var showAgeType = string.Empty; //顯示用戶的身分類別
                    #region --SearchEnumAgeType
                    // Age is judged on the first segment's departure date, not today. Both strings
                    // must be exact yyyyMMdd, or ParseExact throws FormatException.
                    EnumAgeType AdultChild = FlightTicketFun.GetAdultChild(DateTime.ParseExact(pax_info_birthdate.GetValue, @"yyyyMMdd", null), DateTime.ParseExact(order.PreOrderData.segments[0].fdate, @"yyyyMMdd", null));
                    #endregion
                    #region bind paxData
                    // These counts include the entry being edited at PaxNo, which is why the
                    // branches below subtract its old type or add it when it is new. Contains
                    // means any etit holding the letter is counted, and an empty etit is not.
                    countM = order.PostOrderData.paxs.Count(p => p.etit.Contains("M"));
                    countC = order.PostOrderData.paxs.Count(p => p.etit.Contains("C"));

                    // An infant sets no showAgeType. countCHD only flags that case for the branch
                    // below.
                    switch (AdultChild)
                    {
                        case EnumAgeType.Adult:
                            showAgeType = "M";
                            break;
                        case EnumAgeType.Child:
                            showAgeType = "C";
                            break;
                        case EnumAgeType.Infant:
                            countCHD += 1;
                            break;
                    }

                    // An infant is never saved: both branches alert and return. The passenger's
                    // own old type is removed first so the count reflects the other entries. For
                    // example, with act2 = 1 and no other "C" entry, countC is 0 < 1 and the
                    // child-age message is shown.
                    if (countCHD > 0) //是嬰兒票模式（日期邏輯本來就有藏嬰兒票）
                    {
                        if (order.PostOrderData.paxs[PaxNo].etit == "C") //原本是小孩票
                        {
                            countC -= 1;
                        }
                        if (order.PostOrderData.paxs[PaxNo].etit == "M") //原本是成人票
                        {
                            countM -= 1;
                        }
                        if (countC < Only_act2) //小孩票
                        {
                            AlertEmploy.AlertMeg(this, "提醒您", "以出發日" + order.PreOrderData.segments[0].fdate + "為限，小孩票年齡需介於2~12歲之間", "");
                            return;
                        }
                        else //成人票
                        {
                            AlertEmploy.AlertMeg(this, "提醒您", "以出發日" + order.PreOrderData.segments[0].fdate + "為限，成人票年齡需大於12歲", "");
                            return;
                        }
                    }
                    else if (showAgeType == "M")
                    {
                        // An empty cname marks a new entry, which adds one adult. An existing
                        // child switching to adult moves one from countC to countM, and an
                        // existing adult leaves the counts as they are. For example, act1 = 2 with
                        // two "M" entries plus a new adult gives 3 > 2, so an alert is shown and
                        // nothing is saved.
                        if (order.PostOrderData.paxs[PaxNo].cname == "") //新增
                        {
                            countM += 1;
                        }
                        else
                        {
                            if (order.PostOrderData.paxs[PaxNo].etit == "C") //修改體系   
                            {
                                countC -= 1;
                                countM += 1;
                            }
                        }

                        if (countM > Only_act1)
                        {
                            AlertEmploy.AlertMeg(this, "提醒您", "以出發日" + order.PreOrderData.segments[0].fdate + "為限，小孩票年齡需介於2~12歲之間", "");
                            return;
                        }
                    }
                    else if (showAgeType == "C")
                    {
                        // This mirrors the adult branch. A new entry adds a child, an adult
                        // switching to child moves one count over, and the result must not exceed
                        // act2.
                        if (order.PostOrderData.paxs[PaxNo].cname == "") //新增
                        {
                            countC += 1;
                        }
                        else
                        {
                            if (order.PostOrderData.paxs[PaxNo].etit == "M") //修改體系   
                            {
                                countM -= 1;
                                countC += 1;
                            }
                        }
                        if (countC > Only_act2)
                        {
                            AlertEmploy.AlertMeg(this, "提醒您", "以出發日" + order.PreOrderData.segments[0].fdate + "為限，成人票年齡需大於12歲", "");
                            return;
                        }
                    }
                    #endregion

                    // Position 0 cannot reach this point because it was rejected above, so sex is
                    // always M or F here.
                    switch (spinner_order_pax_info_title.SelectedItem.ToString())
                    {
                        case "先生":
                            order.PostOrderData.paxs[PaxNo].sex = "M";
                            break;
                        case "小姐":
                            order.PostOrderData.paxs[PaxNo].sex = "F";
                            break;
                    }

                    // Stores the age type worked out above: M for an adult, C for a child.
                    order.PostOrderData.paxs[PaxNo].etit = showAgeType;
                    order.PostOrderData.paxs[PaxNo].birth = pax_info_birthdate.GetValue;
                    order.PostOrderData.paxs[PaxNo].cname = pax_info_chname.GetValue;
                    // Names are stored in upper case, matching the upper-casing used when the form
                    // is pre-filled.
                    order.PostOrderData.paxs[PaxNo].enamel = pax_info_enname.GetValue1.ToUpper();
                    order.PostOrderData.paxs[PaxNo].ename = pax_info_enname.GetValue2.ToUpper();

                    intent = new Intent();
                    intent.SetClass(this, typeof(ActOrderPlacement));

                    // The whole order, with this passenger updated, goes back as JSON under the
                    // same "OrderModel" key it arrived with.
                    intent.PutExtra("OrderModel", JsonConvert.SerializeObject(order));

                    SetResult(Android.App.Result.Ok, intent);
                    
                    //隱藏鍵盤
                    Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)this.GetSystemService(Context.InputMethodService);
                    // Hides the keyboard before leaving, as the back button does.
                    imm.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);

                    this.Back();

                }

            };

            TextView order_pax_info_message_text = FindViewById<TextView>(Resource.Id.order_pax_info_message_text);
            string messageText = this.Resources.GetString(Resource.String.order_pax_info_message);
            SpannableString messageSpan = new SpannableString(messageText);
            // The indices are tied to the text of order_pax_info_message. Characters 2 through 12
            // (the end index 13 is exclusive) get the underline and the red colour, so changing
            // that string moves the highlight.
            messageSpan.SetSpan(new UnderlineSpan(), 2, 13, SpanTypes.ExclusiveExclusive);
            messageSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#e74c3c")), 2, 13, SpanTypes.ExclusiveExclusive);
            order_pax_info_message_text.SetText(messageSpan, TextView.BufferType.Spannable);
        }
    }
}
