/*
 * Shows the flight results held in BaseActivity's shared static models as a sortable list, and
 * turns a tapped row into a pre-order. OnCreate fills the header from ThisSearchModel. It sorts
 * ThisFlightTicketModel.FlightSegmentList by total price, binds it to TicketListAdaptor and wires
 * the price, time and filter buttons, which reorder that same list in place. The flags isMoney,
 * isTime and selectMorT record the chosen sort so that OnActivityResult can apply it again when
 * the filter screen returns. Tapping a row posts the pre-order, fetches the add-amount data and
 * hands the serialized OrderModel and pre-order number to ActOrderPlacement.
 */
namespace Com.BrinoNex.FlightTicket.Droid
{
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Text;
    using Android.Text.Style;
    using Android.Views;
    using Android.Widget;
    using Com.BrinoNex.FlightTicket.Model;
    using Com.BrinoNex.FlightTicket.ViewModels;
    using Java.Lang;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActTicketList : BaseActivity
    {
        /// <summary>
        /// Used by the home button handler; the row click handler declares its own local Intent
        /// instead.
        /// </summary>
        Intent intent;

        //初始化物件
        FlightTicketModel flightTicketModel = new FlightTicketModel();
        FlightOrderRepository flightOrderRepository = new FlightOrderRepository();
        FlightSearchRepository flightsearchRepo = new FlightSearchRepository();
        TicketListAdaptor flightTicketAdapter;
        ListBelowBtn BelowBtn;
        ListView ListView_list;
        LoadingMonthView loadingMV;
        LinearLayout layout_ticket_list_top;
        LinearLayout layout_no_data;
        LinearLayout layout_list_content;
        /// <summary>
        /// These are static, so they outlive this activity instance; both back paths (left nav
        /// button and hardware back key) reset all three to 0 along with the airline filter.
        /// </summary>
        public static int Page = 0;
        public static int PageItem = 0;
        public static int FilterPos = 0;
        /// <summary>
        /// Sort state: selectMorT is true while price is the active sort and false for time.
        /// isMoney true means the list is ascending by price and the next price tap sorts
        /// descending. isTime true means ascending by time and the next time tap sorts descending.
        /// The starting values match the ascending price sort done in OnCreate.
        /// </summary>
        bool isTime = false;
        bool isMoney = true;
        bool selectMorT = true;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.layout_ticket_list);

            NavigationView Nav = FindViewById<NavigationView>(Resource.Id.Navigation01);

            Nav._activity = this;
            Nav._btn_left_text = Resources.GetString(Resource.String.NavFilterBack);
            Nav._lbl_title_text = Resources.GetString(Resource.String.NavProductInquiry);
            Nav._btn_mid_bgdrawable = Resources.GetDrawable(Resource.Drawable.nav_calling_icon);
            Nav._btn_right_bgdrawable = Resources.GetDrawable(Resource.Drawable.nav_home_icon);

            Nav.SetNavData();

            // Clears the airline filter and the static paging fields before leaving, so the next
            // visit starts unfiltered.
            Nav.SetBtnLeftCustomClick((sender, e) =>
            {
                BaseActivity.ThisSearchModel.TicketFilter_AirLine = null;
                Page = 0;
                PageItem = 0;
                FilterPos = 0;
                OnBackPressed();
            });

            Nav.SetBtnRightCustomClick((sender, e) =>
            {
                // ClearTop brings back an existing ActHome and finishes the activities above it,
                // including this one, instead of stacking a new home screen.
                intent = new Intent(this, typeof(ActHome));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            });

            Nav.SetBtnMidCustomClick((sender, e) =>
            {
                FlightTicketFun.CallBrinonexPhone(this);
            });

            //宣告
            layout_ticket_list_top = FindViewById<LinearLayout>(Resource.Id.layout_ticket_list_top);
            layout_list_content = FindViewById<LinearLayout>(Resource.Id.layout_list_content);
            BelowBtn = FindViewById<ListBelowBtn>(Resource.Id.BelowBtn);
            layout_no_data = FindViewById<LinearLayout>(Resource.Id.layout_no_data);
            LinearLayout layout_call = FindViewById<LinearLayout>(Resource.Id.layout_call);  //下方撥打電話

