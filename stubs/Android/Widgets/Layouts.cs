// Stand-in for Android's layouts android.widget.LinearLayout, RelativeLayout, FrameLayout, ScrollView and the
// android.widget.Scroller helper: view groups that keep their children and layout parameters; nothing is measured.
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;

namespace Android.Widget
{
	public enum Orientation { Horizontal = 0, Vertical = 1 }

	public partial class LinearLayout : ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
		public LinearLayout (Context context, IAttributeSet attrs) : base (context, attrs)
		{
			if (attrs?.GetAttributeValue (AndroidNs, "orientation") == "vertical")
				Orientation = Orientation.Vertical;
		}

		public Orientation Orientation { get; set; }

		public new partial class LayoutParams : ViewGroup.MarginLayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
			public LayoutParams (int width, int height, float weight) : base (width, height) { Weight = weight; }
			public float Weight { get; set; }
		}
	}

	public partial class RelativeLayout : ViewGroup
	{
		public RelativeLayout (Context context) : base (context) { }
		public RelativeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public partial class FrameLayout : ViewGroup
	{
		public FrameLayout (Context context) : base (context) { }
		public FrameLayout (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}

	public partial class ScrollView : FrameLayout
	{
		public ScrollView (Context context) : base (context) { }
		public ScrollView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		// Scrolls to (x, y) at once and reports the change (the device scrolls with it too).
		public void SmoothScrollTo (int x, int y)
		{
			// No clamping here: y may pass the content's end, while Android's ScrollView keeps the
			// scroll within its child's extent.
			int oldX = ScrollX, oldY = ScrollY;
			ScrollX = x;
			ScrollY = y;
			OnScrollChanged (x, y, oldX, oldY);
		}
	}

	public partial class Scroller : Java.Lang.Object
	{
		public Scroller (Context context) { }
		public Scroller (Context context, IInterpolator interpolator) { }
		public Scroller (System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

		public int FinalX { get; private set; }
		public int FinalY { get; private set; }

		public virtual void StartScroll (int startX, int startY, int dx, int dy, int duration)
		{
			// Only the end point is kept; Android's Scroller also animates over the duration,
			// moved along by computeScrollOffset.
			FinalX = startX + dx;
			FinalY = startY + dy;
		}
	}
}
