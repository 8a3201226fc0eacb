/*
 * Reads an order, plus optional banner and promotion lists, as JSON extras from the launching
 * intent. It fills the order detail, itinerary, amount and passenger views, and wires one button
 * to the payment screen and two paths home. The home button and the Back key both clear the shared
 * BaseActivity.ThisFlightTicketModel before starting ActHome. The banner pager is set up in
 * OnCreate, then its auto-scroll is started in OnStart and stopped in OnStop, so autoVP must be
 * assigned in OnCreate before those run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Android.Support.V4.View;

using Newtonsoft.Json;
using Android.Webkit;
using Android.Graphics;
using Android.Views;
using Android.Graphics.Drawables;

using BelneTec.Components.DroidUtil;

using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

using Newtonsoft.Json.Linq;
using BelneTec.Components.Util;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// Order confirmation screen: order details, passengers, payment entry and an auto-scrolling
    /// promotion banner.
    /// </summary>
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActOrderComplete : BaseActivity
    {
        #region private
        /// <summary>
        /// Holds the launching intent after OnCreate, which the pay button reuses; the home
        /// handlers overwrite it with a new intent to ActHome.
        /// </summary>
        private Intent intent;

        /// <summary>
        /// Filled from the required "OrderModel" extra; every order view below and the passenger
        /// list height read it.
        /// </summary>
        private OrderModel order;

        //BannerModels
        List<BannerModel> BannerList;
        /// <summary>
        /// Stays null when the "PromoteModel" extra is missing or empty, and is passed as is to
        /// HomeImageAdaptor.
        /// </summary>
        List<PromoteModel> PromoteList;
        /// <summary>
        /// Found in every OnCreate, even when no banners exist and the pager gets no adapter,
        /// because OnStart and OnStop call it without a check.
        /// </summary>
        private AutoScrollViewPager autoVP;
        #endregion

        #region override
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Order_complete_main);

            NavigationView mv_nav = FindViewById<NavigationView>(Resource.Id.navigationView_order_complete);
            mv_nav._activity = this;
            mv_nav._lbl_title_text = this.Resources.GetString(Resource.String.ord_complete_title);
            mv_nav._btn_right_bgdrawable = this.Resources.GetDrawable(Resource.Drawable.order_back_to_home_btn);
            mv_nav.SetNavData();
            // Clears the shared flight search model and returns to the home screen, clearing
            // activities above it.
            mv_nav.SetBtnRightCustomClick(delegate
            {
                BaseActivity.ThisFlightTicketModel = null;
                intent = new Intent(this, typeof(ActHome));
                intent.AddFlags(ActivityFlags.ClearTop);
                this.StartActivity(intent);
            });

            // Its extras are read here and later carried unchanged to the payment screen.
            intent = Intent;

            string pData = intent.GetStringExtra("OrderModel");
            order = JsonConvert.DeserializeObject<OrderModel>(pData);
            
            string pBannerData = intent.GetStringExtra("BannerModel");
            // A missing or empty extra leaves BannerList null, which the banner section below
            // treats as having no banners.
            if (!string.IsNullOrEmpty(pBannerData))
            {
                BannerList = JsonConvert.DeserializeObject<List<BannerModel>>(pBannerData);
            }

            string pPromoteData = intent.GetStringExtra("PromoteModel");
            if (!string.IsNullOrEmpty(pPromoteData))
            {
                PromoteList = JsonConvert.DeserializeObject<List<PromoteModel>>(pPromoteData);
            }

            LinearLayout indic = FindViewById<LinearLayout>(Resource.Id.ord_complete_viewPagerCountDots);

            #region UI
            TextView lbl_ord_complete_msg = FindViewById<TextView>(Resource.Id.lbl_ord_complete_msg);
            TextView lbl_ord_com_checkOrderData = FindViewById<TextView>(Resource.Id.lbl_ord_com_checkOrderData);
            autoVP = FindViewById<AutoScrollViewPager>(Resource.Id.ord_complete_viewPager);

            string completeMsgText = this.Resources.GetString(Resource.String.ord_complete_msg);
            SpannableString completeMsgSpan = new SpannableString(completeMsgText);
            // Indexes 6 to 17 cover characters 6 through 16 of ord_complete_msg, so that string
            // must be at least 17 characters or SetSpan throws. ExclusiveExclusive keeps text
            // inserted at either edge out of the span.
            completeMsgSpan.SetSpan(new UnderlineSpan(), 6, 17, SpanTypes.ExclusiveExclusive);
            completeMsgSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#e74c3c")), 6, 17, SpanTypes.ExclusiveExclusive);
            lbl_ord_complete_msg.SetText(completeMsgSpan, TextView.BufferType.Spannable);

            string checkOrderDataText = this.Resources.GetString(Resource.String.lbl_ord_com_checkOrderData);
            SpannableString checkOrderDataSpan = new SpannableString(checkOrderDataText);
            // Same rule with indexes 5 to 11: lbl_ord_com_checkOrderData must be at least 11
            // characters long, and characters 5 through 10 are underlined and coloured red.
            checkOrderDataSpan.SetSpan(new UnderlineSpan(), 5, 11, SpanTypes.ExclusiveExclusive);
            checkOrderDataSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#e74c3c")), 5, 11, SpanTypes.ExclusiveExclusive);
            lbl_ord_com_checkOrderData.SetText(checkOrderDataSpan, TextView.BufferType.Spannable);

            Button btn_ord_notpay_goPay = FindViewById<Button>(Resource.Id.btn_ord_notpay_goPay);

            //基本資訊
            OrderDetailsView mv_od_details = FindViewById<OrderDetailsView>(Resource.Id.ord_com_orderDetailsView);
            mv_od_details.SetData(this, order, true);
            OrderGoReturnView mv_od_goreturnview = FindViewById<OrderGoReturnView>(Resource.Id.ord_com_orderGOReturnView);
            mv_od_goreturnview.SetData(this, order);
            OrderMoneyView mv_od_amount = FindViewById<OrderMoneyView>(Resource.Id.ord_com_orderMoneyView);
            // The amount view is the only view here that also reads the shared flight model, so it
            // must run while that model is still set; both home paths set it to null.
            mv_od_amount.SetData(this, order, BaseActivity.ThisFlightTicketModel);

            //乘客資訊
            ListView listview_ord_com_passenger = FindViewById<ListView>(Resource.Id.listview_ord_com_passenger);
            listview_ord_com_passenger.Adapter = new OrderPlacementMemberAdaptor(this, order, true, false);

            // The list sits inside a scrolling page, so its height is fixed at the first row's
            // height times the passenger count. Example: 3 passengers with 120px rows give 360px.
            // This assumes at least one passenger and rows of equal height.
            View ListItem = listview_ord_com_passenger.Adapter.GetView(0, null, listview_ord_com_passenger);
            // Passing 0 for both specs is MeasureSpec UNSPECIFIED, so the row reports its natural
            // height instead of being limited by the list.
            ListItem.Measure(0, 0);
            ViewGroup.LayoutParams p = listview_ord_com_passenger.LayoutParameters;
            p.Height = ListItem.MeasuredHeight * order.Order.paxs.Count;
            listview_ord_com_passenger.LayoutParameters = p;

            // Reuses the incoming intent, with its OrderModel extra, to open the payment screen.
            btn_ord_notpay_goPay.Click += delegate
            {
                //跳到付款頁面
                intent.SetClass(this, typeof(ActOrderPayments));
                this.StartActivity(intent);
            };
            #endregion

            RelativeLayout rel_banner = FindViewById<RelativeLayout>(Resource.Id.myRelBanner);

            #region BannerView
            // Without banners the whole banner area is hidden and the pager is never given an
            // adapter.
            if (BannerList != null && BannerList.Count != 0) //判斷是否有廣告
            {
                rel_banner.Visibility = ViewStates.Visible;
                // The dot row stays hidden even though dots are still added to it; the dot views
                // also go to AutoOnPageChangeListener through listImg.
                indic.Visibility = ViewStates.Gone;
                List<ImageView> listImg = new List<ImageView>();
                // One indicator dot per banner; the first starts red as the selected one.
                for (int i = 0; i < BannerList.Count; i++)
                {
                    ImageView imgView = new ImageView(this);

                    // The tag holds the dot's banner index, 0 to Count - 1.
                    imgView.Tag = i;

                    if (i == 0)
                    {
                        imgView.SetImageResource(Resource.Drawable.radio_btn_red);
                    }
                    else
                    {
                        imgView.SetImageResource(Resource.Drawable.radio_btn_gray);
                    }

                    imgView.SetScaleType(ImageView.ScaleType.FitXy);
                    listImg.Add(imgView);
                    indic.AddView(imgView);
                }
                //按照OrderIndex排序
                BannerList = BannerList.OrderBy(b => int.Parse(b.OrderIndex)).ToList();
                autoVP.Visibility = ViewStates.Visible;
                autoVP.Adapter = new HomeImageAdaptor(this, BannerList, PromoteList);
                autoVP.setInterval(2000);
                // Starts at item 1 rather than 0, which HomeImageAdaptor and
                // AutoOnPageChangeListener are given the banner count to work with.
                autoVP.CurrentItem = 1;
                // The listener gets the pager, the dot views and the banner count, for example 3
                // when three banners arrived.
                autoVP.SetOnPageChangeListener(new AutoOnPageChangeListener(autoVP, listImg, BannerList.Count));
            }
            else
            {
                // In this case the pager is never given an adapter or a page-change listener, but
                // OnStart still starts its auto-scroll.
                rel_banner.Visibility = ViewStates.Gone;
            }
            #endregion
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Called on every start, including a return from the payment screen, and whether or
            // not banners were set up.
            autoVP.startAutoScroll();
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Pairs with OnStart, so scrolling pauses while the screen is not visible and resumes
            // when it returns.
            autoVP.stopAutoScroll();
        }

        /// <summary>
        /// Back behaves like the home button: it clears the model and goes home, then still passes
        /// the key to the base handler.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back)
            {
                BaseActivity.ThisFlightTicketModel = null;
                intent = new Intent(this, typeof(ActHome));
                intent.AddFlags(ActivityFlags.ClearTop);
                this.StartActivity(intent);
            }

            return base.OnKeyDown(keyCode, e);
        }
        #endregion
    }
}
