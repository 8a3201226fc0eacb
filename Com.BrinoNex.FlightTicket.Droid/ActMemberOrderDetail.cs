/*
 * Shows one member order from JSON passed in the intent: it reads the order and optional banner
 * and promotion lists, hands the order to the summary, detail, money and passenger views, and
 * stretches the passenger list to fit every row. When banners exist it builds one indicator image
 * per banner and runs an auto-scrolling pager over them; otherwise the banner header is hidden.
 * OnStart and OnStop start and stop that scrolling, relying on autoVP having been found in
 * OnCreate. The payment button opens the payment screen for a result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.V4.View;
using Android.Media;
using System.Collections.Generic;
using System;
using System.Linq;
using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;
using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActMemberOrderDetail : BaseActivity
    {
        Intent intent;
        OrderModel order = new OrderModel();

        ListView order_detail_listview;
        Button btn_member_order_detail_payments;

        AutoScrollViewPager autoVP;
        List<BannerModel> BannerList;
        List<PromoteModel> PromoteList;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // A loading view is shown while the screen is built and stopped once the order views
            // below are filled.
            var loading = new LoadingMonthView(this.BaseContext);
            loading._activity = this;
            loading.SetLoading();
            loading.SetStop();
            loading.SetStart();

            SetContentView(Resource.Layout.ActMemberOrderDetailView);

            //設定Nav資料
            var NavView = FindViewById<NavigationView>(Resource.Id.included_MemberOrderDetail_titleNav);
            NavView._activity = this;
            NavView._lbl_title_text = this.Resources.GetString(Resource.String.TxtMemberOrderDetailTitle);
            NavView._btn_left_text = this.Resources.GetString(Resource.String.TxtNavBack);
            NavView.SetNavData();

            // Hides the soft keyboard from this window before leaving through Back.
            NavView.SetBtnLeftCustomClick(new EventHandler(delegate
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
                Back();
            }));

            autoVP = FindViewById<AutoScrollViewPager>(Resource.Id.HomePmgHeaderImage);

            //////////////////////////////////////////////////////////////////////////////
            //選單資料
            order = new OrderModel();
            // The caller must supply "OrderDetail", since the views below read order and
            // order.Order.paxs without any null check.
            string orderJson = Intent.GetStringExtra("OrderDetail");
            order = JsonConvert.DeserializeObject<OrderModel>(orderJson);


            //////////////////////////////////////////////////////////////////////////////
            //banner
            string BannerModelJson = Intent.GetStringExtra("BannerModel");
            // BannerList stays null when the extra is missing or empty, and that null later hides
            // the whole banner header.
            if (!string.IsNullOrEmpty(BannerModelJson))
            {
                BannerList = JsonConvert.DeserializeObject<List<BannerModel>>(BannerModelJson);
            }
            //////////////////////////////////////////////////////////////////////////////
            //PromoteList
            string PromoteJson = Intent.GetStringExtra("PromoteModel");
            // PromoteList may stay null and is passed to HomeImageAdaptor as it is.
            if (!string.IsNullOrEmpty(PromoteJson))
            {
                PromoteList = JsonConvert.DeserializeObject<List<PromoteModel>>(PromoteJson);
            }
            //////////////////////////////////////////////////////////////////////////////
            var autolayout = FindViewById<LinearLayout>(Resource.Id.HomePmgFooterLayout);
            //////////////////////////////////////////////////////////////////////////////
            //訂單概要
            OrderGoReturnView order_detail_goreturn_title = FindViewById<OrderGoReturnView>(Resource.Id.order_detail_goreturn_title);
            order_detail_goreturn_title.SetData(this, order);

            OrderDetailsView order_detail_header_layout = FindViewById<OrderDetailsView>(Resource.Id.order_detail_header_layout);
            order_detail_header_layout.SetData(this, order, false);

            OrderMoneyView order_money_layout = FindViewById<OrderMoneyView>(Resource.Id.order_money_layout);
            order_money_layout.SetData(this, order, null);

            order_detail_listview = FindViewById<ListView>(Resource.Id.order_detail_listview);
            order_detail_listview.Adapter = new OrderPaxInfoAdaptor(this, order, true, false);
            // Row 0 is built only to be measured, so the order needs at least one passenger.
            var item = order_detail_listview.Adapter.GetView(0, null, order_detail_listview);//抓一個item的view
            // Both zeros are unspecified measure specs, so MeasuredHeight is the row's natural
            // height.
            item.Measure(0, 0);//這句一定要加，不然抓filled_screen會有問題
            ViewGroup.LayoutParams layoutparams = order_detail_listview.LayoutParameters;//listview的高
            // The list is made tall enough to show every passenger without its own scrolling,
            // assuming rows of equal height; for example 120 px rows and 3 passengers give 360 px.
            layoutparams.Height = item.MeasuredHeight * order.Order.paxs.Count;
            order_detail_listview.LayoutParameters = layoutparams;

            //////////////////////////////////////////////////////////////////////////////
            btn_member_order_detail_payments = FindViewById<Button>(Resource.Id.btn_member_order_detail_payments);
            // Opens the payment screen with request code 0 and no extras.
            btn_member_order_detail_payments.Click += (sender, e) =>
            {
                intent = new Intent(this, typeof(ActOrderPayments));

                StartActivityForResult(intent, 0);
            };
            //////////////////////////////////////////////////////////////////////////////
            //////////////////////////////////////////////////////////////////////////////
            //VIP快流線路
            LinearLayout order_detail_fastimg_layout = FindViewById<LinearLayout>(Resource.Id.order_detail_fastimg_layout);
            //////////////////////////////////////////////////////////////////////////////
            //旅遊線路
            LinearLayout order_detail_tourimg_layout = FindViewById<LinearLayout>(Resource.Id.order_detail_tourimg_layout);
            //////////////////////////////////////////////////////////////////////////////
            //折讓手續費退票資訊
            Button btn_member_order_detail_disccountinfo = FindViewById<Button>(Resource.Id.btn_member_order_detail_disccountinfo);
            // Clears the fullscreen flag so the status bar shows again on this screen.
            Window.ClearFlags(WindowManagerFlags.Fullscreen);
            loading.SetStop();
            //////////////////////////////////////////////////////////////////////////////
            RelativeLayout view_pmg_header = FindViewById<RelativeLayout>(Resource.Id.HomePmgHeaderView);
            // A null list and an empty list both end with the header hidden.
            if (BannerList != null)
            {
                if (BannerList.Count != 0)
                {
                    // The footer layout shows one indicator dot per banner.
                    autolayout.Visibility = ViewStates.Visible;

                    List<ImageView> ImageViewList = new List<ImageView>();
                    for (int i = 0; i < BannerList.Count; i++)
                    {
                        var PmgViewImg = new ImageView(this);
                        // Each dot is tagged with its index, and the first uses the hover drawable
                        // as the page shown first.
                        PmgViewImg.Tag = i;

                        if (i == 0)
                        {
                            PmgViewImg.SetImageResource(Resource.Drawable.pim_hover);
                        }
                        else
                        {
                            PmgViewImg.SetImageResource(Resource.Drawable.pim);
                        }

                        PmgViewImg.SetScaleType(ImageView.ScaleType.FitXy);
                        ImageViewList.Add(PmgViewImg);

                        autolayout.AddView(PmgViewImg);
                    }
                    // Sorting happens after the dots are made, which is fine because only the
                    // count matters for them; int.Parse throws on an OrderIndex that is not a
                    // whole number.
                    BannerList = BannerList.OrderBy(p => int.Parse(p.OrderIndex)).ToList();

                    autoVP.Visibility = ViewStates.Visible;
                    autoVP.Adapter = new HomeImageAdaptor(this, BannerList, PromoteList);
                    //設置廣告停留時間
                    autoVP.setInterval(2000);
                    //設置廣告滑動時候是否有邊界回彈
                    autoVP.setBorderAnimation(false);
                    //設置解析位置時候跳轉到第一條
                    autoVP.CurrentItem = 1;
                    // The listener receives the dot images and the banner count for tracking which
                    // page is shown.
                    autoVP.SetOnPageChangeListener(new AutoOnPageChangeListener(autoVP, ImageViewList, BannerList.Count));
                }
                else
                {
                    view_pmg_header.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                view_pmg_header.Visibility = ViewStates.Gone;
            }

        }
        /// <summary>
        /// Auto-scrolling runs only between OnStart and OnStop, so it does not continue while the
        /// screen is hidden.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            autoVP.startAutoScroll();
        }
        protected override void OnStop()
        {
            base.OnStop();
            autoVP.stopAutoScroll();
        }
    }
}
