/*
 * A LinearLayout that acts as a departure or destination button, showing a title icon, a title and
 * two airport labels. SetContent must run first. It inflates btn_Airport, stores the child views
 * in fields and adds the layout to this view. ChangeValue and SetClick then work through those
 * fields.
 */
using System;

using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using BelneTec.Components.DroidUtil;

namespace Com.BrinoNex.FlightTicket.Droid
{
    //  出發地Btn 、 目的地Btn

	class Airport_Btn : LinearLayout
    {
		
		ImageView ImageTitle;
		TextView LblTitle;

		TextView LblEnairport;
		TextView Lblchairport;

		View _layoutadd;



        /// <summary>
        /// attr is ignored, and only the context reaches the base constructor.
        /// </summary>
        public Airport_Btn(Context context,IAttributeSet attr)
            : base(context)
        {
        }


        /// <summary>
        /// AirType "1" sets the departure icon and title, and "2" sets the destination ones. Any
        /// other value leaves the layout's own title. Each call adds one more inflated layout.
        /// </summary>
        public void SetContent(Activity pActivity, string pEnairport, string pChairport,string AirType)
        {
			_layoutadd = pActivity.LayoutInflater.Inflate (Resource.Layout.btn_Airport, null);

			_layoutadd.LayoutParameters = new LayoutParams (LayoutParams.MatchParent,
				LayoutParams.MatchParent);

						ImageTitle =_layoutadd.FindViewById<ImageView>(Resource.Id.img_titleicon);
			LblTitle =_layoutadd.FindViewById<TextView>(Resource.Id.lbl_title);

			LblEnairport =_layoutadd.FindViewById<TextView>(Resource.Id.lbl_enairport);
			Lblchairport =_layoutadd.FindViewById<TextView>(Resource.Id.lbl_chairport);

			switch (AirType)
			{
				case "1":
					ImageTitle.SetImageResource(Resource.Drawable.img_outgoing_2);
					LblTitle.SetText("出發地", TextView.BufferType.Normal);
					break;
				case "2":
					ImageTitle.SetImageResource(Resource.Drawable.img_destination);
					LblTitle.SetText("目的地", TextView.BufferType.Normal);
					break;
			}
			LblEnairport.SetText(pEnairport, TextView.BufferType.Normal);
			Lblchairport.SetText(pChairport, TextView.BufferType.Normal);

			this.AddView (_layoutadd);
        }


        public void ChangeValue(string pEnairport, string pChairport)
        {
			// A null or blank argument leaves that label's current text in place, so either label
			// can be updated alone.
			if(!string.IsNullOrWhiteSpace(pEnairport))
				LblEnairport.SetText(pEnairport, TextView.BufferType.Normal);

			if(!string.IsNullOrWhiteSpace(pChairport))
				Lblchairport.SetText(pChairport, TextView.BufferType.Normal);
        }


        public void SetClick(EventHandler funName)
        {
            // The handler goes on the inflated inner layout, which fills this view, so taps on the
            // button reach it.
            this._layoutadd.Click += funName;
        }





    }
}
