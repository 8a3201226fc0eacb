/*
 * Extends ScrollView to report when the user has scrolled to the end of its content by calling the
 * OnScrollToBottom callback, which stays silent when no callback is assigned.
 */
using System;

namespace Com.BrinoNex.FlightTicket.Droid
{
	using Android.Util;
	using Android.Content;
	using Android.Widget;
	using Android.Graphics;
	using Android.Views;

	public class ScrollViewMonthView : global::Android.Widget.ScrollView 
	{
		public  Action OnScrollToBottom;

		protected override void OnScrollChanged (int l, int t, int oldl, int oldt)
		{
			View view = GetChildAt(ChildCount - 1);
			// Negative or zero means the last child's bottom is already visible. For example,
			// child bottom 1000, Height 400 and ScrollY 600 give 0, so the callback runs again on
			// each further scroll change there.
			var distanceToBottom = view.Bottom - (Height + ScrollY);
			if (distanceToBottom <= 0)
			{
				handelScrollToBottom();
			}
			base.OnScrollChanged (l, t, oldl, oldt);

		}


		void handelScrollToBottom ()
		{
			if(OnScrollToBottom != null)
				OnScrollToBottom();
		}

		public ScrollViewMonthView(Context context, IAttributeSet attr):base(context, attr)
		{ }

		public ScrollViewMonthView (Context context)
			: base (context)
		{
		}

	}
}