            TextView txt_depart_start = FindViewById<TextView>(Resource.Id.txt_depart_start);
            TextView txt_depart_end = FindViewById<TextView>(Resource.Id.txt_depart_end);
            LinearLayout layout_ticket_list_go_back = FindViewById<LinearLayout>(Resource.Id.layout_ticket_list_go_back);
            LinearLayout layout_ticket_list_adult_and_child = FindViewById<LinearLayout>(Resource.Id.layout_ticket_list_adult_and_child);
            TextView txt_go_date = FindViewById<TextView>(Resource.Id.txt_go_date);
            TextView txt_back_date = FindViewById<TextView>(Resource.Id.txt_back_date);
            TextView txt_adult = FindViewById<TextView>(Resource.Id.txt_adult);
            TextView txt_single_date = FindViewById<TextView>(Resource.Id.txt_single_date);
            TextView txt_child = FindViewById<TextView>(Resource.Id.txt_child);
            TextView txtTelephone = FindViewById<TextView>(Resource.Id.txt_call);
            ListView_list = FindViewById<ListView>(Resource.Id.list);

            //自動換行＋底線
            string strAutochange = Resources.GetString(Resource.String.ticketListTitle);
            SpannableString strUnderline = new SpannableString(strAutochange);
            // Both spans cover characters 0 to 10, so the ticketListTitle string must be at least
            // 11 characters long or SetSpan throws.
            strUnderline.SetSpan(new UnderlineSpan(), 0, 11, SpanTypes.ExclusiveExclusive);
            strUnderline.SetSpan(new ForegroundColorSpan(Android.Graphics.Color.ParseColor("#FF422F")), 0, 11, SpanTypes.ExclusiveExclusive);
            txtTelephone.SetText(strUnderline, TextView.BufferType.Spannable);

            //搜尋中的畫面
            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();
            //總表=null
            if (BaseActivity.ThisFlightTicketModel.FlightSegmentList == null)
            {
                layout_ticket_list_top.Visibility = ViewStates.Gone;
                BelowBtn.Visibility = ViewStates.Gone;
                layout_no_data.Visibility = ViewStates.Visible;
                ListView_list.Visibility = ViewStates.Gone;
            }
            //打電話快速鍵
            layout_call.Click += (sender, e) =>
            {
                FlightTicketFun.CallBrinonexPhone(this);
            };

            //航班往返及引擎切換時塞定案文字
            txt_depart_start.Text = BaseActivity.ThisSearchModel.GoCityLine.code + " " + BaseActivity.ThisSearchModel.GoCityLine.name;
            txt_depart_end.Text = BaseActivity.ThisSearchModel.ArrCityLine.code + " " + BaseActivity.ThisSearchModel.ArrCityLine.name;
            // FlightType "0" is one-way and fills the single date and txt_child. "1" is round trip
            // and fills both dates and txt_adult. Any other value leaves these views as the layout
            // file defines them.
            switch (BaseActivity.ThisSearchModel.FlightType)
            {
                case "0":
                    {
                        //單趟班
                        layout_ticket_list_go_back.Visibility = ViewStates.Gone;
                        layout_ticket_list_adult_and_child.Visibility = ViewStates.Visible;
                        // The Replace strips that character from the culture's abbreviated weekday
                        // name, so only the short day name sits inside the parentheses after the
                        // date.
                        txt_single_date.Text = BaseActivity.ThisSearchModel.GoDepDate.ToString("yyyy/MM/dd") + "(" + BaseActivity.ThisSearchModel.GoDepDate.ToString("ddd").Replace("週", "") + ")";
                        // The child count appears only when nonzero: 2 adults and 1 child show
                        // both counts, while 2 adults and 0 children show only the adult count.
                        if (BaseActivity.ThisSearchModel.SheetsChild != 0)
                        {
                            txt_child.Text = "成人" + BaseActivity.ThisSearchModel.SheetsAdult + "位 小孩" + BaseActivity.ThisSearchModel.SheetsChild + "位";
                        }
                        else
                        {
                            txt_child.Text = "成人" + BaseActivity.ThisSearchModel.SheetsAdult + "位";
                        }
                    }
                    break;
                case "1":
                    {
                        //來回班
                        layout_ticket_list_go_back.Visibility = ViewStates.Visible;
                        layout_ticket_list_adult_and_child.Visibility = ViewStates.Gone;
                        txt_go_date.Text = BaseActivity.ThisSearchModel.GoDepDate.ToString("yyyy/MM/dd") + "(" + BaseActivity.ThisSearchModel.GoDepDate.ToString("ddd").Replace("週", "") + ")";
                        txt_back_date.Text = BaseActivity.ThisSearchModel.ReturnDepDate.ToString("yyyy/MM/dd") + "(" + BaseActivity.ThisSearchModel.ReturnDepDate.ToString("ddd").Replace("週", "") + ")";
                        if (BaseActivity.ThisSearchModel.SheetsChild == 0)
                        {
                            txt_adult.Text = "成人" + BaseActivity.ThisSearchModel.SheetsAdult + "位";
                        }
                        else
                        {
                            txt_adult.Text = "成人" + BaseActivity.ThisSearchModel.SheetsAdult + "位 小孩" + BaseActivity.ThisSearchModel.SheetsChild + "位";
                        }
                    }
                    break;
            }


