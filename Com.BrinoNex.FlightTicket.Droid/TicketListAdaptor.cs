/*
 * Renders flight search results, one FileLayout row per FlightSegment in FlightSegmentList. Each
 * row shows the price, the carrier logo and an outbound and return summary. Legs in
 * FlightSegInfo.FlightSegList are tagged by comeback, "0" for outbound and "1" for return. The
 * indexing assumes every outbound leg comes before every return leg. Up to two extra legs per
 * direction fill additional rows, which are shown only when the itinerary has connections.
 * RefreshData swaps the model and rebinds the list. The type string fixed at construction decides
 * whether transit and seat-status views are hidden.
 */
using System;
using System.Linq;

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

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// 機票搜尋後的清單
    /// </summary>
    public class TicketListAdaptor : BaseAdapter
    {
        private FlightTicketModel flightTicketModel;
        private Activity activity;
        /// <summary>
        /// A value of "0" hides the transit layout and seat-status image in every row; any other
        /// value leaves them as inflated.
        /// </summary>
        private string type;

        /// <summary>
        /// Shared by every logo load: empty_photo is shown while loading, for an empty URL and on
        /// failure, and images are cached in memory and on disk as RGB_565.
        /// </summary>
        private DisplayImageOptions options;
        private ImageLoader imageLoader;

        public TicketListAdaptor(Activity _activity, FlightTicketModel _flightTicketModel, string _type)
        {
            this.activity = _activity;
            this.flightTicketModel = _flightTicketModel;
            this.type = _type;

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
        /// Always null; rows are read from FlightSegmentList by position.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Replaces the whole model; NotifyDataSetChanged makes the ListView read Count again and
        /// rebind the visible rows.
        /// </summary>
        public void RefreshData(FlightTicketModel _flightTicketModel)
        {
            this.flightTicketModel = _flightTicketModel;
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View cell = convertView;

            bool haveThreeRow = false;

            //2013/12/17 add
            FlightSegment flightSegment = flightTicketModel.FlightSegmentList[position];

            // Number of return legs; zero means a one-way itinerary.
            int ComeCounts = (from p in flightSegment.FlightSegInfo.FlightSegList
                              where p.comeback == "1"
                              select p).Count(); 

            //2013/12/17 add

            if (cell == null)
            {
                cell = activity.LayoutInflater.Inflate(Resource.Layout.FileLayout, parent, false);
            }
            // Extra rows are needed once some direction has more than one leg. A one-way itinerary
            // needs over 1 leg, a round trip over 2. A direct round trip has 2 legs and stays
            // compact; one outbound connection plus a direct return makes 3 and expands.
            if(ComeCounts == 0)
            {
                if (flightSegment.FlightSegInfo.FlightSegList.Count > 1)
                {
                    haveThreeRow = true;
                }
                else
                {
                    haveThreeRow = false;
                }
            }
            else
            {
                if (flightSegment.FlightSegInfo.FlightSegList.Count > 2)
                {
                    haveThreeRow = true;
                }
                else
                {
                    haveThreeRow = false;
                }
            }

            TextView airview_air = cell.FindViewById<TextView>(Resource.Id.AirRow_AirlineName); //航空公司
            ImageView ImageView_AirLine = cell.FindViewById<ImageView>(Resource.Id.AirImageView);//航空公司圖示

            LinearLayout DepLayout = cell.FindViewById<LinearLayout>(Resource.Id.DepLayout);
            LinearLayout RetLayout = cell.FindViewById<LinearLayout>(Resource.Id.RetLayout);

            TextView AirRow_Price1 = cell.FindViewById<TextView>(Resource.Id.AirRow_Price1); //價格
            ImageView Tag_Img_Sit = cell.FindViewById<ImageView>(Resource.Id.Tag_Img_Sit); //行程單訂位資訊狀態

            TextView AirRow_DepTime = cell.FindViewById<TextView>(Resource.Id.AirRow_DepTime); //去程 時間
            TextView AirRow_DepCity1 = cell.FindViewById<TextView>(Resource.Id.AirRow_DepCity1); //去程 起飛城市
            TextView AirRow_ArrTime = cell.FindViewById<TextView>(Resource.Id.AirRow_ArrTime);   //去程 到達時間
            TextView AirRow_ArrCity1 = cell.FindViewById<TextView>(Resource.Id.AirRow_ArrCity1); //去程 到達城市
            TextView AirRow_RetDepTime = cell.FindViewById<TextView>(Resource.Id.AirRow_RetDepTime); //回程 時間
            TextView AirRow_RetDepCity1 = cell.FindViewById<TextView>(Resource.Id.AirRow_RetDepCity1); //回程 起飛城市
            TextView AirRow_RetArrTime = cell.FindViewById<TextView>(Resource.Id.AirRow_RetArrTime); //回程 到達時間
            TextView AirRow_RetArrCity1 = cell.FindViewById<TextView>(Resource.Id.AirRow_RetArrCity1); //回程 到達城市
            LinearLayout Layout_transit = cell.FindViewById<LinearLayout>(Resource.Id.Layout_transit);

            // type is fixed per adapter, so nothing re-shows these views and every row is treated
            // alike.
            if (type == "0")
            {
                Layout_transit.Visibility = ViewStates.Gone;
                Tag_Img_Sit.Visibility = ViewStates.Gone;
            }

            airview_air.Text = flightSegment.FlightSegInfo.FlightSegList[0].carrName;
            // The displayed price is fare plus both taxes, formatted with the custom pattern 0,0.
            // 12345 shows as 12,345, and values under 10 are padded to two digits, so 5 shows as
            // 05.
            AirRow_Price1.Text = String.Format("{0:0,0}", flightSegment.EquivFareAmount + flightSegment.TotalQTaxAmount + flightSegment.TotalTaxAmount);

            imageLoader.DisplayImage(flightSegment.FlightSegInfo.FlightSegList[0].carr_icon, ImageView_AirLine, options);

            int GoTransferCounts = 0;
            int ComeTransferCounts = 0;
            // Connections per direction are that direction's leg count minus one. A direction with
            // no legs gives -1, and its loop below does not run.
            GoTransferCounts = (from w in flightSegment.FlightSegInfo.FlightSegList
                                where w.comeback == "0"
                            select w).Count() - 1;

            ComeTransferCounts = (from w in flightSegment.FlightSegInfo.FlightSegList
                                  where w.comeback == "1"
                                  select w).Count() - 1;

            AirRow_DepTime.Text = flightSegment.FlightSegInfo.GoDepTime;
            AirRow_DepCity1.Text = flightSegment.FlightSegInfo.GoDepCity;
            AirRow_ArrTime.Text = flightSegment.FlightSegInfo.GoArrTime;
            AirRow_ArrCity1.Text = flightSegment.FlightSegInfo.GoArrCity;

            // On a connecting outbound trip, the header arrival is that of list index 0, the first
            // transfer point; the remaining legs go in the DepSegment rows.
            if (GoTransferCounts > 0)
            {
                AirRow_ArrTime.Text = flightSegment.FlightSegInfo.FlightSegList[0].ttime;
                AirRow_ArrCity1.Text = flightSegment.FlightSegInfo.FlightSegList[0].tcity;
            }

            LinearLayout DepLayout_2 = cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_2);
            LinearLayout DepLayout_3 = cell.FindViewById<LinearLayout>(Resource.Id.DepLayout_3);
            LinearLayout RetLayout_2 = cell.FindViewById<LinearLayout>(Resource.Id.RetLayout_2);
            LinearLayout RetLayout_3 = cell.FindViewById<LinearLayout>(Resource.Id.RetLayout_3);

            if (haveThreeRow)
            {
                bool haveDepthirdRow = false;
                bool haveDepthreearDow = false;

                TextView DepSegment1_DepTime = cell.FindViewById<TextView>(Resource.Id.DepSegment1_DepTime);
                TextView DepSegment1_DepCity = cell.FindViewById<TextView>(Resource.Id.DepSegment1_DepCity);
                TextView DepSegment1_ArrTime = cell.FindViewById<TextView>(Resource.Id.DepSegment1_ArrTime);
                TextView DepSegment1_ArrCity = cell.FindViewById<TextView>(Resource.Id.DepSegment1_ArrCity);
                TextView DepSegment2_DepTime = cell.FindViewById<TextView>(Resource.Id.DepSegment2_DepTime);
                TextView DepSegment2_DepCity = cell.FindViewById<TextView>(Resource.Id.DepSegment2_DepCity);
                TextView DepSegment2_ArrTime = cell.FindViewById<TextView>(Resource.Id.DepSegment2_ArrTime);
                TextView DepSegment2_ArrCity = cell.FindViewById<TextView>(Resource.Id.DepSegment2_ArrCity);

                // Outbound extra rows start at list index 1. Only indexes 1 and 2 get rows, so a
                // third outbound connection is not shown.
                int j = 1;
                for (int i = 0; i < GoTransferCounts; i++)
                {
                    if (i == 0)
                    {
                        DepSegment1_DepTime.Text = flightSegment.FlightSegInfo.FlightSegList[j].ftime;
                        DepSegment1_DepCity.Text = flightSegment.FlightSegInfo.FlightSegList[j].fcity;
                        DepSegment1_ArrTime.Text = flightSegment.FlightSegInfo.FlightSegList[j].ttime;
                        DepSegment1_ArrCity.Text = flightSegment.FlightSegInfo.FlightSegList[j].tcity;
                        haveDepthirdRow = true;
                    }

                    if (i == 1)
                    {
                        DepSegment2_DepTime.Text = flightSegment.FlightSegInfo.FlightSegList[j].ftime;
                        DepSegment2_DepCity.Text = flightSegment.FlightSegInfo.FlightSegList[j].fcity;
                        DepSegment2_ArrTime.Text = flightSegment.FlightSegInfo.FlightSegList[j].ttime;
                        DepSegment2_ArrCity.Text = flightSegment.FlightSegInfo.FlightSegList[j].tcity;
                        haveDepthreearDow = true;
                    }
                    j++;
                }

                //20121211 change
                if (!haveDepthirdRow)
                {
                    // When haveThreeRow is set only by return connections, GoTransferCounts is 0
                    // and both outbound rows are hidden here.
                    DepLayout_2.Visibility = ViewStates.Gone;
                }
                else
                {
                    DepLayout_2.Visibility = ViewStates.Visible;
                }

                if (!haveDepthreearDow)
                {
                    DepLayout_3.Visibility = ViewStates.Gone;
                }
                else
                {
                    DepLayout_3.Visibility = ViewStates.Visible;
                }
                //20121211 change
            }

            AirRow_RetDepTime.Text = flightSegment.FlightSegInfo.ReturnDepTime;
            AirRow_RetDepCity1.Text = flightSegment.FlightSegInfo.ReturnDepCity;
            AirRow_RetArrTime.Text = flightSegment.FlightSegInfo.ReturnArrTime;
            AirRow_RetArrCity1.Text = flightSegment.FlightSegInfo.ReturnArrCity;

            if (ComeTransferCounts > 0)
            {
                // Index GoTransferCounts+1 equals the number of outbound legs, which is the first
                // return leg when outbound legs come first. With 2 outbound and 2 return legs,
                // GoTransferCounts is 1, index 2 is the first return leg, and the return rows
                // begin at index 3.
                AirRow_RetArrTime.Text = flightSegment.FlightSegInfo.FlightSegList[GoTransferCounts+1].ttime;
                AirRow_RetArrCity1.Text = flightSegment.FlightSegInfo.FlightSegList[GoTransferCounts+1].tcity;
            }

            //回程
            if (haveThreeRow)
            {

                bool ComebackfirstRow = false;
                bool ComebacksecondRow = false;
                
                //三行新增
                TextView RetSegment1_DepTime = cell.FindViewById<TextView>(Resource.Id.RetSegment1_DepTime);
                TextView RetSegment1_DepCity = cell.FindViewById<TextView>(Resource.Id.RetSegment1_DepCity);
                TextView RetSegment1_ArrTime = cell.FindViewById<TextView>(Resource.Id.RetSegment1_ArrTime);
                TextView RetSegment1_ArrCity = cell.FindViewById<TextView>(Resource.Id.RetSegment1_ArrCity);
                TextView RetSegment2_DepTime = cell.FindViewById<TextView>(Resource.Id.RetSegment2_DepTime);
                TextView RetSegment2_DepCity = cell.FindViewById<TextView>(Resource.Id.RetSegment2_DepCity);
                TextView RetSegment2_ArrTime = cell.FindViewById<TextView>(Resource.Id.RetSegment2_ArrTime);
                TextView RetSegment2_ArrCity = cell.FindViewById<TextView>(Resource.Id.RetSegment2_ArrCity);

                // Starts at the second return leg, mirroring how the outbound rows start after the
                // header's leg.
                int i = GoTransferCounts+2;
                for (int j = 0; j < ComeTransferCounts; j++)
                {
                    if (j == 0)
                    {
                        RetSegment1_DepTime.Text = flightSegment.FlightSegInfo.FlightSegList[i].ftime;
                        RetSegment1_DepCity.Text = flightSegment.FlightSegInfo.FlightSegList[i].fcity;
                        RetSegment1_ArrTime.Text = flightSegment.FlightSegInfo.FlightSegList[i].ttime;
                        RetSegment1_ArrCity.Text = flightSegment.FlightSegInfo.FlightSegList[i].tcity;
                        ComebackfirstRow = true;
                    }

                    if (j == 1)
                    {
                        RetSegment2_DepTime.Text = flightSegment.FlightSegInfo.FlightSegList[i].ftime;
                        RetSegment2_DepCity.Text = flightSegment.FlightSegInfo.FlightSegList[i].fcity;
                        RetSegment2_ArrTime.Text = flightSegment.FlightSegInfo.FlightSegList[i].ttime;
                        RetSegment2_ArrCity.Text = flightSegment.FlightSegInfo.FlightSegList[i].tcity;
                        ComebacksecondRow = true;
                    }
                    i++;
                }

                if (!ComebackfirstRow)
                {
                    RetLayout_2.Visibility = ViewStates.Gone;
                }
                else
                {
                    RetLayout_2.Visibility = ViewStates.Visible;
                }
                if (!ComebacksecondRow)
                {
                    RetLayout_3.Visibility = ViewStates.Gone;
                }
                else
                {
                    RetLayout_3.Visibility = ViewStates.Visible;
                }

            }
            //回程

            if (!haveThreeRow)
            {
                // Compact itineraries hide all four extra rows, so a recycled view that last
                // showed a connecting itinerary drops them.
                DepLayout_2.Visibility = ViewStates.Gone;
                DepLayout_3.Visibility = ViewStates.Gone;

                RetLayout_2.Visibility = ViewStates.Gone;
                RetLayout_3.Visibility = ViewStates.Gone;
            }

            // Width fills the list and height wraps, so the row's height follows whichever segment
            // rows remain visible.
            cell.LayoutParameters = new Android.Widget.AbsListView.LayoutParams(Android.Widget.AbsListView.LayoutParams.MatchParent, Android.Widget.AbsListView.LayoutParams.WrapContent);
            return cell;
        }

        public override int Count
        {
            get
            {
                // A null FlightSegmentList gives an empty list instead of an exception.
                if (flightTicketModel.FlightSegmentList != null)
                {
                    return flightTicketModel.FlightSegmentList.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Delegates to the base, so all rows share one view type and any convertView may be reused
        /// for any position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return base.GetItemViewType(position);
        }

        public override int ViewTypeCount
        {
            get
            {
                return base.ViewTypeCount;
            }
        }

        public void ViewHolder()
        {

        }

    }
}
