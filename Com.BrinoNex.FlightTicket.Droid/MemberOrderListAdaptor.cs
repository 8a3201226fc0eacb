/*
 * Binds a member's order list. Each row shows the order number, passenger name, flight date,
 * booking date split into year, month/day and weekday, a grouped total and a coloured processing
 * status. Rows come from OrderData by position, while the indexer returns the whole OrderModel.
 */
using Android.Widget;
using Android.App;
using System;
using BelneTec.Components.Util;
using System.Globalization;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Android.Graphics;

namespace Com.BrinoNex.FlightTicket.Droid
{
	internal class MemberOrderListAdaptor : BaseAdapter<OrderModel>
    {
        public MemberOrderListAdaptor()
        { }
		Activity _context;
		OrderModel _list;
		public MemberOrderListAdaptor(Activity context, OrderModel list)
        {
			_context = context;
			_list = list;
        }
		public override long GetItemId(int position)
        {
            return position;
        }
		/// <summary>
		/// Ignores position and always returns the whole model.
		/// </summary>
		public override OrderModel this[int position] {
			get { return _list;}
        }
        public override int Count
        {
			get {  return _list.OrderData.Count;}
        }
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
			Android.Views.View view = convertView;
			Order orderdata= _list.OrderData[position];
			// Inflating against parent without attaching it lets the layout's root parameters be
			// resolved; they are replaced at the end of GetView anyway.
			if (convertView == null)
				view = _context.LayoutInflater.Inflate(Resource.Layout.Query_Orderlist_Cell, parent, false);

			var lblorderNo = view.FindViewById<TextView>(Resource.Id.lblorderNo);
			var lblpName = view.FindViewById<TextView>(Resource.Id.lblpName);
			var lblfdate = view.FindViewById<TextView>(Resource.Id.lblfdate);
			var lblorderDate_year = view.FindViewById<TextView>(Resource.Id.lblorderDate_year);
			var lblorderDate_date = view.FindViewById<TextView>(Resource.Id.lblorderDate_date);
			var lblorderDate_week = view.FindViewById<TextView>(Resource.Id.lblorderDate_week);
			var lblmanountvalue = view.FindViewById<TextView>(Resource.Id.lblmanountvalue);
			var lblflow = view.FindViewById<TextView>(Resource.Id.lblflow);

			// Takes the fourth character of wtYear, so wtYear needs at least four characters or
			// Substring throws. For example, "abcd" with wtOrdr "123" gives "d-123".
			lblorderNo.Text = orderdata.wtYear.Substring (3, 1) + "-" + orderdata.wtOrdr; //訂單編號
			lblpName.Text = orderdata.name;//旅客姓名
			lblfdate.Text = ValueTransform.GetWeekToDate (orderdata.fdate);//飛行日期

			//訂票日期
			lblorderDate_year.Text = Convert.ToDateTime (orderdata.orderDate).Year.ToString();
			lblorderDate_date.Text = Convert.ToDateTime (orderdata.orderDate).ToString("MM/dd");
			// In zh-TW the abbreviated day name carries 週. That is stripped before "星期" is
			// prefixed, so 週三 becomes 星期三.
			lblorderDate_week.Text = "星期" +  Convert.ToDateTime(orderdata.orderDate).ToString("ddd", new CultureInfo("zh-TW")).Replace("週", "") ;

			// totalamount must be a plain integer string or int.Parse throws. 12500 shows as
			// "12,500", while 0 shows as an empty string because "#" prints no digit for zero.
			lblmanountvalue.Text =int.Parse(orderdata.totalamount).ToString("###,###");//訂單金額

			// A flow value that matches none of these branches leaves whatever text and colour a
			// recycled row last had.
			if (orderdata.flow == " ")//訂單處理狀況
			{
				lblflow.Text = "未處理";
				lblflow.SetTextColor(Android.Graphics.Color.ParseColor("#cc0000"));
			}
			else if (orderdata.flow == "1")
			{
				lblflow.Text = "處理中";
				lblflow.SetTextColor(Android.Graphics.Color.ParseColor("#0f9fff"));
			}
			else if (orderdata.flow == "F"||orderdata.flow=="G")
			{
				lblflow.Text = "處理完成";
				lblflow.SetTextColor(Android.Graphics.Color.ParseColor("#333333"));
			}

			view.LayoutParameters = new AbsListView.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.WrapContent);
			return view;
        }
    }
}