            if (BaseActivity.ThisFlightTicketModel.FlightSegmentList != null)
            {
                // Orders by total price (fare + Q tax + tax), breaking ties by outbound then
                // return departure time. For example, 1000+200+300 = 1500 sorts after 1400+0+50 =
                // 1450.
                BaseActivity.ThisFlightTicketModel.FlightSegmentList = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderBy(ob => ob.EquivFareAmount + ob.TotalQTaxAmount + ob.TotalTaxAmount).ThenBy(ob => ob.FlightSegInfo.GoDepTime).ThenBy(ob => ob.FlightSegInfo.ReturnDepTime).ToList();
            }
            
            //塞Adaptor
            flightTicketAdapter = new TicketListAdaptor(this, BaseActivity.ThisFlightTicketModel, BaseActivity.ThisSearchModel.FlightType);
            ListView_list.Adapter = flightTicketAdapter;
            // The handler is async: it shows the loading view, and any exception while building
            // the order or awaiting the repository calls lands in the catch, which hides the
            // loading view and shows the error message.
            ListView_list.ItemClick += async (sender, e) =>
            {
                loadingMV.SetStart();
                OrderModel orderdata = new OrderModel();
                try
                {
                    // e.Position indexes the list in its current order. This matches the adapter
                    // rows because every sort refills this same list and then notifies the
                    // adapter.
                    orderdata.FlightSegmentData = BaseActivity.ThisFlightTicketModel.FlightSegmentList[e.Position];

                    orderdata.PreOrderData.act1 = BaseActivity.ThisSearchModel.SheetsAdult.ToString();
                    orderdata.PreOrderData.act2 = BaseActivity.ThisSearchModel.SheetsChild.ToString();
                    orderdata.PreOrderData.act3 = "0";
                    orderdata.PreOrderData.add_amt3 = "0";
                    orderdata.PreOrderData.desc = "";
                    orderdata.PreOrderData.isCalendar = "1";
                    orderdata.PreOrderData.mixClsAmt = "0,0";
                    orderdata.PreOrderData.mixprcno = "";
                    orderdata.PreOrderData.mixprodno = "";
                    // ProdNo is split on '-': part 1 becomes prodno and part 0 becomes prcno, so
                    // "A-B" gives prcno "A" and prodno "B". A ProdNo without '-' throws here and
                    // goes to the catch.
                    orderdata.PreOrderData.prodno = orderdata.FlightSegmentData.ProdNo.Split('-')[1];
                    orderdata.PreOrderData.prcno = orderdata.FlightSegmentData.ProdNo.Split('-')[0];
                    orderdata.PreOrderData.segments = orderdata.FlightSegmentData.FlightSegInfo.FlightSegList;
                    orderdata.PreOrderData.stopAmt = "0,0";
                    orderdata.PreOrderData.tax1 = orderdata.FlightSegmentData.TaxInfo.tax1.ToString();
                    orderdata.PreOrderData.tax2 = orderdata.FlightSegmentData.TaxInfo.tax2.ToString();
                    orderdata.PreOrderData.webcurr = "NTD";

                    FlightOrderRepository flightOrderRepo = new FlightOrderRepository();
                    // An empty or whitespace-only pre-order number is treated as failure: the
                    // loading view is stopped, an error is shown and no navigation happens.
                    string PreOrderNo = await flightOrderRepo.FUNsetTktWebOrderLog(orderdata.PreOrderData);
                    //JSON資料為Null
                    if (string.IsNullOrWhiteSpace(PreOrderNo)) 
                    {
                        loadingMV.SetStop();
                        FlightTicketFun.ErrorMsg(this);
                        return;
                    }
                    
                    // Awaited before navigating, so AddAmtData is already stored on the shared
                    // static model when ActOrderPlacement starts.
                    ThisFlightTicketModel.AddAmtData = await flightOrderRepo.FUNGetAddAmt(orderdata.PreOrderData); //小孩獨立票價服務
                    
                    Intent intent = new Intent();
                    intent.SetClass(this, typeof(ActOrderPlacement));
                    // The order goes across as a JSON string under the key "OrderModel", so the
                    // receiving activity has to deserialize it with the same key and type.
                    intent.PutExtra("OrderModel", JsonConvert.SerializeObject(orderdata));
                    intent.PutExtra("PreOrderNo", PreOrderNo);
                    // The loading view is stopped before starting the next activity, just as on
                    // both failure paths.
                    loadingMV.SetStop();
                    StartActivity(intent);
                }
                catch(System.Exception)
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                    return;
                }
            };


            BelowBtn._activity = this;
            BelowBtn.SetContent();
            BelowBtn.SetBtnMoneyCustomClick((sender, e) =>
            {
                // A price tap makes price the active sort, resets the time label and sets isTime
                // false, so the next time tap sorts ascending.
                isTime = false;
                selectMorT = true;
                BelowBtn.ChangTimeText("從早到晚");
                if (isMoney)
                {
                    BelowBtn.ChangMoneyText("從高到低");
                    List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderByDescending(p => p.EquivFareAmount + p.TotalTaxAmount + p.TotalQTaxAmount).ToList();
                    // Refilling the existing list in place keeps the same list object on
                    // ThisFlightTicketModel that the adapter was built from. NotifyDataSetChanged
                    // then redraws the rows in the new order.
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                    flightTicketAdapter.NotifyDataSetChanged();
                    ListView_list.SetSelection(0);
                    isMoney = false;
                }
                else
                {
                    BelowBtn.ChangMoneyText("從低到高");
                    List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderBy(p => p.EquivFareAmount + p.TotalTaxAmount + p.TotalQTaxAmount).ToList();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                    flightTicketAdapter.NotifyDataSetChanged();
                    ListView_list.SetSelection(0);
                    isMoney = true;
                }
                // Highlights the price arrow and greys the time arrow and text, so the active sort
                // is marked.
                BelowBtn.ImgTime.SetBackgroundResource(Resource.Drawable.arrow_date_gray);
                BelowBtn.TxtTime.SetTextColor(Android.Graphics.Color.Gray);
                BelowBtn.ImgMoney.SetBackgroundResource(Resource.Drawable.arrow_price_red);
                ListView_list.SetSelection(0);
            });
            BelowBtn.SetBtnTimeCustomClick((sender, e) =>
            {
                // A time tap sets isMoney false, so the next price tap sorts ascending. This
                // matches the money label being reset to low-to-high.
                isMoney = false;
                selectMorT = false;
                BelowBtn.ChangMoneyText("從低到高");
                if (isTime)
                {
                    BelowBtn.ChangTimeText("從晚到早");
                    // Descending by outbound departure, then by return departure for flights that
                    // leave at the same time.
                    List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderByDescending(p => p.FlightSegInfo.GoDepTime).ThenByDescending(pp => pp.FlightSegInfo.ReturnDepTime).ToList();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                    flightTicketAdapter.NotifyDataSetChanged();
                    ListView_list.SetSelection(0);
                    isTime = false;
                }
                else
                {
                    BelowBtn.ChangTimeText("從早到晚");
                    List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderBy(p => p.FlightSegInfo.GoDepTime).ThenBy(pp => pp.FlightSegInfo.ReturnDepTime).ToList();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                    BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                    flightTicketAdapter.NotifyDataSetChanged();
                    ListView_list.SetSelection(0);
                    isTime = true;
                }
                BelowBtn.ImgTime.SetBackgroundResource(Resource.Drawable.arrow_date_red);
                BelowBtn.ImgMoney.SetBackgroundResource(Resource.Drawable.arrow_price_gray);
                BelowBtn.TxtMoney.SetTextColor(Android.Graphics.Color.Gray);
                ListView_list.SetSelection(0);
            });
            // Opens the filter screen with request code 0. OnActivityResult does not check the
            // request code, so any returning result runs the same handling.
            BelowBtn.SetBtnFilterCustomClick((sender, e) =>
            {
                BelowBtn.ChangFilterText("篩選");
                BelowBtn.ImgFilter.SetBackgroundResource(Resource.Drawable.arrow_filter_red);
                StartActivityForResult(typeof(ActTicketFilter), 0);
            });
         
        }

        protected override void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                // pageItem comes from the filter screen and defaults to 0 when missing: nonzero
                // paints the filter label and arrow red, zero paints them grey. The intent data is
                // read only when the result is Ok.
                int pageItem = data.GetIntExtra("pageItem", 0);
                if (pageItem != 0)
                {
                    BelowBtn.TxtFilter.SetTextColor(Android.Graphics.Color.ParseColor("#FF422F"));
                    BelowBtn.ImgFilter.SetBackgroundResource(Resource.Drawable.arrow_filter_red);
                }
                else
                {
                    BelowBtn.TxtFilter.SetTextColor(Android.Graphics.Color.Gray);
                    BelowBtn.ImgFilter.SetBackgroundResource(Resource.Drawable.arrow_filter_gray);
                }
            }
            // Runs whatever the result code is: the last chosen sort is applied to the current
            // contents of FlightSegmentList, and the list or the no-data layout is shown depending
            // on whether any entries remain.
            if(BaseActivity.ThisFlightTicketModel.FlightSegmentList.Count > 0)
            {
                // The flags map to the current order: isMoney true means ascending price and false
                // means descending. isTime true means ascending time and false means descending,
                // matching what the last button tap produced.
                if (selectMorT)
                {
                    if (isMoney)
                    {
                        List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderBy(p => p.EquivFareAmount + p.TotalTaxAmount + p.TotalQTaxAmount).ToList();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                        flightTicketAdapter.NotifyDataSetChanged();
                        ListView_list.SetSelection(0);
                    }
                    else
                    {
                        List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderByDescending(p => p.EquivFareAmount + p.TotalTaxAmount + p.TotalQTaxAmount).ToList();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                        flightTicketAdapter.NotifyDataSetChanged();
                        ListView_list.SetSelection(0);
                    }
                }
                else
                {
                    if (isTime)
                    {
                        List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderBy(p => p.FlightSegInfo.GoDepTime).ThenBy(pp => pp.FlightSegInfo.ReturnDepTime).ToList();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                        flightTicketAdapter.NotifyDataSetChanged();
                        ListView_list.SetSelection(0);


                    }
                    else
                    {
                        List<Com.BrinoNex.FlightTicket.Model.FlightSegment> timeFilter = BaseActivity.ThisFlightTicketModel.FlightSegmentList.OrderByDescending(p => p.FlightSegInfo.GoDepTime).ThenByDescending(pp => pp.FlightSegInfo.ReturnDepTime).ToList();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.Clear();
                        BaseActivity.ThisFlightTicketModel.FlightSegmentList.AddRange(timeFilter);
                        flightTicketAdapter.NotifyDataSetChanged();
                        ListView_list.SetSelection(0);
                    }
                }
                // BelowBtn's visibility is not changed here, so if OnCreate hid it because there
                // were no results, it stays hidden.
                layout_ticket_list_top.Visibility = ViewStates.Visible;
                layout_no_data.Visibility = ViewStates.Gone;
                ListView_list.Visibility = ViewStates.Visible;
                
            }
            else
            {
                layout_ticket_list_top.Visibility = ViewStates.Gone;
                ListView_list.Visibility = ViewStates.Gone;
                layout_no_data.Visibility = ViewStates.Visible;

            }
        }

        //驅動Android返回鍵
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            // The hardware back key clears the same state as the left nav button.
            if (keyCode == Keycode.Back)
            {
                BaseActivity.ThisSearchModel.TicketFilter_AirLine = null;
                Page = 0;
                PageItem = 0;
                FilterPos = 0;

            }
            // Returning the base result lets the default back handling finish the activity after
            // the state above has been cleared.
            return base.OnKeyDown(keyCode, e);
        }

        protected override void OnDestroy()
        {
            // Dismisses the loading dialog so it does not outlive this activity's window; the null
            // check covers destruction before OnCreate created it.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }
            base.OnDestroy();
        }
    }
}
