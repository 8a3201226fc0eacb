// Stand-in for Android's android.widget.Toast: a shown toast is put on the device's screen (through the host).
using Android.Content;

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }

	public partial class Toast : Java.Lang.Object
	{
		readonly string text;
		Toast (string text) { this.text = text; }

		public static Toast MakeText (Context context, string text, ToastLength duration) { return new Toast (text); }

		public void Show () { Android.App.AndroidHost.RecordToast (text); }
	}
}
