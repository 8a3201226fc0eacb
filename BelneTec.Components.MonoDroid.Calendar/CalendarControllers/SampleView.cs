/*
 * A custom View with the two constructors Android uses when inflating from XML; Initialize is
 * empty, so it behaves as a plain View.
 */
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Graphics;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
	public class SampleView : View
	{
		public SampleView (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
			Initialize ();
		}
		
		public SampleView (Context context, IAttributeSet attrs, int defStyle)
			: base (context, attrs, defStyle)
		{
			Initialize ();
		}
		
		void Initialize ()
		{
		}
	}
}
