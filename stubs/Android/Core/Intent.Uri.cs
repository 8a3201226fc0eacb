// Stand-in for Android's android.content.Intent: the members taking an android.net.Uri (the link an ActionView intent opens).
namespace Android.Content
{
	public partial class Intent
	{
		public Intent (string action, Android.Net.Uri uri) { Action = action; Data = uri; }

		public Android.Net.Uri Data { get; set; }

		public Intent SetData (Android.Net.Uri data) { Data = data; return this; }
	}
}
