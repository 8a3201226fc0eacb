/*
 * Flattens AirportModel.data into one list of CityModels; each data entry has a lineName and its
 * cities. Each group's header entry comes first, followed by one entry per city, and the header
 * indices are remembered. GetItemViewType uses those indices to tell header rows (0) from city
 * rows (1). GetView shows either the header section or the item section of a single shared row
 * layout. ViewHolder caches the row's three TextViews in the view's Tag, so recycled rows skip the
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.BrinoNex.FlightTicket.ViewModels;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class AirportsAdaptor : BaseAdapter
    {
        Activity activity;
        AirportModel Airport;
        List<CityModels> DataList = new List<CityModels>();
        /// <summary>
        /// Sorted indices in DataList that hold a group header.
        /// </summary>
        SortedSet<int> headerPositions = new SortedSet<int>();

        public AirportsAdaptor(Android.App.Activity _activity, AirportModel Airport)
        {
            this.activity = _activity;
            this.Airport = Airport;
            var data = Airport.data;
            // A null data leaves DataList empty, so Count is zero.
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    // The header's index is the list length before it is added. Example: group A
                    // with two cities and group B with one give DataList [A, city, city, B, city]
                    // and headerPositions {0, 3}.
                    headerPositions.Add(DataList.Count);
                    DataList.Add(new CityModels() { title = data[i].lineName });
                    for (int j = 0; j < data[i].city.Count; j++)
                    {
                        DataList.Add(new CityModels() { code = data[i].city[j].code, name = data[i].city[j].name });
                    }
                }
            }
        }
        public override int GetItemViewType(int position)
        {
            return headerPositions.Contains(position) ? 0 : 1;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            ViewHolder holder = null;
            var type = GetItemViewType(position);
            if (convertView == null)
            {
                holder = new ViewHolder();
                convertView = activity.LayoutInflater.Inflate(Resource.Layout.ActCitySelecter_Row, parent, false);

                var header_layout = convertView.FindViewById<LinearLayout>(Resource.Id.ActCity_Header_Layout);
                var item_layout = convertView.FindViewById<LinearLayout>(Resource.Id.ActCity_Items_Layout);

                holder.header = convertView.FindViewById<TextView>(Resource.Id.ActCity_Header);
                holder.item1 = convertView.FindViewById<TextView>(Resource.Id.ActCity_Item1);
                holder.item2 = convertView.FindViewById<TextView>(Resource.Id.ActCity_Item2);
                // A new view shows only the section for its type.
                switch (type)
                {
                    case 0:
                        {
                            header_layout.Visibility = ViewStates.Visible;
                            item_layout.Visibility = ViewStates.Gone;
                        }
                        break;
                    case 1:
                        {
                            header_layout.Visibility = ViewStates.Gone;
                            item_layout.Visibility = ViewStates.Visible;
                        }
                        break;
                }
                convertView.Tag = holder;
            }
            else
            {
                holder = (ViewHolder)convertView.Tag;
                var header_layout = convertView.FindViewById<LinearLayout>(Resource.Id.ActCity_Header_Layout);
                var item_layout = convertView.FindViewById<LinearLayout>(Resource.Id.ActCity_Items_Layout);

                // Visibility is set again on recycled views, because a view first built for a
                // header may come back for a city row, or the reverse.
                switch (type)
                {
                    case 0:
                        {
                            header_layout.Visibility = ViewStates.Visible;
                            item_layout.Visibility = ViewStates.Gone;
                        }
                        break;
                    case 1:
                        {
                            header_layout.Visibility = ViewStates.Gone;
                            item_layout.Visibility = ViewStates.Visible;
                        }
                        break;
                }
            }

            // All three texts are set on every row. Header entries leave name and code unset and
            // city entries leave title unset, and those texts sit in the hidden section.
            holder.header.Text = DataList[position].title;
            holder.item1.Text = DataList[position].name;
            holder.item2.Text = DataList[position].code;

            convertView.LayoutParameters = new AbsListView.LayoutParams(
                 ViewGroup.LayoutParams.MatchParent,
                 ViewGroup.LayoutParams.WrapContent);

            return convertView;
        }

        public override int Count
        {
            get
            {
                return DataList.Count;
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag, which holds a Java object.
    /// </summary>
    class ViewHolder : Java.Lang.Object
    {
        // 顯示文字
        public TextView header;
        public TextView item1;
        public TextView item2;
    }
}
