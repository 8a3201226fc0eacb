/*
 * A ListView that records the vertical distance of the last touch gesture, so a scroll handler can
 * tell an upward drag from a downward one.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public class ListViewLoadScroll : ListView
	{
		protected ListViewLoadScroll (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		public ListViewLoadScroll (Context context) : base (context)
		{
		}

		public ListViewLoadScroll (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public ListViewLoadScroll (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
		}

		public float  offsetY;



		public override bool OnTouchEvent (MotionEvent e)
		{
			switch (e.Action)
			{
				//當按下去的時候
			case MotionEventActions.Down:
				offsetY = e.GetY ();
				break;

			case MotionEventActions.Up:
				// After Up, offsetY holds end minus start; a drag from y 800 to y 300 leaves -500,
				// meaning the finger moved up.
				offsetY = e.GetY () - offsetY;
				break;


			}
			// The touch still goes to ListView, so normal scrolling is kept.
			return base.OnTouchEvent (e);
		}
	}
}
