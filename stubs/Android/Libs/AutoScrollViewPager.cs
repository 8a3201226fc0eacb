// Stand-in for the AutoScrollViewPager binding (a ViewPager that turns to the next page on its interval):
// a timer posts each turn to the UI thread.
using System.Threading;
using Android.Content;
using Android.Support.V4.View;
using Android.Util;

namespace Com.BrinoNex.FlightTicket.Droid
{
	public partial class AutoScrollViewPager : ViewPager
	{
		long interval = 1500;
		bool borderAnimation = true;
		Timer timer;

		public AutoScrollViewPager (Context context) : base (context) { }
		public AutoScrollViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public void setInterval (long interval) { this.interval = interval; }

		public void setBorderAnimation (bool isBorderAnimation) { borderAnimation = isBorderAnimation; }

		public void startAutoScroll ()
		{
			stopAutoScroll ();
			timer = new Timer (_ => Post (ScrollOnce), null, interval, interval);
		}

		public void stopAutoScroll ()
		{
			timer?.Dispose ();
			timer = null;
		}

		// Next page; after the last one it goes back to the first.
		void ScrollOnce ()
		{
			if (timer == null || Adapter == null || Adapter.Count <= 1)
				return;
			int next = CurrentItem + 1;
			if (next == Adapter.Count)
				SetCurrentItem (0, borderAnimation);
			else
				SetCurrentItem (next, true);
		}
	}
}
