/*
 * Lists retail stores with name, address, phone and distance, and dials a store's number when its
 * phone area is tapped. The listtype string decides whether the distance row shows: "area" hides
 * it and any other value shows it.
 */
using Android.Widget;
using Android.App;
using System;
using System.Linq;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
	internal class RetailStoreListAdaptor : BaseAdapter<object>
    {
		Activity _activity;
		RetailModel retail;
		string type;
		public RetailStoreListAdaptor(Activity activity,RetailModel retailList,string listtype)
        {
			_activity = activity;
			retail  = retailList;
			type = listtype;
        }

		public override object this[int position]
        {
            get
            {
				return retail.RetailList[position];
            }
        }
        public override int Count
        {
            get
            {
				 return retail.RetailList.Count();
            }
        }
		/// <summary>
		/// Java-side lookups get null; the typed indexer above returns the Retail entry.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
		public override long GetItemId(int position)
        {
            return position;
        }
		public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
			Android.Views.View view = convertView;
			Retail row=retail.RetailList[position];
			if (view == null)
			{
				view = _activity.LayoutInflater.Inflate(Resource.Layout.Retail_Cell, null);

				//撥打電話
				view.FindViewById<LinearLayout>(Resource.Id.layTel).Click += (sender, e) =>
				{
					var tel = ((Android.Views.View)sender).Tag;
					// A missing tag is passed on as null rather than as a string.
					FlightTicketFun.CallPhone(_activity, tel == null ? null : tel.ToString());
				};
			}

			TextView lblshopName=view.FindViewById<TextView>(Resource.Id.lblshopName);
			TextView lblshopAdd = view.FindViewById<TextView>(Resource.Id.lblshopAdd);
			TextView lblDistance = view.FindViewById<TextView>(Resource.Id.lblDistance);
			TextView lblshopTel = view.FindViewById<TextView>(Resource.Id.lblshopTel);
			LinearLayout layTel = view.FindViewById<LinearLayout>(Resource.Id.layTel);
			LinearLayout laydistance = view.FindViewById<LinearLayout>(Resource.Id.laydistance);

			lblshopName.Text = row.RetailNameTW;
			lblshopAdd.Text = row.Address;
			lblshopTel.Text = row.Tel;

			// Distance is parsed with the invariant culture, so "." is the decimal point in any
			// locale. "3.456" rounds to 3.5 and shows as "3.5公里", and a null string converts to 0,
			// giving "0.0公里".
			var distance = Math.Round(Convert.ToDouble(row.Distance, System.Globalization.CultureInfo.InvariantCulture), 1);
			lblDistance.Text = distance.ToString("F1") + "公里";

			//區域分布點
	        if(type=="area")
		    	laydistance.Visibility = Android.Views.ViewStates.Gone;
	        else
		    	laydistance.Visibility = Android.Views.ViewStates.Visible;

			layTel.Tag = row.Tel;
			return view;
		}
    }
}
