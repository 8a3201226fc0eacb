/*
 * Shows a list of recommended apps, each row pairing an icon fetched over HTTP with the app's
 * Chinese name. GetView reuses a row view when the list passes one in and otherwise inflates the
 * cell layout. It then downloads the icon through GetBitmap on every call and fills both widgets.
 */
using Android.Widget;
using Android.App;
using System.Collections.Generic;
using System;
using System.IO;
using Android.Graphics;
using System.Net;
using System.Linq;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
	internal class ActOtherMoreAdaptor : BaseAdapter
    {
		Activity _activity;
		MoreModel mobileAppList;
		public ActOtherMoreAdaptor(Activity activity, MoreModel AppList)
        {
			_activity = activity;
			mobileAppList = AppList;
        }
		/// <summary>
		/// Returns null, so row data is read straight from MobileRecommandAppList, as GetView does.
		/// </summary>
		public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }
        public override int Count
        {
            get
            {
				return mobileAppList.MobileRecommandAppList.Count();
            }
        }
		public override long GetItemId(int position)
        {
            return position;
        }
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
			MobileRecommandApp row = mobileAppList.MobileRecommandAppList[position];
			Android.Views.View view = convertView;
			if (convertView == null)
			{
				view =  _activity.LayoutInflater.Inflate(Resource.Layout.Act_Other_More_Cell, null);
			}
			ImageView imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
			TextView lblTitle = view.FindViewById<TextView>(Resource.Id.lblTitle);
			
			imgIcon.SetImageBitmap(GetBitmap(row.IconURL));
			lblTitle.Text = row.ChineseName;
			return view;
        }

		/// <summary>
		/// Blocks until the whole response has been read. Any failure in the request, the read or
		/// the decode returns null, which leaves the ImageView with no bitmap.
		/// </summary>
		public static Bitmap GetBitmap(string url)
		{
			try
			{
				var request = (HttpWebRequest)HttpWebRequest.Create(url);
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					using (var stream = response.GetResponseStream())  
					{
						//先儲存下來再使用時會較為順暢..
						MemoryStream ms = new MemoryStream();
						stream.CopyTo(ms);
						// GetBuffer can return an array longer than the data written, so the
						// length limits decoding to the bytes actually copied.
						return BitmapFactory.DecodeByteArray(ms.GetBuffer(), 0, (int)ms.Length);
					}
				}
			}
			catch
			{
				return null;
			}
		}
    }
}
