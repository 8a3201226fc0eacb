/*
 * Fills one row per passenger of an order, showing the passenger number in Chinese numerals. When
 * logged in, the row shows English name, title and age band; when logged out, it shows a login
 * prompt. The list has rows for every entry in order.PostOrderData.paxs. Count and GetView read
 * that list directly, so changes to it show up on the next redraw. The modifiable flag hides the
 * arrow and background when rows should not be tapped for editing.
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
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public class OrderPlacementMemberAdaptor  : BaseAdapter 
	{

		Android.App.Activity activity;
		OrderModel order;
		bool memberstatus;
		bool modifiable;

		public OrderPlacementMemberAdaptor(Android.App.Activity _activity, OrderModel _order, bool _memberstatus, bool _modifiable) 
		{
			this.activity = _activity;
			this.order = _order;
			this.memberstatus = _memberstatus;
			this.modifiable = _modifiable;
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
			var view = convertView; 
			// The row position indexes paxs directly, matching Count, which returns paxs.Count.
			var _pax = order.PostOrderData.paxs[position];
			if (view == null)
				view = activity.LayoutInflater.Inflate(Resource.Layout.OrderPlacementMember, parent, false);

			TextView txtcount = view.FindViewById<TextView>(Resource.Id.membercount);
			LinearLayout gomemberbox = view.FindViewById<LinearLayout>(Resource.Id.gomemberbox);
			ImageView arrow = view.FindViewById<ImageView>(Resource.Id.arrow);

			// The constructor fixes this flag for the whole adapter, so every recycled view gets
			// the same treatment.
			if (!modifiable)
			{
				gomemberbox.SetBackgroundDrawable (null);
				arrow.Visibility = ViewStates.Gone;
			}

			TextView membername = view.FindViewById<TextView>(Resource.Id.membername);
			TextView member_or_not = view.FindViewById<TextView>(Resource.Id.member_or_not);
			TextView sextype = view.FindViewById<TextView>(Resource.Id.sextype);
			TextView childtype = view.FindViewById<TextView>(Resource.Id.childtype);
			// Positions start at zero, so position 0 shows "一" and position 9 shows "一０".
			string sCounter = FlightTicketFun.GetIntToString ((position + 1).ToString ());
			EnumAgeType type;
			if (memberstatus)
			{
				txtcount.Text = "第" + sCounter + "位："; 
				membername.Text = _pax.enamel + ", " + _pax.ename; 
				sextype.Text = _pax.sex == "M"? "MR" : "MS";
				if (!string.IsNullOrEmpty (_pax.birth))
				{
					// Age band is measured on the first segment's flight date. Both strings must
					// be in yyyyMMdd form, or ParseExact throws.
					type = FlightTicketFun.GetAdultChild (DateTime.ParseExact (_pax.birth, "yyyyMMdd", null), DateTime.ParseExact (order.PreOrderData.segments [0].fdate, "yyyyMMdd", null));
					switch (type) {
					case EnumAgeType.Adult:
						childtype.Text = "(成人)";
						break;
					case EnumAgeType.Child:
						childtype.Text = "(小孩)";
						break;
					case EnumAgeType.Infant:
						childtype.Text = "(嬰兒)";
						break;
					}
				}
				else
				{
					// A passenger without a birth date gets a blank row even when logged in,
					// because name, title and band are all cleared.
					membername.Text = "";
					sextype.Text = "";
					childtype.Text = "";
				}
			}
			else
			{
				// Logged-out rows keep the numbering but replace the name with a grey,
				// normal-weight prompt and blank the other fields.
				txtcount.Text = "第" + sCounter + "位：";
				membername.Text = "請先登入會員";
				membername.SetTextColor (Android.Graphics.Color.ParseColor ("#777777"));
				membername.SetTextSize (Android.Util.ComplexUnitType.Dip, 14);
				membername.SetTypeface (null, Android.Graphics.TypefaceStyle.Normal);
				sextype.Text = "";
				childtype.Text = "";
			}

			return view;
		}

		public override int Count
		{
			get { return order.PostOrderData.paxs.Count; }
		}

	}
}
