/*
 * Runs the order-placement screen for a flight booking. OnCreate reads the pre-order number and an
 * order model serialized as JSON from the starting intent. It fills the route and price views, the
 * contact block and a passenger list, and wires every click handler. Passenger edits and logins
 * come back through OnActivityResult under request codes 1 and 0, and each result rebuilds the
 * list adapter around the shared order field. The booking button checks the contact, every
 * passenger's Chinese name and the agreement box, then posts the order and opens either an error
 * dialog or the completion screen. The isCheck flag lets OnKeyDown swallow the back key while the
 * order request runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Com.BrinoNex.FlightTicket.ViewModels;
using BelneTec.Components.DroidUtil;
using Newtonsoft.Json;
using Android.Text;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// Locked to portrait. The activity holds a single mutable OrderModel that login results,
    /// passenger edits and the booking request all read and overwrite.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class ActOrderPlacement : BaseActivity
    {
        /// <summary>
        /// Reused for the incoming intent and for nearly every outgoing one, so any handler may
        /// overwrite it.
        /// </summary>
        private Intent intent;
        private LoadingMonthView loadingMV;
        private FlightOrderRepository flightOrderRepository;
        /// <summary>
        /// Taken from the "PreOrderNo" extra and sent as the order's logDate at booking time.
        /// </summary>
        private string preOrderNo;
        /// <summary>
        /// Raw JSON of the order as received. It is only deserialized once, in OnCreate.
        /// </summary>
        private String GetOrderModel;
        private TextView txt_order_placement_contact;
        private EditText txt_order_placement_phone;
        /// <summary>
        /// The two login prompt rows show when no member is logged in, and the phone entry row
        /// shows when one is. OnCreate and OnActivityResult switch them together.
        /// </summary>
        private LinearLayout membername, memberphone, memberphonedata;
        private ListView placement_listview;
        private string strPhone;
        private OrderModel order;
        /// <summary>
        /// True only while the booking request is in flight. OnKeyDown reads it to ignore the back
        /// key.
        /// </summary>
        private Boolean isCheck = false;

        /// <summary>
        /// Order of steps matters: order must be deserialized before the views and the passenger
        /// list use it, and the list needs its adapter before it can be measured for height.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActOrderPlacement);

            //set custom view (左側按鈕自訂)
            NavigationView viewNav = FindViewById<NavigationView>(Resource.Id.view_ActOrderPlacement_Nav);
            // The navigation view needs the activity and its texts and drawables assigned before
            // SetNavData applies them.
            viewNav._activity = this;
            viewNav._btn_left_text = Resources.GetString(Resource.String.ActOrderPlacement_Nav_Left);
            viewNav._lbl_title_text = Resources.GetString(Resource.String.ActOrderPlacement_Nav_Mid);
            viewNav._btn_mid_bgdrawable = Resources.GetDrawable(Resource.Drawable.icon_tab_service);
            viewNav._btn_right_bgdrawable = Resources.GetDrawable(Resource.Drawable.btn_nav_back_to_home);
            viewNav.SetNavData();
            viewNav.SetBtnLeftCustomClick(delegate
            {
                // A logged-in user may already have typed passenger data, so leaving first asks
                // for confirmation. Only the right button, "confirm leave", calls OnBackPressed.
                if (ThisMemberModel != null)
                {
                    AlertEmploy AlerDialog = new AlertEmploy(this);
                    AlerDialog.AlertMegEven(pTitle: "訊息", pMeg: "您的訂單尚未完成，確定要離開此頁面？", pBtnLeft: "繼續填寫", pBtnRigh: "確定離開");
                    AlerDialog.SetAlerBtnRighCustomClick(delegate { OnBackPressed(); });
                }
                else
                { Back(); }

            });
            viewNav.SetBtnRightCustomClick(delegate
            {
                AlertEmploy AlerDialog = new AlertEmploy(this);
                AlerDialog.AlertMegEven(pTitle: "訊息", pMeg: "您的訂單尚未完成，確定返回首頁？", pBtnLeft: "回到首頁", pBtnRigh: "繼續填寫");
                // Only the left button, "return home", navigates. ClearTop closes the activities
                // above an existing home screen instead of stacking another one.
                AlerDialog.SetAlerBtnLeftCustomClick(delegate { intent = new Intent(this, typeof(ActHome)); intent.AddFlags(ActivityFlags.ClearTop); StartActivity(intent); ; });
            }
             );

            // The middle button places a call to the service line.
            viewNav.SetBtnMidCustomClick(delegate { FlightTicketFun.CallBrinonexPhone(this); });

            //set loading animation
            loadingMV = new LoadingMonthView(BaseContext);
            loadingMV._activity = this;
            // The loading view is prepared and then hidden at once, so later handlers only need
            // SetStart and SetStop.
            loadingMV.SetLoading();
            loadingMV.SetStop();
            //set flightOrder data
            intent = this.Intent;
            preOrderNo = intent.GetStringExtra("PreOrderNo");
            GetOrderModel = intent.GetStringExtra("OrderModel");
            // The object created here is replaced by the deserialized order on the next line.
            order = new OrderModel();
            order = JsonConvert.DeserializeObject<OrderModel>(GetOrderModel);

            //view_activity_order_placement_go_and_return_view.
            OrderGoReturnView viewOrderGo = FindViewById<OrderGoReturnView>(Resource.Id.view_activity_order_placement_go_and_return_view);
            viewOrderGo.SetData(this, order);

            //view_activity_order_placement_money_view
            OrderMoneyView viewOrderMoney = FindViewById<OrderMoneyView>(Resource.Id.view_activity_order_placement_money_view);
            // The price view also gets the shared flight ticket model from the base activity.
            viewOrderMoney.SetData(this, order, ThisFlightTicketModel);

            //set member data

            txt_order_placement_contact = FindViewById<TextView>(Resource.Id.txt_order_placement_contact);
            txt_order_placement_phone = FindViewById<EditText>(Resource.Id.txt_order_placement_phone);

            membername = FindViewById<LinearLayout>(Resource.Id.linearlayout6);
            memberphone = FindViewById<LinearLayout>(Resource.Id.linearlayout2);
            memberphonedata = FindViewById<LinearLayout>(Resource.Id.linearlayout1);
            membername.Click += delegate
            {
                // Request code 0 marks a login round trip. OnActivityResult refreshes the contact
                // block and the first passenger when it returns.
                StartActivityForResult(typeof(ActMemberLogin), 0);
            };

            memberphone.Click += delegate
            {
                StartActivityForResult(typeof(ActMemberLogin), 0);
            };

            if (ThisMemberModel == null)
            {
                membername.Visibility = ViewStates.Visible;
                memberphone.Visibility = ViewStates.Visible;
                memberphonedata.Visibility = ViewStates.Gone;
                txt_order_placement_contact.Visibility = ViewStates.Gone;
            }
            else
            {
                membername.Visibility = ViewStates.Gone;
                memberphone.Visibility = ViewStates.Gone;
                memberphonedata.Visibility = ViewStates.Visible;
                txt_order_placement_contact.Visibility = ViewStates.Visible;
                // The contact name falls back to the English last name when the Chinese name is
                // empty.
                txt_order_placement_contact.Text = string.IsNullOrEmpty(ThisMemberModel.MemberData.MemberData.CName) ? ThisMemberModel.MemberData.MemberData.ELastName : ThisMemberModel.MemberData.MemberData.CName;
                // The member phone is stored encrypted and decrypted here for display and editing.
                txt_order_placement_phone.Text = EncryptHelper.Decrypt(ThisMemberModel.MemberData.MemberData.Phone);
                strPhone = txt_order_placement_phone.Text;
            }

            placement_listview = FindViewById<ListView>(Resource.Id.placement_listview);
            // Only adults and children are counted. For example, 2 adults and 1 child give 3
            // passenger rows.
            int PaxCount = ThisSearchModel.SheetsAdult + ThisSearchModel.SheetsChild;

            //set order.paxData
            if (order.PostOrderData.paxs.Count <= 0)
            {
                for (int i = 0; i < PaxCount; i++)
                {
                    OrderModel orderPax = new OrderModel();
                    orderPax.paxData.cname = "";
                    orderPax.paxData.enamel = "";
                    orderPax.paxData.ename = "";
                    orderPax.paxData.birth = "";
                    orderPax.paxData.etit = "";
                    order.PostOrderData.paxs.Add(orderPax.paxData);
                }
            }

            // A logged-in member becomes passenger 0. Names are upper-cased and the age code comes
            // from GetEtit. This needs at least one entry in paxs.
            if (ThisMemberModel != null)
            {
                MemberDetail member = ThisMemberModel.MemberData.MemberData;
                order.paxData.cname = member.CName;
                order.paxData.enamel = member.ELastName.ToUpper();
                order.paxData.ename = member.EFirstName.ToUpper();
                order.paxData.birth = member.Birthday;
                order.paxData.etit = GetEtit(order.paxData.birth);
                order.paxData.sex = member.Sex;
                order.PostOrderData.paxs[0] = order.paxData;

                // The adapter's first flag is true when a member is logged in and false otherwise,
                // both here and in OnActivityResult.
                placement_listview.Adapter = new OrderPlacementMemberAdaptor(this, order, true, true);
            }
            else
            {
                placement_listview.Adapter = new OrderPlacementMemberAdaptor(this, order, false, true);

            }
            // The ListView sits inside a scrolling layout, so its height is fixed to the height of
            // one measured row times the passenger count. For example, a 150-pixel row and 3
            // passengers give 450 pixels. Measuring row 0 assumes the list is not empty.
            View rowView = placement_listview.Adapter.GetView(0, null, placement_listview);
            rowView.Measure(0, 0);
            ViewGroup.LayoutParams param = placement_listview.LayoutParameters;

            //以 塔次*旅客高度 設定 ListView 可容納高度
            param.Height = rowView.MeasuredHeight * order.PostOrderData.paxs.Count;
            placement_listview.LayoutParameters = param;

            placement_listview.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
            {
                intent = new Intent();
                if (ThisMemberModel != null)
                {
                    // The tapped passenger is copied into order.paxData, and its index is passed
                    // as a string. ActOrderPaxInfo returns the whole edited order under request
                    // code 1.
                    order.paxData = order.PostOrderData.paxs[e.Position];

                    intent.PutExtra("PaxNo", e.Position.ToString());
                    intent.PutExtra("OrderModel", JsonConvert.SerializeObject(order));
                    intent.SetClass(this, typeof(ActOrderPaxInfo));
                    StartActivityForResult(intent, 1);
                }

                else
                {
                    // Without a login, tapping a passenger opens the login screen instead, under
                    // request code 0.
                    intent.SetClass(this, typeof(ActMemberLogin));
                    StartActivityForResult(intent, 0);
                }
            };

            LinearLayout orderInfo = FindViewById<LinearLayout>(Resource.Id.view_ActOrderPlacement_orderInfo);
            LinearLayout cancelTicketInfo = FindViewById<LinearLayout>(Resource.Id.view_ActOrderPlacement_cancelTicketInfo);

            // Nothing is fetched here. A fixed notice page address is passed as "BuyKnow" to
            // ActOrderMustKnow, and the loading view is shown only briefly.
            orderInfo.Click += async delegate
            {
                string notifyText;
                NorriMexAppRepository repMobile = new NorriMexAppRepository();

                loadingMV.SetStart();
                try
                {
                    notifyText = "http://www.agency.example/info/notice/otherinfo/intlticketinfo_min.asp";

                    intent = new Intent();
                    intent.SetClass(this, typeof(ActOrderMustKnow));
                    intent.PutExtra("BuyKnow", notifyText);
                    loadingMV.SetStop();
                    StartActivity(intent);
                }
                catch (Exception ex)
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                }
            };

            cancelTicketInfo.Click += async delegate
            {
                string ticketRule;
                string ticketRule_ALL;

                FlightOrderRepository ruleRepository = new FlightOrderRepository();

                loadingMV.SetStart();
                try
                {
                    // The fare rule is fetched twice for the same product and price numbers, once
                    // with the flag false and once with true. The two calls run one after the
                    // other and fill "TicketRule" and "TicketRule_ALL".
                    ticketRule = await ruleRepository.FUNGetTicketRule(order.PreOrderData.prodno, order.PreOrderData.prcno, false);
                    ticketRule_ALL = await ruleRepository.FUNGetTicketRule(order.PreOrderData.prodno, order.PreOrderData.prcno, true);

                    intent = new Intent();
                    intent.SetClass(this, typeof(ActOrderTicketRule));
                    intent.PutExtra("TicketRule", ticketRule);
                    intent.PutExtra("TicketRule_ALL", ticketRule_ALL);
                    loadingMV.SetStop();
                    StartActivity(intent);

                }
                catch (Exception ex)
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                }

            };

            CheckBox chk_order_placement_agree = FindViewById<CheckBox>(Resource.Id.chk_order_placement_agree);
            LinearLayout ll_order_placement_agree = FindViewById<LinearLayout>(Resource.Id.ll_order_placement_agree);
            Button btn_order_placement_bookings = FindViewById<Button>(Resource.Id.btn_order_placement_bookings);

            // Tapping anywhere on the agreement row toggles the checkbox through PerformClick.
            ll_order_placement_agree.Click += delegate
            {
                chk_order_placement_agree.PerformClick();
            };

            // strPhone follows the field on focus changes. The booking handler reads the field
            // text directly.
            txt_order_placement_phone.FocusChange += delegate
            {
                strPhone = txt_order_placement_phone.Text;
            };

            btn_order_placement_bookings.Click += async delegate
            {
                List<BannerModel> bannerModel = null;
                List<PromoteModel> promoteModel = null;

                // isCheck is set before validation, so each early return below resets it to false
                // so that the back key works again.
                isCheck = true;
                loadingMV.isCheck = isCheck;
                FlightOrderRepository orderRepository = new FlightOrderRepository();
                // Checks run in this order: contact logged in, contact phone not empty, every
                // passenger's Chinese name, then the agreement box. The first failure shows its
                // message and stops.
                if (ThisMemberModel == null)
                {
                    isCheck = false;
                    AlertEmploy.AlertMeg(this, "錯誤", "尚未輸入聯絡人資訊", "");
                    return;
                }
                else if (txt_order_placement_phone.Text == "")
                {
                    isCheck = false;
                    AlertEmploy.AlertMeg(this, "錯誤", "聯絡人資料 電話未輸入", "");
                    return;
                }

                else
                {
                    for (int i = 0; i < order.PostOrderData.paxs.Count; i++)
                    {
                        pax paxData = order.PostOrderData.paxs[i];
                        // Only cname is checked. An empty name on passenger 0 reports a missing
                        // Chinese name, and on any later passenger a missing traveler record. For
                        // example, with 3 passengers and the second empty, the loop stops at i =
                        // 1.
                        if (i == 0)
                        {
                            if (string.IsNullOrEmpty(paxData.cname))
                            {
                                isCheck = false;
                                AlertEmploy.AlertMeg(this, "錯誤", "中文姓名未輸入", "");
                                return;
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(paxData.cname))
                            {
                                isCheck = false;
                                AlertEmploy.AlertMeg(this, "錯誤", "尚未輸入旅客資訊", "");
                                return;
                            }
                        }
                    }
                    if (!chk_order_placement_agree.Checked)
                    {
                        isCheck = false;
                        AlertEmploy.AlertMeg(this, "錯誤", "尚未閱讀並同意購票須知及票價規則", "");
                        return;
                    }

                    //開啟loading動畫
                    loadingMV.SetStart();

                    try
                    {
                        // Passenger 0 gets the member's email and decrypted stored phone. The
                        // contact phone is instead taken from the editable field, so the two can
                        // differ.
                        order.PostOrderData.paxs[0].email = ThisMemberModel.MemberData.MemberData.EMail;
                        order.PostOrderData.paxs[0].mtel = EncryptHelper.Decrypt(ThisMemberModel.MemberData.MemberData.Phone);
                        order.PostOrderData.logDate = preOrderNo;
                        order.PostOrderData.wor00conEmail = ThisMemberModel.MemberData.MemberData.EMail;
                        order.PostOrderData.wor00conMtel = txt_order_placement_phone.Text;
                        order.PostOrderData.wor00conName = string.IsNullOrEmpty(ThisMemberModel.MemberData.MemberData.CName) ? ThisMemberModel.MemberData.MemberData.ELastName : ThisMemberModel.MemberData.MemberData.CName;
                        // The account is used as stored here, while the sales lookup below passes
                        // the decrypted account.
                        order.PostOrderData.wor00Idno = ThisMemberModel.MemberData.MemberData.Account;
                        order.PostOrderData.wor00ordrin1 = "A4";
                        // Sales data cached on the member model is reused. Otherwise it is fetched
                        // once for this order.
                        if (ThisMemberModel.OrderSaleData == null)
                        {
                            order.PostOrderData.wor00Sales = await orderRepository.FUNGetAppOrderSales(EncryptHelper.Decrypt(ThisMemberModel.MemberData.MemberData.Account));
                        }
                        else
                        {
                            order.PostOrderData.wor00Sales = ThisMemberModel.OrderSaleData;
                        }
                        PostOrderReturnData returnData = await orderRepository.FUNsetTktWebOrder(order.PostOrderData);

                        // isCheck is cleared once the request returns, here and in the catch below,
                        // so the back key is blocked only while it runs.
                        isCheck = false;
                        loadingMV.SetStop();
                        // A null sOrdr counts as failure, and the dialog shows the repository's
                        // ErrTitle and ErrMsg. "Close" returns to the search screen with a
                        // "Placement" extra and ClearTop, and the other button calls the service
                        // line.
                        if (returnData.sOrdr == null)
                        {
                            AlertEmploy AlerDialog = new AlertEmploy(this);
                            AlerDialog.AlertMegEven(pTitle: orderRepository.ErrTitle, pMeg: orderRepository.ErrMsg, pBtnLeft: "關閉", pBtnRigh: "撥打電話");
                            AlerDialog.SetAlerBtnLeftCustomClick((ss, ee) =>
                            {
                                intent = new Intent();
                                intent.SetClass(this, typeof(ActTicketSearch));
                                intent.PutExtra("Placement", "Placement");
                                intent.AddFlags(ActivityFlags.ClearTop);
                                this.StartActivity(intent);
                            });
                            AlerDialog.SetAlerBtnRighCustomClick((ss, ee) => { FlightTicketFun.CallBrinonexPhone(this);; });

                        }
                        else
                        {
                            // On success the full order is loaded by the returned year and order
                            // number. The banner and promotion lists are then fetched, and all
                            // three are passed as JSON to ActOrderComplete.
                            loadingMV.SetStart();
                            flightOrderRepository = new FlightOrderRepository();
                            order.Order = await flightOrderRepository.FUNGetTktWebOrder(returnData.sYear, returnData.sOrdr, ThisMemberModel.MemberData.MemberData.Account, "ZH_TW");

                            // banner
                            var spcode = "6";
                            bannerModel = await LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.初版機票, spcode);

                            //promote
                            promoteModel = await LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.初版機票);

                            loadingMV.SetStop();
                            intent = new Intent();
                            intent.SetClass(this, typeof(ActOrderComplete));
                            intent.PutExtra("OrderModel", JsonConvert.SerializeObject(order));
                            intent.PutExtra("BannerModel", JsonConvert.SerializeObject(bannerModel));
                            intent.PutExtra("PromoteModel", JsonConvert.SerializeObject(promoteModel));
                            StartActivity(intent);
                        }
                    }
                    catch (Exception ex)
                    {
                        isCheck = false;
                        loadingMV.SetStop();
                        AlertEmploy AlerDialog = new AlertEmploy(this);
                        AlerDialog.AlertMegEven(pTitle: "訂位失敗", pMeg: "連線中斷或不穩\n請重新搜尋，或電洽服務人員", pBtnLeft: "關閉", pBtnRigh: "撥打電話");
                        AlerDialog.SetAlerBtnRighCustomClick((ss, ee) => { FlightTicketFun.CallBrinonexPhone(this);; });

                        AlerDialog.SetAlerBtnLeftCustomClick((ss, ee) =>
                        {
                            intent = new Intent();
                            intent.SetClass(this, typeof(ActTicketSearch));
                            intent.PutExtra("Placement", "Placement");
                            intent.AddFlags(ActivityFlags.ClearTop);
                            this.StartActivity(intent);
                        });
                    }
                }

            };
        }

        /// <summary>
        /// Returns the passenger age code as "M", "C" or "I", from GetAdultChild with the birth
        /// date and the first segment's flight date. Both dates must be in yyyyMMdd form, or
        /// ParseExact throws. An empty birth date, or any other age type, gives "".
        /// </summary>
        private string GetEtit(string birth)
        {
            if (!string.IsNullOrEmpty(birth))
            {
                EnumAgeType AdAge = FlightTicketFun.GetAdultChild(DateTime.ParseExact(birth, "yyyyMMdd", null), DateTime.ParseExact(order.PreOrderData.segments[0].fdate, "yyyyMMdd", null));
                switch (AdAge)
                {
                    case EnumAgeType.Adult:
                        return "M";
                    case EnumAgeType.Child:
                        return "C";
                    case EnumAgeType.Infant:
                        return "I";
                }
            }
            return "";
        }

        /// <summary>
        /// Request code 0 comes back from login or logout and is handled whatever the result code.
        /// The current member state decides which contact rows show.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // 登入
            if (requestCode == 0)
            {

                // 按修改登出
                if (ThisMemberModel == null)
                {
                    membername.Visibility = ViewStates.Visible;
                    memberphone.Visibility = ViewStates.Visible;
                    memberphonedata.Visibility = ViewStates.Gone;
                    txt_order_placement_contact.Visibility = ViewStates.Gone;
                    placement_listview.Adapter = new OrderPlacementMemberAdaptor(this, order, false, true);
                }
                else
                {
                    membername.Visibility = ViewStates.Gone;
                    memberphone.Visibility = ViewStates.Gone;
                    memberphonedata.Visibility = ViewStates.Visible;
                    txt_order_placement_contact.Visibility = ViewStates.Visible;
                    txt_order_placement_contact.Text = string.IsNullOrEmpty(ThisMemberModel.MemberData.MemberData.CName) ? ThisMemberModel.MemberData.MemberData.ELastName : ThisMemberModel.MemberData.MemberData.CName;
                    txt_order_placement_phone.Text = EncryptHelper.Decrypt(ThisMemberModel.MemberData.MemberData.Phone);
                    // After login the phone field gets its hint and a 20-character limit. The
                    // member then replaces passenger 0, in the same way as in OnCreate.
                    txt_order_placement_phone.Hint = Resources.GetString(Resource.String.ActMemberInfo_Input_etPhone_hint);
                    InputFilterLengthFilter LengthFilter = new InputFilterLengthFilter(20);
                    txt_order_placement_phone.SetFilters(new IInputFilter[] { LengthFilter });
                    MemberDetail member = ThisMemberModel.MemberData.MemberData;
                    order.paxData.cname = member.CName;
                    order.paxData.enamel = member.ELastName.ToUpper();
                    order.paxData.ename = member.EFirstName.ToUpper();
                    order.paxData.birth = member.Birthday;
                    order.paxData.etit = GetEtit(order.paxData.birth);
                    order.paxData.sex = member.Sex;
                    order.PostOrderData.paxs[0] = order.paxData;
                    placement_listview.Adapter = new OrderPlacementMemberAdaptor(this, order, true, true);
                }

            }
            else if (requestCode == 1 && resultCode == Result.Ok)
            {
                //pax->旅客資料
                intent = data;

                string GetPaxModel = intent.GetStringExtra("OrderModel");
                order = JsonConvert.DeserializeObject<OrderModel>(GetPaxModel);
                placement_listview.Adapter = new OrderPlacementMemberAdaptor(this, order, true, true);
            }

        }

        /// <summary>
        /// While a booking request runs, the back key is consumed and does nothing. Otherwise a
        /// logged-in user also gets the leave confirmation, and the key still goes on to the base
        /// handling.
        /// </summary>
        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                if (isCheck)
                {
                    return true;
                }
                else
                {
                    if (ThisMemberModel != null)
                    {
                        AlertEmploy AlerDialog = new AlertEmploy(this);
                        AlerDialog.AlertMegEven(pTitle: "訊息", pMeg: "您的訂單尚未完成，確定要離開此頁面？", pBtnLeft: "繼續填寫", pBtnRigh: "確定離開");
                        AlerDialog.SetAlerBtnRighCustomClick(delegate { OnBackPressed(); });
                    }
                }
            }
            return base.OnKeyDown(keyCode, e);
        }

        /// <summary>
        /// The loading dialog is dismissed before destruction so it is not left attached to a
        /// finished activity.
        /// </summary>
        protected override void OnDestroy()
        {
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }

            base.OnDestroy();
        }

    }



}
