// Stand-in for the Universal Image Loader binding (Com.Nostra13.Universalimageloader): nothing is downloaded;
// DisplayImage records the URL on the ImageView for the device to print.
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Com.Nostra13.Universalimageloader.Core
{
	public partial class ImageLoader : Java.Lang.Object
	{
		static readonly ImageLoader instance = new ImageLoader ();
		ImageLoader () { }

		public static ImageLoader Instance => instance;

		public void Init (ImageLoaderConfiguration configuration) { }

		public void DisplayImage (string uri, ImageView imageView, DisplayImageOptions options)
		{
			// This only records the URL and needs no prior Init, whereas the real loader throws
			// IllegalStateException without a configuration, then downloads, caches and shows the
			// image with the options' placeholders.
			imageView.ImageUrl = uri;
		}
	}

	public partial class DisplayImageOptions : Java.Lang.Object
	{
		DisplayImageOptions () { }

		public sealed class Builder : Java.Lang.Object
		{
			public Builder () { }
			public Builder ShowStubImage (int imageRes) { return this; }
			public Builder ShowImageForEmptyUri (int imageRes) { return this; }
			public Builder ShowImageOnFail (int imageRes) { return this; }
			public Builder CacheInMemory (bool cacheInMemory) { return this; }
			public Builder CacheOnDisk (bool cacheOnDisk) { return this; }
			public Builder ConsiderExifParams (bool considerExifParams) { return this; }
			public Builder BitmapConfig (Bitmap.Config bitmapConfig) { return this; }
			public DisplayImageOptions Build () { return new DisplayImageOptions (); }
		}
	}

	public partial class ImageLoaderConfiguration : Java.Lang.Object
	{
		ImageLoaderConfiguration () { }

		public sealed class Builder : Java.Lang.Object
		{
			public Builder (Context context) { }
			public Builder DefaultDisplayImageOptions (DisplayImageOptions options) { return this; }
			public Builder MemoryCacheExtraOptions (int maxImageWidthForMemoryCache, int maxImageHeightForMemoryCache) { return this; }
			public Builder DiskCacheSize (int maxCacheSize) { return this; }
			public Builder DenyCacheImageMultipleSizesInMemory () { return this; }
			public Builder DiscCache (Java.Lang.Object discCache) { return this; }
			public Builder MemoryCacheSize (int memoryCacheSize) { return this; }
			public Builder MemoryCache (Java.Lang.Object memoryCache) { return this; }
			public ImageLoaderConfiguration Build () { return new ImageLoaderConfiguration (); }
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Cache.Disc.Impl
{
	public partial class UnlimitedDiscCache : Java.Lang.Object
	{
		public UnlimitedDiscCache (Java.IO.File cacheDir) { }
	}
}

namespace Com.Nostra13.Universalimageloader.Cache.Memory.Impl
{
	public partial class WeakMemoryCache : Java.Lang.Object
	{
		public WeakMemoryCache () { }
	}
}
