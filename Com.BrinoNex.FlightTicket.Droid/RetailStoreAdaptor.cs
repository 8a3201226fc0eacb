/*
 * Shows one of three store lists from a RetailModel in a single row layout: 24-hour stores, areas
 * with their store totals, or nearby stores with distances. The EnumRetailType passed to the
 * constructor fixes which list the indexer, Count and GetView read. All three switch on it and
 * must stay in step when a case is added.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Com.BrinoNex.FlightTicket.Model;
using Com.BrinoNex.FlightTicket.ViewModels;

using Com.Nostra13.Universalimageloader.Core;

namespace Com.BrinoNex.FlightTicket.Droid
{
    class RetailStoreAdaptor : BaseAdapter<object>
    {
        Activity _activity;
        RetailModel retailStore = null;
        EnumRetailType listType = EnumRetailType.Retail24H;

        public RetailStoreAdaptor(Activity activity, RetailModel retailList, EnumRetailType type)
            : base()
        {
            this._activity = activity;
            this.retailStore = retailList;
            this.listType = type;
        }

        /// <summary>
        /// Returns the element from the list chosen by listType; an unmatched type returns a boxed
        /// 0 instead of a store.
        /// </summary>
        public override object this[int position]
        {
            get
            {
                switch (listType)
                {
                    case EnumRetailType.Retail24H:
                        return retailStore.Retails24Hr[position];
                    case EnumRetailType.Retailarea:
                        return retailStore.RetailAreaList[position];
                    case EnumRetailType.Retailnearby:
                        return retailStore.RetailList[position];
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Uses LINQ Count() on the chosen list; an unmatched type gives an empty list.
        /// </summary>
        public override int Count
        {
            get
            {
                switch (listType)
                {
                    case EnumRetailType.Retail24H:
                        return retailStore.Retails24Hr.Count();
                    case EnumRetailType.Retailarea:
                        return retailStore.RetailAreaList.Count();
                    case EnumRetailType.Retailnearby:
                        return retailStore.RetailList.Count();
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Always null; the indexer is the way to get a row's object.
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View cell = convertView;

            if (cell == null)
            {
                // Inflated with a null parent, so layout_ attributes on the XML root are not
                // applied.
                cell = _activity.LayoutInflater.Inflate(Resource.Layout.FlightVerifyTicket, null);
            } 

            TextView Txt_RetailName = cell.FindViewById<TextView>(Resource.Id.txt_trade_confirm_trip);
            TextView TitleVerifyTickentTextView = cell.FindViewById<TextView>(Resource.Id.title_verify_ticket_text_view);
            ImageView ImageView_Vrrows = cell.FindViewById<ImageView>(Resource.Id.img_line);

            // Each case hides only what its mode does not use and returns early. Since listType
            // never changes after construction, recycled views never need those views shown again.
            switch (listType)
            {
                case EnumRetailType.Retail24H:
                    Retail store24 = retailStore.Retails24Hr[position];
                    ImageView_Vrrows.Visibility = ViewStates.Gone;
                    TitleVerifyTickentTextView.Visibility = ViewStates.Gone;
                    Txt_RetailName.Text = store24.RetailNameTW;
                    return cell;

                case EnumRetailType.Retailarea:
                    RetailAreaClass area = retailStore.RetailAreaList[position];
                    ImageView_Vrrows.Visibility = ViewStates.Gone;
                    Txt_RetailName.Text = area.AreaName;
                    // For an area whose TotalRetail is 12, this reads 共有12間門市.
                    TitleVerifyTickentTextView.Text = "共有" + area.TotalRetail.ToString() + "間門市";

                    return cell;
                case EnumRetailType.Retailnearby:

                    Retail retail = retailStore.RetailList[position];

                    Txt_RetailName.Text = retail.RetailNameTW;
                    // Only nearby stores recolour the subtitle, to #0f9fff.
                    TitleVerifyTickentTextView.SetTextColor(Color.ParseColor("#0f9fff"));
                    // Distance is converted with the invariant culture, so a "." decimal separator
                    // is read the same on any device locale. It is then rounded to one decimal,
                    // and F1 keeps the trailing digit: a distance of 3 shows as 距離3.0公里 and 0.96
                    // as 距離1.0公里.
                    var distance = Math.Round(Convert.ToDouble(retail.Distance, System.Globalization.CultureInfo.InvariantCulture), 1);
                    TitleVerifyTickentTextView.Text = "距離" +distance.ToString("F1") +"公里";
                    return cell;
                default:
                    return cell;
            }
        }
    }
}
