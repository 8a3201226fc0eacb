/*
 * Builds the ticket detail card for an order. SetData inflates btn_order_go_1 and takes segments
 * from FlightSegmentData.FlightSegInfo when present, otherwise from Order.segments. It fills the
 * first outbound leg, then adds stopover rows through AddTransAirport. For a round trip it also
 * fills the first return leg and its stopovers. A segment's comeback value is "0" for outbound and
 * "1" for return, and the list is read as outbound segments followed by return ones. AirFlyCount
 * is shared state: AddTransAirport sets it to the index of the first return segment, which SetData
 * then uses as the return leg. Airline logos load through the Universal Image Loader, with a
 * default icon meanwhile.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.OS;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Java.Lang;
using System.Net;
using System.IO;
using Android.Graphics;
using Android.Text;
using BelneTec.Components.Util;
using Com.Nostra13.Universalimageloader.Core;
using Android.Util;

namespace Com.BrinoNex.FlightTicket.Droid
{
    //機票的內容 
    class OrderGoReturnView : LinearLayout{
		
        private LinearLayout layoutTopBg;
        private LinearLayout layoutBottomBg;


        /// <summary>
        /// Header and first-leg views of the outbound trip, found in SetData.
        /// </summary>
        private TextView txtTitle;
        private TextView txtTitleDate;
        private TextView txtTitleAirport1;
        private TextView txtTitleAirport2;
        private ImageView imgAirline;
        private TextView txtAirline;
        private TextView txtAirlineType;
        private TextView txtGoDate;
        private TextView txtGoTime;
        private TextView txtGoEnAirport;
        private TextView txtGoChAirport;
        private TextView txtArrivalDate;
        private TextView txtArrivalTime;
        private TextView txtArrivalEnAirport;
        private TextView txtArrivalChAirport;
        /// <summary>
        /// Views of one stopover row. AddTransAirport reassigns them for each row it inflates, so
        /// afterwards they point at the last row.
        /// </summary>
        private TextView txtTurnPlace;
        private TextView txtTurnTime;
        private ImageView imgTurnAirline;
        private TextView txtTurnAirline;
        private TextView txtTurnAirlineType;
        private TextView txtTurnGoDate;
        private TextView txtTurnGoTime;
        private TextView txtTurnGoEnAirport;
        private TextView txtTurnGoChAirport;
        private TextView txtTurnArrivalDate;
        private TextView txtTurnArrivalTime;

        private TextView txtTurnArrivalEnAirport;
        private TextView txtTurnArrivalChAirport;
        private TextView txtFlyTime;
        private TextView txtTurnFlyTime;
        private LinearLayout layoutTurn;


        /// <summary>
        /// Header and first-leg views of the return trip, found in SetData.
        /// </summary>
        private TextView txt_title_date;
        private TextView txt_title_airport1;
        private TextView txt_title_airport2;

        private ImageView img_airline1;
        private TextView txt_airline1;
        private TextView txt_airlinetype1;

        private TextView txt_date1;
        private TextView txt_time1;
        private TextView txt_enairport1;
        private TextView txt_chairport1;

        private TextView txt_date2;
        private TextView txt_time2;
        private TextView txt_enairport2;
        private TextView txt_chairport2;

        private TextView txt_flytime1;
        private LinearLayout return_layout_turn;
        /// <summary>
        /// Set to the segment count in SetData, then to the index of the first return segment for
        /// round trips.
        /// </summary>
        private int AirFlyCount;
        
		private LinearLayout _layout_turn;

		private View view_line1;
		private View view_line2;
		private View view_Rline;



		/// <summary>
		/// Image options shared by every logo on the card; they are built in SetData before any
		/// DisplayImage call.
		/// </summary>
		private DisplayImageOptions options;
		private ImageLoader imageLoader;




        /// <summary>
        /// attr is ignored, and only the context reaches the base constructor.
        /// </summary>
        public OrderGoReturnView(Context context, IAttributeSet attr)
            : base(context)
        {
        }


        /// <summary>
        /// Expects at least one segment, and at least two when any segment is a return. Dates must
        /// be yyyyMMdd, since ParseExact throws on any other form. The inflated layout is added to
        /// this view only after it is filled.
        /// </summary>
        public void SetData(Activity pAct, OrderModel pOrder){
					
			var layoutview = pAct.LayoutInflater.Inflate (Resource.Layout.btn_order_go_1, null);

			layoutview.LayoutParameters = new LayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent);

			// This object is used only to hold the chosen segment list. AddTransAirport repeats
			// the same choice, so both methods index the same list.
			OrderModel OrderModels = new OrderModel();



            // The FlightSegInfo list takes priority when it exists.
            if (pOrder.FlightSegmentData.FlightSegInfo != null){
                OrderModels.Order.segments = pOrder.FlightSegmentData.FlightSegInfo.FlightSegList;
            }else {
                OrderModels.Order.segments = pOrder.Order.segments;
			}


			imageLoader = ImageLoader.Instance;

			// The default flight icon shows while loading, for an empty URL and on failure. Images
			// are cached in memory and on disk and decoded as RGB_565, which has no alpha channel.
			options = new DisplayImageOptions.Builder ()
				.ShowStubImage(Resource.Drawable.icon_flight_default)
				.ShowImageForEmptyUri(Resource.Drawable.icon_flight_default)
				.ShowImageOnFail(Resource.Drawable.icon_flight_default)
				.CacheInMemory (true)
				.CacheOnDisk (true)
				.BitmapConfig(Android.Graphics.Bitmap.Config.Rgb565)
				.Build ();
				



			
			
			layoutTopBg = layoutview.FindViewById<LinearLayout>(Resource.Id.layout_top_back);  // as LinearLayout;
			layoutBottomBg =layoutview.FindViewById<LinearLayout>(Resource.Id.layout_bottom_back);// as LinearLayout;
			txtTitle =layoutview.FindViewById(Resource.Id.txt_title) as TextView;
			txtTitleDate =layoutview.FindViewById(Resource.Id.txt_title_date) as TextView;
			txtTitleAirport1 =layoutview.FindViewById(Resource.Id.txt_title_airport1) as TextView;
			txtTitleAirport2 =layoutview.FindViewById(Resource.Id.txt_title_airport2) as TextView;
			imgAirline = layoutview.FindViewById<ImageView>(Resource.Id.img_airline1);// as ImageView;
			txtAirline = layoutview.FindViewById<TextView>(Resource.Id.txt_airline1);// as TextView;
			txtAirlineType = layoutview.FindViewById<TextView>(Resource.Id.txt_airlinetype1);// as TextView;
			txtGoDate = layoutview.FindViewById<TextView>(Resource.Id.txt_date1);// as TextView;
			txtGoTime = layoutview.FindViewById<TextView>(Resource.Id.txt_time1);// as TextView;
			txtGoEnAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_enairport1);// as TextView;
			txtGoChAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_chairport1);// as TextView;
			txtArrivalDate = layoutview.FindViewById<TextView>(Resource.Id.txt_date2);// as TextView;
			txtArrivalTime = layoutview.FindViewById<TextView>(Resource.Id.txt_time2);// as TextView;
			txtArrivalEnAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_enairport2);// as TextView;
			txtArrivalChAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_chairport2);// as TextView;
			txtFlyTime = layoutview.FindViewById<TextView>(Resource.Id.txt_flytime1);// as TextView;
			layoutTurn =layoutview.FindViewById<LinearLayout>(Resource.Id.layout_turn);// as LinearLayout;

			txt_title_date = layoutview.FindViewById<TextView>(Resource.Id.txt_return_title_date);// as TextView;
			txt_title_airport1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_title_airport1);// as TextView;
			txt_title_airport2 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_title_airport2);// as TextView;
			
			img_airline1 = layoutview.FindViewById<ImageView>(Resource.Id.img_return_airline1);// as ImageView;
			txt_airline1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_airline1);// as TextView;
			txt_airlinetype1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_airlinetype1);// as TextView;


			txt_date1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_date1);// as TextView;
			txt_time1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_time1);// as TextView; 
			txt_enairport1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_enairport1);// as TextView;
			txt_chairport1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_chairport1);// as TextView;

			txt_date2 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_date2);// as TextView;
			txt_time2 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_time2);// as TextView;
			txt_enairport2 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_enairport2);// as TextView;
			txt_chairport2 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_chairport2);// as TextView;

			txt_flytime1 = layoutview.FindViewById<TextView>(Resource.Id.txt_return_flytime1);// as TextView;
			return_layout_turn = layoutview.FindViewById<LinearLayout>(Resource.Id.return_layout_turn);// as LinearLayout;
			_layout_turn = layoutview.FindViewById<LinearLayout>(Resource.Id.layout_turn);// as LinearLayout;
				                  


            int GoCount =  OrderModels.Order.segments.Where(p=>p.comeback =="0").Count();
            // Zero return segments means a one-way order and takes the early-return branch below.
            int ReturnCount = OrderModels.Order.segments.Where(p=>p.comeback == "1").Count();
            var _AllList = OrderModels.Order.segments;
            // The header date comes from the first segment's departure date.
            txtTitleDate.Text = ValueTransform.GetWeekToDate(_AllList[0].fdate);

            txtTitleAirport1.Text = _AllList[0].fcity;

            if (ReturnCount == 0)
            {
                if (_AllList.Count > 1) {
                    // This is the number of segments whose comeback contains "0", minus one, which
                    // is the last outbound segment when those come first. For example, with
                    // comeback values 0,0,1,1 it is 2 - 1 = 1, and segment 1's tcity becomes the
                    // header destination.
                    int _LastIndex = _AllList.Where(p=>p.comeback.Contains("0")).ToList().Count - 1;
                    txtTitleAirport2.Text = _AllList[_LastIndex].tcity;
                }
                else
                {
                    // A single segment is both the first and the last outbound leg.
                    txtTitleAirport2.Text = _AllList[0].tcity;
                }
            }
            else
            {
                int _LastIndex = _AllList.Where(p=>p.comeback.Contains("0")).ToList().Count - 1;
                txtTitleAirport2.Text = _AllList[_LastIndex].tcity;
            }


			// The first segment is always shown as the first outbound leg.
			Segment _GoSegment = _AllList[0];

            AirFlyCount = _AllList.Count;

			
			// The default logo shows first. The image loader fetches the logo off the UI thread
			// and shows it when it arrives.
			imgAirline.SetImageResource (BaseActivity.DefIconLogo);
			imageLoader.DisplayImage(FlightTicketFun.GetLogoUrl(_GoSegment.carr), imgAirline, options);



            // This is the carrier name, a space, then the carrier code joined to the flight
            // number.
            txtAirline.Text = _GoSegment.carrName + " " + _GoSegment.carr + _GoSegment.flightno;

            if (!string.IsNullOrEmpty(_GoSegment.equipment_type))
            {
                // Only the last space-separated word of equipment_type is shown. An empty value
                // shows the fixed notice instead.
                var _equipment_types = _GoSegment.equipment_type.Split(' ');
                txtAirlineType.Text = "機型 " + _equipment_types[_equipment_types.Length - 1];
            }
            else
            {
                txtAirlineType.Text = "機型 依航空公司公佈為主";
            }

            // Converts yyyyMMdd to MM/dd for display.
            txtGoDate.Text = DateTime.ParseExact(_GoSegment.fdate, "yyyyMMdd", null).ToString("MM/dd");
            txtGoTime.Text = _GoSegment.ftime;
            txtGoEnAirport.Text = _GoSegment.fcity;
            // An empty city name falls back to the airport name. A null value is not empty, so it
            // is shown as it is.
            txtGoChAirport.Text = _GoSegment.fCityName == "" ? _GoSegment.fairportName : _GoSegment.fCityName;
            txtArrivalDate.Text = DateTime.ParseExact(_GoSegment.tdate, "yyyyMMdd", null).ToString("MM/dd");
            txtArrivalTime.Text = _GoSegment.ttime;
            txtArrivalEnAirport.Text = _GoSegment.tcity;
            txtArrivalChAirport.Text = _GoSegment.tCityName == "" ? _GoSegment.tairportName : _GoSegment.tCityName;
            // flytime is split into hours and the leftover minutes. For example, 135 gives 135 /
            // 60 = 2 and 135 - 120 = 15, shown as "2小時15分".
            int _GoFly = _GoSegment.flytime / 60;
            txtFlyTime.Text = string.Format("{0}小時{1}分", _GoFly.ToString(), (_GoSegment.flytime - (_GoFly * 60)).ToString());

			// One-way trip: the return stopover list is hidden, and the remaining outbound legs are
			// listed as stopovers starting at index 1. With isSingle true, the loop runs to the end
			// of the list.
			if (ReturnCount == 0)                       //無回程
            {
				return_layout_turn.Visibility = ViewStates.Gone;

                if (_AllList.Count > 1)
                {
                    if (_AllList[1].comeback == "0")
                    {
                        this.AddTransAirport(pAct, pOrder, 1, _AllList.Count, layoutTurn, EnumFlightType.Outbound, true);
                    }

                }
         

				// The layout is added and the method returns before any return-leg view is
				// touched.
				this.AddView(layoutview);

				this.ClearFocus();

				return;
            }

			//若有回來的機票為多互航空

			if (!_AllList [1].comeback.Equals("0")) {

				// The second segment already belongs to the return trip, so it is the return leg
				// used below.
				AirFlyCount = 1;
			} else {
				// With isSingle false, this adds outbound stopovers from index 1 and stops at the
				// row just before the first return segment, storing that segment's index in
				// AirFlyCount. For comeback values 0,0,1,1, the row for index 1 is added, index 2
				// is "1", and AirFlyCount becomes 2.
				this.AddTransAirport (pAct, pOrder, 1, _AllList.Count, layoutTurn, EnumFlightType.Outbound, false);
			}

            // AirFlyCount now indexes the first return segment, whether it was set just above or
            // by AddTransAirport.
            Segment _ReturnSegment = _AllList[AirFlyCount];

            txt_title_date.Text = ValueTransform.GetWeekToDate(_ReturnSegment.fdate);
            txt_title_airport1.Text = _ReturnSegment.fcity;
            // The return header ends at the last segment's arrival city.
            txt_title_airport2.Text = _AllList[_AllList.Count - 1].tcity;


			img_airline1.SetImageResource (BaseActivity.DefIconLogo);
			imageLoader.DisplayImage(FlightTicketFun.GetLogoUrl(_ReturnSegment.carr), img_airline1, options);


            txt_airline1.Text = _ReturnSegment.carrName + " " + _ReturnSegment.carr + _ReturnSegment.flightno;
            if (!string.IsNullOrEmpty(_ReturnSegment.equipment_type)){
                var _equipment_types = _ReturnSegment.equipment_type.Split(' ');
                txt_airlinetype1.Text = "機型 " + _equipment_types[_equipment_types.Length - 1];
            }else{
                txt_airlinetype1.Text = "機型 依航空公司公佈為主";
            }

            txt_date1.Text = DateTime.ParseExact(_ReturnSegment.fdate, "yyyyMMdd", null).ToString("MM/dd");
            txt_time1.Text = _ReturnSegment.ftime;
            txt_enairport1.Text = _ReturnSegment.fcity;
            txt_chairport1.Text = _ReturnSegment.fCityName == "" ? _ReturnSegment.fairportName : _ReturnSegment.fCityName;
            txt_date2.Text = DateTime.ParseExact(_ReturnSegment.tdate, "yyyyMMdd", null).ToString("MM/dd");
            txt_time2.Text = _ReturnSegment.ttime;
            txt_enairport2.Text = _ReturnSegment.tcity;
            txt_chairport2.Text = _ReturnSegment.tCityName == "" ? _ReturnSegment.tairportName : _ReturnSegment.tCityName;
            int _ReturnFly = _ReturnSegment.flytime / 60;
            txt_flytime1.Text = string.Format("{0}小時{1}分", _ReturnFly.ToString(), (_ReturnSegment.flytime - (_ReturnFly * 60)).ToString());


			// Return stopovers start right after the return leg and run to the end of the list.
			// The ReturnTrip type has no early stop in AddTransAirport.
			if (_AllList[_AllList.Count - 1].comeback.Equals("1")) {
				this.AddTransAirport (pAct, pOrder, AirFlyCount + 1, _AllList.Count, return_layout_turn, EnumFlightType.ReturnTrip, false);
            }

			this.AddView(layoutview);

			this.ClearFocus();
		}



        /// <summary>
        /// Rebuilds the same segment list as SetData. For each index from start up to Count it
        /// inflates a btn_order_go_2 row, fills it and appends it to addLayout. start must be at
        /// least 1, because each row reads the segment before it. With isSingle false and type
        /// Outbound, it returns right after the row whose next segment is a return, recording that
        /// next index in AirFlyCount.
        /// </summary>
        private void AddTransAirport(Activity pAct, OrderModel pOrder, int start, int Count, LinearLayout addLayout, EnumFlightType type, bool isSingle)
        {
			OrderModel OrderModels = new OrderModel();

            if (pOrder.FlightSegmentData.FlightSegInfo != null){
                OrderModels.Order.segments = pOrder.FlightSegmentData.FlightSegInfo.FlightSegList;
            }else{
                OrderModels.Order.segments = pOrder.Order.segments;
			}




			var _AllList = OrderModels.Order.segments;

            for (int i = start; i < Count; i++)
            {
                Segment _Segment = _AllList[i];

				var layoutview = pAct.LayoutInflater.Inflate (Resource.Layout.btn_order_go_2, null);

				txtTurnPlace =layoutview.FindViewById<TextView>(Resource.Id.txt_place);// as TextView;
				txtTurnTime = layoutview.FindViewById<TextView>(Resource.Id.txt_place_time);// as TextView;
				imgTurnAirline = layoutview.FindViewById<ImageView>(Resource.Id.img_airline);// as ImageView;
				txtTurnAirline =layoutview.FindViewById<TextView>(Resource.Id.txt_airline);// as TextView;
				txtTurnAirlineType = layoutview.FindViewById<TextView>(Resource.Id.txt_airlinetype);// as TextView;
				txtTurnGoDate =layoutview.FindViewById<TextView>(Resource.Id.txt_date_go);// as TextView;
				txtTurnGoTime =layoutview.FindViewById<TextView>(Resource.Id.txt_time_go);// as TextView;
				txtTurnGoEnAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_enairport_go);// as TextView;
				txtTurnGoChAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_chairport_go);// as TextView;
				txtTurnArrivalDate =layoutview.FindViewById<TextView>(Resource.Id.txt_date_arrival);// as TextView;
				txtTurnArrivalTime =layoutview.FindViewById<TextView>(Resource.Id.txt_time_arrival);// as TextView;

				txtTurnArrivalEnAirport =layoutview.FindViewById<TextView>(Resource.Id.txt_enairport_arrival);// as TextView;
				txtTurnArrivalChAirport = layoutview.FindViewById<TextView>(Resource.Id.txt_chairport_arrival);// as TextView;
				txtTurnFlyTime = layoutview.FindViewById<TextView>(Resource.Id.txt_flytime);// as TextView;

				txtTurnPlace.Text = _Segment.fCityName;

                // The layover runs from the previous segment's arrival (tdate plus ttime) to this
                // segment's departure. Each date is turned into a short date string, joined with
                // its time and parsed again under the current culture.
                DateTime _OrderDate = (DateTime)ValueTransform.ConvertStringToDateTime(_AllList[i - 1].tdate);
                DateTime gogo_time = DateTime.Parse(_OrderDate.ToShortDateString() + " " + _AllList[i - 1].ttime);

                DateTime _SegmentDate = (DateTime)ValueTransform.ConvertStringToDateTime(_Segment.fdate);
                DateTime come_time = DateTime.Parse(_SegmentDate.ToShortDateString() + " " + _Segment.ftime);
                // ValueTransform.GetDateTimeSpan of those two moments fills the "約…小時" label.
                txtTurnTime.Text = string.Format("約{0}小時",ValueTransform.GetDateTimeSpan(gogo_time, come_time,1));
                
				
				imageLoader.DisplayImage(FlightTicketFun.GetLogoUrl(_Segment.carr), imgTurnAirline, options);



				// The default logo shows until the image loader, fetching off the UI thread, shows
				// the logo.
				imgTurnAirline.SetImageResource (BaseActivity.DefIconLogo);
				imageLoader.DisplayImage(FlightTicketFun.GetLogoUrl(_Segment.carr), imgTurnAirline, options);

				txtTurnAirline.Text = _Segment.carrName + " " + _Segment.carr + _Segment.flightno;
                if (!string.IsNullOrEmpty(_Segment.equipment_type))
                {
					var _equipment_types = _Segment.equipment_type.Split(' ');
                    txtTurnAirlineType.Text = "機型 " + _equipment_types[_equipment_types.Length - 1];
                }
                else
                {
                    txtTurnAirlineType.Text = "機型 依航空公司公佈為主";
                }

                txtTurnGoDate.Text = DateTime.ParseExact(_Segment.fdate, "yyyyMMdd", null).ToString("MM/dd");
                txtTurnGoTime.Text = _Segment.ftime;
                txtTurnGoEnAirport.Text = _Segment.fcity;
                // Unlike the first legs in SetData, the row uses the city names with no
                // airport-name fallback.
                txtTurnGoChAirport.Text = _Segment.fCityName;
                txtTurnArrivalDate.Text = DateTime.ParseExact(_Segment.tdate, "yyyyMMdd", null).ToString("MM/dd");
                txtTurnArrivalTime.Text = _Segment.ttime;
                txtTurnArrivalEnAirport.Text = _Segment.tcity;
                txtTurnArrivalChAirport.Text = _Segment.tCityName;

                var _segflytime = _Segment.flytime / 60;

                txtTurnFlyTime.Text = string.Format("{0}小時{1}分", _segflytime.ToString(), (_Segment.flytime - (_segflytime * 60)).ToString());

                // Rows are appended in segment order.
                addLayout.AddView(layoutview);

                if (!isSingle)
                {
                    switch (type)
                    {
                        case EnumFlightType.Outbound:

                            
                            // This reads one index past i. For round-trip lists a return segment
                            // follows the outbound ones, so the loop stops here first.
                            if (_AllList[i+1].comeback == "1")
                            {
                                // SetData reads this index as the first return leg.
                                AirFlyCount = i+1;
                                return;
                            }


                            break;
                    }
                }
            }
        }


		/// Bitmap is http request
		public Bitmap GetBitmap(string url) {
			
			try {
				

				// Makes a blocking HTTP request, copies the whole response into memory and decodes
				// it as a bitmap.
				HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(url);
				using (var httpResponse = (HttpWebResponse)httpRequest.GetResponse())
				{
					using (var responseStream = httpResponse.GetResponseStream())
					{
						MemoryStream memoryStream = new MemoryStream();
						responseStream.CopyTo(memoryStream);

						// GetBuffer can be longer than the data written, so Length limits the
						// decode to the bytes actually copied.
						return BitmapFactory.DecodeByteArray(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
					}
				}
			} catch  { 
				// Any failure returns null instead of throwing, including a bad URL, a network
				// error, an error status (which GetResponse throws on) or a decode failure.
				return null;
			}

		}



    }
}
