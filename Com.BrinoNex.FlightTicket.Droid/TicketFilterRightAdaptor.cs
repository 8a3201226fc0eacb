/*
 * Lists airline choices as the right filter column, each with its name and a checked or unchecked
 * image from its Choose flag. The adapter reads the caller's list directly, so toggling Choose and
 * redrawing updates the images.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Graphics;
using Android.Widget;
using Com.BrinoNex.FlightTicket.ViewModels;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public class TicketFilterRightAdaptor  : BaseAdapter 
	{

		Android.App.Activity activity;
		List<ChooseAirLine> list;
		public TicketFilterRightAdaptor(Android.App.Activity _activity, List<ChooseAirLine> _list) 
		{
			this.activity = _activity;
			this.list = _list;
		}
		/// <summary>
		/// GetItem returns null, so the ChooseAirLine for a position has to be taken from the
		/// caller's list.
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
			var item = list[position];
			var view = convertView; 
			if (view == null)
				view = activity.LayoutInflater.Inflate(Resource.Layout.Ticket_Filter_Right, parent, false);

			var txtname = view.FindViewById<TextView>(Resource.Id.airlinename);
			var imgcheckbox = view.FindViewById<ImageView>(Resource.Id.checkbox);
			txtname.Text = item.name;
			// Every row sets one of the two images, so recycled views never keep an old check
			// state.
			if (item.Choose)
				imgcheckbox.SetImageResource (Resource.Drawable.radiobox_chk);
			else
				imgcheckbox.SetImageResource (Resource.Drawable.radiobox_nor);

			return view;
		}

		public override int Count
		{
			get { return list.Count; }
		}


	}
}
