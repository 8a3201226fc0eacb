/*
 * Builds a bar of three tappable areas (time sort, money sort, filter), each with an image and a
 * label. The constructor inflates nothing. SetContent must be called after _activity is set, since
 * it inflates the layout through that activity and looks up every child view. The click setters
 * and text changers use those looked-up fields, so calling them before SetContent fails on null
 * references.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;


namespace Com.BrinoNex.FlightTicket.Droid
{
	class ListBelowBtn : LinearLayout
	{
		public Activity _activity = null;

		LinearLayout LayoutTime = null;
		LinearLayout LayoutMoney = null;
		LinearLayout LayoutFilter = null;
		public ImageView ImgTime = null;
		public ImageView ImgMoney = null;
		public ImageView ImgFilter = null;
		public TextView TxtTime = null;
		public TextView TxtMoney = null;
		public TextView TxtFilter = null;


		/// <summary>
		/// Passes only the context to the base class, so the XML attributes are not applied to this
		/// layout.
		/// </summary>
		public ListBelowBtn(Context context, Android.Util.IAttributeSet attr)
			: base(context)
		{
		}
		public void SetContent()
		{
			View viewListBelowBtn = _activity.LayoutInflater.Inflate(Resource.Layout.ListBelowBtn, null);
			viewListBelowBtn.LayoutParameters = new LayoutParams(LayoutParams.FillParent, LayoutParams.FillParent);
			LayoutTime = viewListBelowBtn.FindViewById<LinearLayout>(Resource.Id.ListBelowBtn_LayoutSortByTime);
			LayoutMoney = viewListBelowBtn.FindViewById<LinearLayout>(Resource.Id.ListBelowBtn_LayoutSortByMoney);
			LayoutFilter = viewListBelowBtn.FindViewById<LinearLayout>(Resource.Id.ListBelowBtn_LayoutFilter);
			ImgTime = viewListBelowBtn.FindViewById<ImageView>(Resource.Id.ListBelowBtn_SortByTimeImg);
			ImgMoney = viewListBelowBtn.FindViewById<ImageView>(Resource.Id.ListBelowBtn_SortByMoneyImg);
			ImgFilter = viewListBelowBtn.FindViewById<ImageView>(Resource.Id.ListBelowBtn_FilterImg);
			TxtTime = viewListBelowBtn.FindViewById<TextView>(Resource.Id.ListBelowBtn_SortByTimeTxt);
			TxtMoney = viewListBelowBtn.FindViewById<TextView>(Resource.Id.ListBelowBtn_SortByMoneyTxt);
			TxtFilter = viewListBelowBtn.FindViewById<TextView>(Resource.Id.ListBelowBtn_FilterTxt);



			this.AddView(viewListBelowBtn);
			this.ClearFocus();
		}

		/// <summary>
		/// Handlers are added with +=, so calling a setter twice runs both handlers on each tap.
		/// </summary>
		public void SetBtnTimeCustomClick(EventHandler E)
		{
			LayoutTime.Click += E;
		}
		public void SetBtnMoneyCustomClick(EventHandler E)
		{
			LayoutMoney.Click += E;
		}
		public void SetBtnFilterCustomClick(EventHandler E)
		{
			LayoutFilter.Click += E;
		}

		/// <summary>
		/// Replaces the label text and turns it red. Nothing here restores the earlier color, so a
		/// label stays red once it has been changed.
		/// </summary>
		public void ChangTimeText(string strTime)
		{
			TxtTime.SetText(strTime, TextView.BufferType.Normal);
			TxtTime.SetTextColor(Color.Red);
		}
		public void ChangMoneyText(string strMoney)
		{
			TxtMoney.SetText(strMoney, TextView.BufferType.Normal);
			TxtMoney.SetTextColor(Color.Red);
		}
		public void ChangFilterText(string strFilter)
		{
			TxtFilter.SetText(strFilter, TextView.BufferType.Normal);
			TxtFilter.SetTextColor(Color.Red);
		}
	}
}
