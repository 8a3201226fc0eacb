/*
 * Shows the flight segments for the current search a page at a time, and fetches more pages as the
 * user drags past the end of the list. OnCreate reads the total count, page size and calling
 * screen from the intent, and fills the route and date header. It then binds FlightListAdaptor to
 * the segment list of the current ticket model. The scroll handler uses ListViewLoadScroll's
 * offsetY to decide when to load, and ShowPageData appends the fetched page to that same list.
 * Both share the pages counter and the isRequesting flag, so the handler starts no new request
 * while one is pending.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Globalization;
using Android.Content.Res;
using Com.BrinoNex.FlightTicket.ViewModels;
using Android.Graphics;
using Android.Graphics.Drawables;
using Com.BrinoNex.FlightTicket.Model;
using Android.Text.Style;
using Android.Text;
using Android.App.Admin;

namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity (Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActFlightList : BaseActivity
    {
        #region 屬性

        private Intent intent;

        /// <summary>
        /// Total number of segments the search reported, read from the intent; no more pages are
        /// requested once the list holds this many.
        /// </summary>
        private int FlightTotleCount;
        /// <summary>
        /// Number of the last page requested, starting at 1; it is incremented before each fetch
        /// and decremented if the fetch fails.
        /// </summary>
        private int pages;
        /// <summary>
        /// Page size passed to the segment query.
        /// </summary>
        private int pagecap;

        /// <summary>
        /// Name of the calling screen; "ActFlightSearch" switches the notes text and hides two
        /// lines of the empty-data message.
        /// </summary>
        private String from_act_name;

        private Boolean isRequesting;

        private Display display;
        /// <summary>
        /// 螢幕大小
        /// </summary>
        private Point size;

        /// <summary>
        /// view共用参數
        /// </summary>
        private ViewGroup.LayoutParams vparams;

        /// <summary>
        /// 導覽列
        /// </summary>
        private ViewGroup.LayoutParams Navigation_vparams;

        /// <summary>
        /// layout_flight_list_1
        /// </summary>
        private ViewGroup.LayoutParams layout_flight_list_1_vparams;

        private LoadingMonthView loadingMV;


        /// <summary>
        /// userControl導覽列
        /// </summary>
        private NavigationView Navigation;

		private TextView txt_flight_list_go;
		private TextView txt_flight_list_to;
		private TextView txt_flight_list_date;

		private LinearLayout layout_flight_list_1;
        private FlightListAdaptor flightListAdaptor;

		private LinearLayout layout_no_data;
        private LinearLayout layout_no_data_phone;
        private TextView txt_no_data_line1;
        private TextView txt_no_data_line2_head;


		private ListViewLoadScroll listView_flight;

		private LinearLayout uc_flight_notes;

        /// <summary>
        /// footer
        /// </summary>
        private View loading;

        /// <summary>
        /// List source for the adaptor; pages fetched later are appended to its SegmentList.
        /// </summary>
        FlightTicketModel tmpThisFlightTicketModel;

        #endregion

        FlightSearchRepository flightsearchRepo = new FlightSearchRepository();
        
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.ActFlightList);

            // Both counts fall back to 0 when the intent lacks them.
            FlightTotleCount = this.Intent.GetIntExtra("FlightTotleCount", 0);
			pagecap = this.Intent.GetIntExtra("pagecap",0);
            from_act_name = this.Intent.GetStringExtra("from_act_name");

            /*
             * 抓取螢幕大小
             * 
             */
            this.display = this.WindowManager.DefaultDisplay; 
            this.size = new Point();
            this.display.GetSize(size);

            this.Navigation = FindViewById<NavigationView>(Resource.Id.NavLayout);
            Navigation._activity = this;
            Navigation._lbl_title_text = this.Resources.GetString(Resource.String.NDF_lbl_title_text);
            Navigation._btn_left_text = this.Resources.GetString(Resource.String.NDF_btn_left_text);
            Navigation._btn_mid_bgdrawable = this.Resources.GetDrawable(Resource.Drawable.navigation_btn_tel);
            Navigation._btn_right_bgdrawable = this.Resources.GetDrawable(Resource.Drawable.navigation_btn_changetime);
            Navigation.SetNavData();
			Navigation.SetBtnLeftCustomClick((object param, EventArgs e) => Back());
			Navigation.SetBtnRightCustomClick((object prarm, EventArgs e) =>
            {
                this.intent = new Intent(this, typeof(ActHome));
                this.intent.AddFlags(ActivityFlags.ClearTop);
                this.StartActivity(intent);
            });
            Navigation.SetBtnMidCustomClick((object param, EventArgs e) => {
                FlightTicketFun.CallBrinonexPhone(this);
            });

        
            
			txt_flight_list_go = FindViewById<TextView>(Resource.Id.txt_flight_list_go);
			txt_flight_list_to = FindViewById<TextView> (Resource.Id.txt_flight_list_to);
			txt_flight_list_date = FindViewById<TextView> (Resource.Id.txt_flight_list_date);
			listView_flight = FindViewById<ListViewLoadScroll> (Resource.Id.listView_flight);

			layout_flight_list_1 = FindViewById<LinearLayout> (Resource.Id.layout_flight_list_1);
			layout_no_data = FindViewById<LinearLayout> (Resource.Id.layout_no_data);
            layout_no_data_phone = FindViewById<LinearLayout>(Resource.Id.layout_no_data_phone);
            txt_no_data_line1 = FindViewById<TextView>(Resource.Id.txt_no_data_line1);
            txt_no_data_line2_head = FindViewById<TextView>(Resource.Id.txt_no_data_line2_head);



			uc_flight_notes = FindViewById<LinearLayout> (Resource.Id.uc_flight_notes);



			txt_flight_list_go.Text = ThisSearchModel 
				.GoCityLine.code + " " +
				ThisSearchModel 
				.GoCityLine.name;
			txt_flight_list_to.Text = ThisSearchModel 
				.ArrCityLine.code + " " +
				ThisSearchModel 
				.ArrCityLine.name;
			DateTime tmp_Date = ThisSearchModel 
				.GoDepDate;
			// Shows the date as yyyy/MM/dd followed by the zh-TW abbreviated weekday in
			// parentheses, with "週" removed from the weekday.
			txt_flight_list_date.Text = tmp_Date.ToString("yyyy/MM/dd") + "(" + tmp_Date.ToString("ddd", new CultureInfo("zh-TW")).Replace("週","") + ")";
    

            TextView uc_flight_notes_txt_flight_list_1_notes = FindViewById<TextView>(Resource.Id.txt_flight_list_1_notes);
            String notes = this.Resources.GetString(Resource.String.flight_list_note);

            if (from_act_name == "ActFlightSearch")
            {
                notes = this.Resources.GetString(Resource.String.flight_list_note_2);
            }

            SpannableString highlightTerm = new SpannableString(notes);
            // The first 11 characters of the notes get both an underline and a colour, so the
            // chosen string resource must be at least 11 characters long for these spans.
            highlightTerm.SetSpan(new UnderlineSpan(), 0, 11, SpanTypes.ExclusiveExclusive); //畫底線
            highlightTerm.SetSpan(new ForegroundColorSpan(Color.ParseColor("#FF422F")), 0, 11, SpanTypes.ExclusiveExclusive);
            uc_flight_notes_txt_flight_list_1_notes.SetText(highlightTerm, TextView.BufferType.Spannable);



            loadingMV = new LoadingMonthView(BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();

            pages = 1;
            tmpThisFlightTicketModel = new FlightTicketModel();
            // The model created on the line above is replaced, so the field refers to
            // ThisFlightTicketModel from here on.
            tmpThisFlightTicketModel = ThisFlightTicketModel;

            isRequesting = false;
            flightListAdaptor = new FlightListAdaptor(this, tmpThisFlightTicketModel);
            // With no segments, the header row and the list are hidden and the empty message is
            // shown instead; no footer is added in that case.
            if (flightListAdaptor.Count == 0)
            {
                layout_flight_list_1.Visibility = ViewStates.Gone;
                listView_flight.Visibility = ViewStates.Gone;
                layout_no_data.Visibility = ViewStates.Visible;

                if (from_act_name == "ActFlightSearch")
                {
                    txt_no_data_line1.Visibility = ViewStates.Gone;
                    txt_no_data_line2_head.Visibility = ViewStates.Gone;
                }

            }
            else
            {
                // The footer row signals that more pages may follow; it is removed once every
                // segment is loaded.
                loading = LayoutInflater.Inflate(Resource.Layout.uc_loading, null);
                listView_flight.AddFooterView(loading);
            }
            listView_flight.Adapter = flightListAdaptor;

            listView_flight.ScrollStateChanged += (object sender, AbsListView.ScrollStateChangedEventArgs e) =>
             {
                 // This runs on every scroll state change, so the footer disappears at the first
                 // scroll after the last page arrives.
                 if (tmpThisFlightTicketModel.SegmentList.Count == FlightTotleCount)
                 {
                     listView_flight.RemoveFooterView(loading);
                 }
                 //滑動至ListView最底部要做的動作
                 if (e.View.LastVisiblePosition == listView_flight.Count - 1
                     && listView_flight.offsetY < 0
                     && isRequesting == false
                     && (tmpThisFlightTicketModel.SegmentList.Count < FlightTotleCount)
                     && listView_flight.GetChildAt(listView_flight.ChildCount - 1).Bottom <= listView_flight.Height
                 )
                 {
                     // Reached only when the last row is visible (Count includes the footer) and
                     // the last touch moved the finger upward (negative offsetY). No request may
                     // be pending, segments must remain, and the last child's bottom must lie
                     // inside the list. Example: a total of 25 with a page size of 10 requests
                     // pages 2 and 3, after which 25 equals the total and loading stops.
                     isRequesting = true;
                     pages++; //搜尋下一頁的機票資訊
                     ShowPageData();
                 }

             };



            layout_no_data_phone.Click+= (object sender, EventArgs e) => FlightTicketFun.CallBrinonexPhone(this);
        }

        /// <summary>
        /// Fetches page number pages, of size pagecap, for the searched cities, date, transfer type
        /// and airline, then appends the rows to the displayed list.
        /// </summary>
        async void ShowPageData()
        {
            try
            {
                string tmpCarrierCode = "";
                // This local shadows the field; only this.tmpThisFlightTicketModel is the list the
                // adaptor shows.
                FlightTicketModel tmpThisFlightTicketModel = new FlightTicketModel();

                // A null airline, or one named "不限", sends an empty carrier code.
                if (ThisSearchModel.AirLineData != null && ThisSearchModel.AirLineData.name != "不限")
                {
                    tmpCarrierCode = ThisSearchModel.AirLineData.code;
                }

                tmpThisFlightTicketModel.SegmentList = await flightsearchRepo.FUNGetSegment(
                    ThisSearchModel.ArrCityLine.code,
                    ThisSearchModel.GoCityLine.code,
                ThisSearchModel.TransAirportType.ToString(),
                ThisSearchModel.GoDepDate.ToString("yyyyMMdd"),
                tmpCarrierCode,
                 pages,
                 pagecap,
                "ZH_TW"
                );

                // Appending keeps the rows already shown; NotifyDataSetChanged then redraws the
                // list with the new rows added.
                this.tmpThisFlightTicketModel.SegmentList.AddRange(tmpThisFlightTicketModel.SegmentList);
                flightListAdaptor.NotifyDataSetChanged();
                // The flag is cleared after the append, or on a failure below, which also steps
                // back the page number so the next scroll asks for the same page again.
                isRequesting = false;
            }
            catch
            {
                pages--;
                isRequesting = false;
                // The error message is shown after the counter and flag are restored, so a later
                // scroll can retry.
                FlightTicketFun.ErrorMsg(this);
            }

        }

        #region
         /*
         * 內建函式
         * 
         */

		protected override void OnDestroy ()
		{
			// Dismisses the loading dialog, when one was created, before the activity is
			// destroyed.
			if (loadingMV != null)
			loadingMV.DismissDialog ();
			base.OnDestroy ();
		}



		#endregion
    }



}
