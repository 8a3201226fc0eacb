/*
 * Binds each entry of AirLineModel.data to a row showing its code, name and eName, and hides any
 * of the three whose value is null or empty. GetView reuses the recycled view when one is given
 * and inflates the row layout otherwise. It then resets all three texts and visibilities, so a
 * reused row keeps nothing from its earlier airline. Count reports zero when data is null.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.BrinoNex.FlightTicket.ViewModels;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class AirlinesAdaptor : BaseAdapter<Object>
    {
        Activity activity;
        AirLineModel AirLine;
        public AirlinesAdaptor(Activity _activity, AirLineModel _AirLine)
        {
            activity = _activity;
            AirLine = _AirLine;
        }
        /// <summary>
        /// The row ID is simply the position.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Com.BrinoNex.FlightTicket.Model.AirLine airLine = this.AirLine.data[position];
            View view = convertView;

            if (convertView == null)
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.ActAirLineSelecter_Row, parent, false);
            }

            TextView code = view.FindViewById<TextView>(Resource.Id.ActAirLineSelecter_Row_code);
            TextView name = view.FindViewById<TextView>(Resource.Id.ActAirLineSelecter_Row_name);
            TextView eName = view.FindViewById<TextView>(Resource.Id.ActAirLineSelecter_Row_ename);

            code.Text = airLine.code;
            name.Text = airLine.name;
            eName.Text = airLine.eName;

            // Gone rather than Invisible, so an empty field takes no space in the row.
            code.Visibility = string.IsNullOrEmpty(airLine.code) ? ViewStates.Gone : ViewStates.Visible;
            name.Visibility = string.IsNullOrEmpty(airLine.name) ? ViewStates.Gone : ViewStates.Visible;
            eName.Visibility = string.IsNullOrEmpty(airLine.eName) ? ViewStates.Gone : ViewStates.Visible;

            // Full width, with height fitted to the visible texts.
            view.LayoutParameters = new AbsListView.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent);

            return view;
        }
        public override int Count
        {
            get
            {
                return AirLine.data == null ? 0 : AirLine.data.Count;
            }
        }

        /// <summary>
        /// Returns the list entry directly; an index outside data throws from the list itself.
        /// </summary>
        public override Object this[int index]
        {
            get
            {
                return AirLine.data[index];
            }
        }
    }
}
