// Stand-in for Android's android.content.ActivityNotFoundException: thrown when no app handles an implicit intent.
namespace Android.Content
{
	public partial class ActivityNotFoundException : Java.Lang.Throwable
	{
		public ActivityNotFoundException (string message) : base (message) { }
	}
}
