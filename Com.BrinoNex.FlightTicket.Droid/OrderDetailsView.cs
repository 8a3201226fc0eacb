/*
 * Shows one order's header: number, creation date and time, booking code, payment deadline,
 * amount, status, staff and staff phone. SetData inflates the layout through the given activity
 * and fills the text views from order.Order. The order number is the fourth character of wtYear, a
 * dash, then wtOrdr, so wtYear needs at least four characters. It hides parts based on completion
 * and the flow code, and wires three taps: a status notice, a phone call, and the order's message
 * screen. The inflated view is appended last, so each call adds another copy.
 */
using System;
using System.Collections.Generic;
using Com.BrinoNex.FlightTicket.ViewModels;
using BelneTec.Components.DroidUtil;
using Android.App;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Util;

namespace Com.BrinoNex.FlightTicket.Droid
{
	class OrderDetailsView : LinearLayout
	{
		TextView txtOrderNo;
		TextView txtOrderDate;
		TextView txtOrderTime;
		TextView txtOrderCode;
		TextView txtDeadlineDate;
		TextView txtDeadlineTime;
		TextView txtMoney;

		LinearLayout layoutType;
		TextView txtType;
		TextView txtStaff;
		LinearLayout layoutPhone;
		TextView txtPhone;

		LinearLayout layoutMsg;
		TextView txtType1;
		TextView txtType2;
		LinearLayout layoutStatus;
		ImageView statusLine;

		public OrderDetailsView(Context context, Android.Util.IAttributeSet attr)
			: base(context)
		{

		}

		public void SetData(Activity _activity, OrderModel order, bool isOrderComplete)
		{
			// Inflated with no parent, so the fill-parent parameters set next are what apply when
			// the view is added to this layout.
			View orderDetailsView = _activity.LayoutInflater.Inflate(Resource.Layout.ChlidView_OrderDetails, null);
			orderDetailsView.LayoutParameters = new LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent);

			txtOrderNo = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_WeekNumber);
			txtOrderDate = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_OrderDate);
			txtOrderTime = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_OrderTime);
			txtOrderCode = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_OrderCode);
			txtDeadlineDate = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_DeadlineDate);
			txtDeadlineTime = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_DeadlineTime);
			txtMoney = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_Money);

			layoutType = orderDetailsView.FindViewById<LinearLayout>(Resource.Id.OrderDetailsView_LayoutType);
			txtType = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_Type);
			txtType1 = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_Type1);
			txtType2 = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_Type2);
			txtStaff = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_Staff);

			layoutPhone = orderDetailsView.FindViewById<LinearLayout>(Resource.Id.OrderDetailsView_LayoutPhone);
			txtPhone = orderDetailsView.FindViewById<TextView>(Resource.Id.OrderDetailsView_Phone);

			layoutMsg = orderDetailsView.FindViewById<LinearLayout>(Resource.Id.OrderDetailsView_LayoutMsg);
			statusLine = orderDetailsView.FindViewById<ImageView>(Resource.Id.OrderDetailsView_StatusLine);
			layoutStatus = orderDetailsView.FindViewById<LinearLayout>(Resource.Id.OrderDetailsView_LayoutStatus);

			// A completed order hides the message link, its status line and the status area. An
			// open order keeps all three visible.
			if(isOrderComplete)
			{
				layoutMsg.Visibility = ViewStates.Gone;
				statusLine.Visibility = ViewStates.Gone;
				layoutStatus.Visibility = ViewStates.Gone;
			}
			//訂單編號
			txtOrderNo.Text = order.Order.wtYear.Substring(3, 1) + "-" + order.Order.wtOrdr;
			//建立日期
			txtOrderDate.Text = BelneTec.Components.Util.ValueTransform.GetWeekToDate(order.Order.orderDate);
			//建立時間
			txtOrderTime.Text = Convert.ToDateTime(order.Order.orderDate).ToString("HH:mm");
			//代號
			txtOrderCode.Text = order.Order.pnr;

			//付款期限日期
			txtDeadlineDate.Text = BelneTec.Components.Util.ValueTransform.GetWeekToDate(order.Order.chkdate);
			//付款期限時間
			txtDeadlineTime.Text = order.Order.chktime;
			//訂單金額
			txtMoney.Text = int.Parse(order.Order.totalamount).ToString("###,###");
			// Tapping the status row always shows the same fixed notice, whatever the flow code
			// is.
			layoutType.Click += (object sender, EventArgs e) =>
			{
				AlertEmploy.AlertMeg(_activity, "訊息", "如您已完成付款，請不要著急，服務人員在確認您的訂單中", "確認");
			};

			// The flow code picks which status element stays. A single space keeps only
			// layoutType, "1" keeps only txtType1, and "F" and "G" keep only txtType2. Any other
			// code, including an empty string or null, matches no case and leaves all three
			// visible.
			switch (order.Order.flow)
			{
				case " ":
					txtType1.Visibility = ViewStates.Gone;
					txtType2.Visibility = ViewStates.Gone;
					break;
				case "1":
					layoutType.Visibility = ViewStates.Gone;
					txtType2.Visibility = ViewStates.Gone;
					break;
				case "F":
					layoutType.Visibility = ViewStates.Gone;
					txtType1.Visibility = ViewStates.Gone;
					break;
				case "G":
					layoutType.Visibility = ViewStates.Gone;
					txtType1.Visibility = ViewStates.Gone;
					break;
			}
			//服務人員
			txtStaff.Text = order.Order.sales;

			//電話
			order.Order.salesTel = order.Order.salesTel.Replace(" ", "");
			// With '#' and at least 7 characters before it, the extension replaces the end of the
			// number. Example: "0212345678#123" gives "0212345123". Any other number shows as it is.
			string[] phone = order.Order.salesTel.Split('#');
			txtPhone.Text = phone.Length > 1 && phone[0].Length >= 7 ? phone[0].Substring(0, 7) + phone[1] : order.Order.salesTel;

			// The dialed number is read from the text view at tap time, so when '#' applied it is
			// the shortened form shown on screen.
			layoutPhone.Click += (object sender, EventArgs e) =>
			{
				FlightTicketFun.CallPhone(_activity, txtPhone.Text);
			};

			// Opens the message screen with a two-item string list under the key OrderCodeList:
			// wtYear first, then wtOrdr.
			layoutMsg.Click += (object sender, EventArgs e) =>
			{
				Intent intent = new Intent(_activity, typeof(ActMemberOrderMsg));
				IList<string> OrderCodeList = new List<string>();
				OrderCodeList.Add(order.Order.wtYear);
				OrderCodeList.Add(order.Order.wtOrdr);
				intent.PutStringArrayListExtra("OrderCodeList", OrderCodeList);
				_activity.StartActivity(intent);
			};

			// Added only after every lookup, visibility change and handler is set up.
			this.AddView(orderDetailsView);
			this.ClearFocus();
		}
	}
}
