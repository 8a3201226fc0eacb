/*
 * Lists the filter category names from tab as the left column and highlights the entry whose index
 * equals page. The page index is fixed in the constructor, so moving the highlight needs a new
 * adapter.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Widget;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public class TicketFilterLeftAdaptor : BaseAdapter 
	{

		Android.App.Activity activity;
		string[] tab;
		int page;
		public TicketFilterLeftAdaptor(Android.App.Activity _activity, string[] _tab, int _page) 
		{
			this.activity = _activity;
			this.tab = _tab;
			this.page = _page;
		}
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
			var item = tab[position];
			var view = convertView; 
			if (view == null)
				view = activity.LayoutInflater.Inflate(Resource.Layout.Ticket_Filter_Left, parent, false);

			var tabtext = view.FindViewById<TextView>(Resource.Id.tab);
			tabtext.Text = item;
			// The selected row gets the tab drawable but keeps the text color it already has.
			// Other rows are reset to black text on a transparent background, so a recycled view
			// loses an earlier highlight.
			if (page == position)
				tabtext.SetBackgroundResource (Resource.Drawable.ticket_tab_left);
			else
			{
				tabtext.SetTextColor (Android.Graphics.Color.ParseColor ("#000000"));
				tabtext.SetBackgroundColor (Android.Graphics.Color.Transparent);
			}

			// Each row is forced to fill the list's width and height.
			view.LayoutParameters = new AbsListView.LayoutParams(AbsListView.LayoutParams.MatchParent, AbsListView.LayoutParams.MatchParent);
			return view;
		}

		public override int Count
		{
			get { return tab.Length; }
		}



	}

}
