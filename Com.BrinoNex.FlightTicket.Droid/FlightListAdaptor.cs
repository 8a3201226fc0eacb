/*
 * Feeds a ListView with popular flight routes, one row per entry of flight.SegmentList, where each
 * entry is the list of legs for one route. GetView inflates or reuses a HotFlightListRow. It binds
 * the first leg to the row header and legs 1 and 2 to extra blocks, then shows or hides those
 * blocks by leg count. Carrier logos are loaded through the shared Universal Image Loader
 * instance, using options built once in the constructor. Tapping a row's booking button copies
 * that route's carrier and end cities into the shared BaseActivity.ThisSearchModel before an
 * Intent opens ActTicketSearch.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Com.Nostra13.Universalimageloader.Core;

using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;
using BelneTec.Components.Util;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// 熱門機票清單
    /// </summary>
    public class FlightListAdaptor : BaseAdapter
    {
        private Activity activity;
        /// <summary>
        /// Route source: SegmentList[i] holds the legs shown in row i, and Count returns the size
        /// of SegmentList.
        /// </summary>
        private FlightTicketModel flight;
        /// <summary>
        /// Loading indicator created once per adapter and shared by every row; only the booking
        /// click handler starts it.
        /// </summary>
        private LoadingMonthView loadingMV;

        /// <summary>
        /// Reassigned on every GetView call, so it refers only to the button of the row bound most
        /// recently; the click handler does not read it.
        /// </summary>
        private LinearLayout uc_flight_btn;

        /// <summary>
        /// Shared by every logo load. empty_photo is shown while loading, for an empty URL and on
        /// failure. Bitmaps are cached in memory and on disk and decoded as RGB_565, which takes 2
        /// bytes per pixel instead of 4.
        /// </summary>
        private DisplayImageOptions options;
        private ImageLoader imageLoader;

        public FlightListAdaptor(Activity _activity, FlightTicketModel _flight)
        {
            this.activity = _activity;
            this.flight = _flight;
            loadingMV = new LoadingMonthView(activity);
            loadingMV._activity = activity;
            // The indicator ends the constructor stopped; SetStart is called only from the booking
            // click handler.
            loadingMV.SetLoading();
            loadingMV.SetStop();
            imageLoader = Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance;
            options = new DisplayImageOptions.Builder()
                .ShowStubImage(Resource.Drawable.empty_photo)
                .ShowImageForEmptyUri(Resource.Drawable.empty_photo)
                .ShowImageOnFail(Resource.Drawable.empty_photo)
                .CacheInMemory(true)
                .CacheOnDisk(true)
                .BitmapConfig(Android.Graphics.Bitmap.Config.Rgb565)
                .Build();
        }

        /// <summary>
        /// Rows are not exposed as Java objects, so this always returns null; row data has to be
        /// read from flight.SegmentList by position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        /// <summary>
        /// The row position doubles as its id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            bool haveDepthirdRow = false;
            bool haveDepthreearDow = false;

            View view_cell = convertView;

            // The click handler is attached only when a view is newly inflated, so a recycled view
            // keeps its single handler. That is why the handler reads the position from the view's
            // Tag at click time instead of capturing the position argument.
            if (view_cell == null)
            {
                view_cell = activity.LayoutInflater.Inflate(Resource.Layout.HotFlightListRow, parent, false);
                uc_flight_btn = view_cell.FindViewById<LinearLayout>(Resource.Id.uc_flight_btn);
                uc_flight_btn.Click += delegate(object sender, EventArgs e)
                {
                    // Tag holds the position from the last GetView that bound this view, so a
                    // recycled row books the route it currently shows.
                    List<Segment> flightSegment = flight.SegmentList[(int)view_cell.Tag];

                    // Carrier and origin come from the first leg and destination from the last.
                    // For a route A→B→C, the search becomes A to C on the first leg's carrier.
                    BaseActivity.ThisSearchModel.AirLineData.code = flightSegment[0].carr;
                    BaseActivity.ThisSearchModel.AirLineData.name = flightSegment[0].carrName;
                    BaseActivity.ThisSearchModel.GoCityLine.code = flightSegment[0].fcity;  //始發機場
                    BaseActivity.ThisSearchModel.GoCityLine.name = flightSegment[0].fCityName;
                    BaseActivity.ThisSearchModel.ArrCityLine.code = flightSegment[flightSegment.Count - 1].tcity; //終點機場
                    BaseActivity.ThisSearchModel.ArrCityLine.name = flightSegment[flightSegment.Count - 1].tCityName;

                    // SetStart and SetStop both run before StartActivity, so the indicator is
                    // already stopped when the next screen opens.
                    loadingMV.SetStart();
                    Android.Content.Intent intent = new Android.Content.Intent();
                    intent.SetClass(activity, typeof(ActTicketSearch));
                    intent.PutExtra("FlightSearch", "FlightSearch");
                    loadingMV.SetStop();
                    activity.StartActivity(intent);
                };
            }

            // Set on every bind, recycled or fresh, because the click handler depends on it.
            view_cell.Tag = position;
            uc_flight_btn = view_cell.FindViewById<LinearLayout>(Resource.Id.uc_flight_btn);

            List<Segment> flight_Segment = flight.SegmentList[position];

            TextView airview_air = view_cell.FindViewById<TextView>(Resource.Id.AirRow_AirlineName); //航空公司
            TextView AirRow_CarrCode = view_cell.FindViewById<TextView>(Resource.Id.AirRow_CarrCode);// 航空公司代號
            TextView AirRow_Day = view_cell.FindViewById<TextView>(Resource.Id.AirRow_Day);//營運時間
            TextView AirRow_DepTime = view_cell.FindViewById<TextView>(Resource.Id.AirRow_DepTime); //起飛時間
            TextView AirRow_DepCity1 = view_cell.FindViewById<TextView>(Resource.Id.AirRow_DepCity1);//起飛城市
            TextView PlaneRow_Arr_Time2_1 = view_cell.FindViewById<TextView>(Resource.Id.PlaneRow_Arr_Time2_1); //抵達時間
            TextView PlaneRow_Arr_City = view_cell.FindViewById<TextView>(Resource.Id.PlaneRow_Arr_City); //抵達城市
            LinearLayout LinearLayout1 = view_cell.FindViewById<LinearLayout>(Resource.Id.LinearLayout1);
            LinearLayout DepLayout_1 = view_cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_1);
            LinearLayout DepLayout_2 = view_cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_2);
            LinearLayout DepLayout_3 = view_cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_3);
            LinearLayout DepLayout_4 = view_cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_4);

            // A previous bind of a recycled view may have hidden these blocks. They are made
            // visible first and hidden again further down as the leg count requires.
            DepLayout_1.Visibility = ViewStates.Visible;
            LinearLayout DepLayout_item1 = view_cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_item1);
            DepLayout_item1.Visibility = ViewStates.Visible;
            LinearLayout DepLayout_3_1_item1 = view_cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_3_1_item1);
            DepLayout_3_1_item1.Visibility = ViewStates.Visible;

            //航空公司LOGO
            ImageView ImageView_AirLine = view_cell.FindViewById<ImageView>(Resource.Id.AirImageView);
            imageLoader.DisplayImage(flight_Segment[0].carr_icon, ImageView_AirLine, options);

            //2012/12/17
            DateTime? OlddeptDay = ValueTransform.ConvertStringToDateTime(flight_Segment[0].fdate);

            // The cutoff is today plus CalendarDefaultDate.DefaultGoDate() days, turned into a
            // short date string and parsed back to drop the time of day, which leaves midnight of
            // that day. For example, if DefaultGoDate() returns 2, a route whose first leg leaves
            // tomorrow hides the button, while one leaving two days from now at any hour keeps it.
            // Invisible rather than Gone keeps the button's space in the row.
            if (OlddeptDay.Value < DateTime.Parse(DateTime.Now.AddDays(CalendarDefaultDate.DefaultGoDate()).ToShortDateString()))  //去程日期早於可訂日期時 隱藏「立刻訂位」按鈕
            {
                uc_flight_btn.Visibility = ViewStates.Invisible;
            }
            else
            {
                uc_flight_btn.Visibility = ViewStates.Visible;
            }
            //2012/12/17

            airview_air.Text = flight_Segment[0].carrName;
            AirRow_CarrCode.Text = "";
            AirRow_CarrCode.Text = flight_Segment[0].carr + flight_Segment[0].flightno;

            // flyday digits 1 to 6 become 一 to 六, 7 becomes 日, and dashes are dropped, so "1-3-5"
            // becomes "一三五". A string listing all seven days in order, such as "1234567" or
            // "1-2-3-4-5-6-7", collapses to 每天.
            string carr_flyday = flight_Segment[0].flyday.Replace("1", "一").Replace("2", "二").Replace("3", "三").Replace("4", "四").Replace("5", "五").Replace("6", "六").Replace("7", "日").Replace("-", "");
            if (carr_flyday == "一二三四五六日")
            {
                carr_flyday = "每天";
            }
            AirRow_Day.Text = carr_flyday;//第一個航段營運日

            // The header shows city codes and the first leg's own arrival, so on a connecting
            // route it ends at the first transfer point.
            AirRow_DepTime.Text = flight_Segment[0].ftime;
            AirRow_DepCity1.Text = flight_Segment[0].fcity;

            PlaneRow_Arr_Time2_1.Text = flight_Segment[0].ttime;
            PlaneRow_Arr_City.Text = flight_Segment[0].tcity;


            // Only indexes 1 and 2 are rendered; a route with four or more legs loops past them
            // without showing the rest.
            if (flight_Segment.Count > 1)
            {
                for (int i = 1; i < flight_Segment.Count; i++)
                {
                    if (i == 1)
                    {
                        TextView airview_flightship2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_FlyName1_2);
                        // 國際機場 is stripped before 機場 so the whole suffix goes; in the other order
                        // 國際 would be left behind. The airport code is then appended to the
                        // shortened name.
                        airview_flightship2.Text = flight_Segment[i].fairportName.Replace("國際機場", "").Replace("機場", "") + flight_Segment[i].fairport;
                        haveDepthirdRow = true;
                        TextView FlightRow_AirlineName_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_AirlineName_2);
                        TextView FlightRow_CarrCode_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_CarrCode_2);
                        TextView FlightRow_Day_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_Day_2);
                        TextView FlightRow_DepTime_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_DepTime_2);
                        TextView FlightRow_DepCity_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_DepCity_2);
                        TextView FlightRow_ArrTime_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_ArrTime_2);
                        TextView FlightRow_ArrCity_2 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_ArrCity_2);

                        ImageView ImageFlightView_2 = view_cell.FindViewById<ImageView>(Resource.Id.ImageFlightView_2);
                        imageLoader.DisplayImage(flight_Segment[i].carr_icon, ImageFlightView_2, options);

                        FlightRow_AirlineName_2.Text = flight_Segment[i].carrName;
                        FlightRow_CarrCode_2.Text = flight_Segment[i].carr + flight_Segment[i].flightno;
                        // Same weekday conversion as the header, applied to the second leg.
                        string carr_flyday_2 = flight_Segment[i].flyday.Replace("1", "一").Replace("2", "二").Replace("3", "三").Replace("4", "四").Replace("5", "五").Replace("6", "六").Replace("7", "日").Replace("-", "");
                        if (carr_flyday_2 == "一二三四五六日")
                        {
                            carr_flyday_2 = "每天";
                        }
                        FlightRow_Day_2.Text = carr_flyday_2;
                        FlightRow_DepTime_2.Text = flight_Segment[i].ftime;
                        FlightRow_DepCity_2.Text = flight_Segment[i].fcity;
                        FlightRow_ArrTime_2.Text = flight_Segment[i].ttime;
                        FlightRow_ArrCity_2.Text = flight_Segment[i].tcity;
                    }

                    if (i == 2)
                    {
                        TextView airview_flightship3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_FlyName3_1);
                        airview_flightship3.Text = flight_Segment[i].fairportName.Replace("國際機場", "").Replace("機場", "") + flight_Segment[i].fairport;
                        haveDepthreearDow = true;
                        TextView FlightRow_AirlineName_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_AirlineName_3);
                        TextView FlightRow_CarrCode_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_CarrCode_3);
                        TextView FlightRow_Day_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_Day_3);
                        TextView FlightRow_DepTime_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_DepTime_3);
                        TextView FlightRow_DepCity_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_DepCity_3);
                        TextView FlightRow_ArrTime_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_ArrTime_3);
                        TextView FlightRow_ArrCity_3 = view_cell.FindViewById<TextView>(Resource.Id.FlightRow_ArrCity_3);

                        ImageView ImageFlightView_3 = view_cell.FindViewById<ImageView>(Resource.Id.ImageFlightView_1_3);
                        imageLoader.DisplayImage(flight_Segment[i].carr_icon, ImageFlightView_3, options);

                        FlightRow_AirlineName_3.Text = flight_Segment[i].carrName;
                        FlightRow_CarrCode_3.Text = flight_Segment[i].carr + flight_Segment[i].flightno;
                        string carr_flyday_3 = flight_Segment[i].flyday.Replace("1", "一").Replace("2", "二").Replace("3", "三").Replace("4", "四").Replace("5", "五").Replace("6", "六").Replace("7", "日").Replace("-", "");
                        if (carr_flyday_3 == "一二三四五六日")
                        {
                            carr_flyday_3 = "每天";
                        }
                        FlightRow_Day_3.Text = carr_flyday_3;
                        FlightRow_DepTime_3.Text = flight_Segment[i].ftime;
                        FlightRow_DepCity_3.Text = flight_Segment[i].fcity;
                        FlightRow_ArrTime_3.Text = flight_Segment[i].ttime;
                        FlightRow_ArrCity_3.Text = flight_Segment[i].tcity;
                    }

                }
                // With more than one leg, index 1 always runs, so haveDepthirdRow is true here. A
                // two-leg route therefore hides DepLayout_3 and the third-leg item.
                if (haveDepthirdRow)
                {
                    DepLayout_3.Visibility = ViewStates.Gone;
                    DepLayout_3_1_item1.Visibility = ViewStates.Gone;

                }
                else
                {
                    DepLayout_3.Visibility = ViewStates.Visible;
                    DepLayout_item1.Visibility = ViewStates.Visible;
                   
                }

                // This check runs after the one above, so for three or more legs it shows
                // DepLayout_3 and the third-leg item again, overriding the Gone just set.
                if (haveDepthreearDow)
                {
                    DepLayout_3.Visibility = ViewStates.Visible;
                    DepLayout_3_1_item1.Visibility = ViewStates.Visible;
                   
                }
                else
                {
                    DepLayout_3_1_item1.Visibility = ViewStates.Gone;
                   
                }
            }
            else
            {
                // Single-leg route: all connection blocks are hidden so a recycled row does not
                // keep legs from an earlier route.
                DepLayout_1.Visibility = ViewStates.Gone;
                DepLayout_item1.Visibility = ViewStates.Gone;
                DepLayout_3_1_item1.Visibility = ViewStates.Gone;
            }
            return view_cell;
        }

        /// <summary>
        /// A null SegmentList gives an empty list instead of an exception.
        /// </summary>
        public override int Count
        {
            get
            {
                if (flight.SegmentList != null)
                {
                    return flight.SegmentList.Count;
                }
                return 0;
            }
        }

    }
}
