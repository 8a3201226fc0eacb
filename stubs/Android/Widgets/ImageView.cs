// Stand-in for Android's android.widget.ImageView and ProgressBar: keep the image they were given (a resource,
// a bitmap, or the URL the image loader was asked for); no rendering.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public partial class ImageView : View
	{
		public ImageView (Context context) : base (context) { }
		public ImageView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public int ImageResource { get; private set; }
		public Bitmap ImageBitmap { get; private set; }
		// The URL given to the image loader's DisplayImage.
		public string ImageUrl { get; set; }

		public void SetImageResource (int resId) { ImageResource = resId; ImageBitmap = null; }
		// The name of the image resource (null if none), for the device.
		public string ImageName { get { return ImageResource != 0 && Android.Content.Res.ResourceTable.TryNameOf (ImageResource, out _, out var name) ? name : null; } }
		public void SetImageBitmap (Bitmap bm) { ImageBitmap = bm; }
		public void SetScaleType (ScaleType scaleType) { }

		public sealed class ScaleType : Java.Lang.Object
		{
			ScaleType () { }
			public static ScaleType FitXy { get; } = new ScaleType ();
		}
	}

	public partial class ProgressBar : View
	{
		public ProgressBar (Context context) : base (context) { }
		public ProgressBar (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}
}
