// Stand-in for Android's android.content (Context, ContextWrapper, Intent, ActivityFlags, dialog interfaces) and
// android.content.pm (PackageManager reading the app's AndroidManifest.xml): every Context works on the one
// in-process host (Android.App.AndroidHost), which keeps the activity stack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
	public partial class Context : Java.Lang.Object
	{
		public const string InputMethodService = "input_method";
		public const string ConnectivityService = "connectivity";
		public const string LayoutInflaterService = "layout_inflater";
		public const string LocationService = "location";

		static readonly Resources resources = new Resources ();
		static readonly PackageManager packageManager = new PackageManager ();
		static readonly Dictionary<string, string> serviceTypes = new Dictionary<string, string> {
			{ InputMethodService, "Android.Views.InputMethods.InputMethodManager" },
			{ ConnectivityService, "Android.Net.ConnectivityManager" },
			{ LocationService, "Android.Locations.LocationManager" },
		};

		public virtual Resources Resources { get { return resources; } }
		public virtual PackageManager PackageManager { get { return packageManager; } }
		public virtual string PackageName { get { return Manifest.PackageName; } }
		public virtual Context ApplicationContext { get { return AndroidHost.Application; } }
		/// <summary>
		/// A folder under the machine's temp path, named after the package and created on every
		/// read, rather than the app's private cache directory on a device.
		/// </summary>
		public virtual Java.IO.File CacheDir {
			get {
				var dir = Path.Combine (Path.GetTempPath (), "android-cache-" + Manifest.PackageName);
				Directory.CreateDirectory (dir);
				return new Java.IO.File (dir);
			}
		}

		/// <summary>
		/// Creates a new service object on each call, whereas Android returns the same service
		/// instance for a context; names outside the table give null.
		/// </summary>
		public virtual Java.Lang.Object GetSystemService (string name)
		{
			if (name == LayoutInflaterService)
				return new Android.Views.LayoutInflater (this);
			if (!serviceTypes.TryGetValue (name, out var typeName))
				return null;
			var type = typeof (Context).Assembly.GetType (typeName, true);
			return (Java.Lang.Object) Activator.CreateInstance (type, nonPublic: true);
		}

		public virtual void StartActivity (Intent intent)
		{
			AndroidHost.StartActivity (this, intent, -1);
		}

		public virtual void StartActivity (Type type)
		{
			StartActivity (new Intent (this, type));
		}
	}

	public partial class ContextWrapper : Context
	{
		/// <summary>
		/// Always the application, whatever context is wrapped, whereas Android's ContextWrapper
		/// returns the context it was constructed with.
		/// </summary>
		public virtual Context BaseContext { get { return AndroidHost.Application; } }
	}

	[Flags]
	public enum ActivityFlags
	{
		NoHistory = 0x40000000,
		ClearTop = 0x04000000,
	}

	public partial class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";

		readonly Dictionary<string, object> extras = new Dictionary<string, object> ();

		public Intent () { }
		public Intent (Context packageContext, Type type) { Component = type; }
		public Intent (string action) { Action = action; }

		// The activity class the intent names (explicit intent), or null.
		internal Type Component { get; set; }
		public string Action { get; set; }
		public ActivityFlags Flags { get; set; }

		public Intent SetClass (Context packageContext, Type type) { Component = type; return this; }
		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }
		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }

		public Intent PutExtra (string name, string value) { extras [name] = value; return this; }
		public Intent PutExtra (string name, bool value) { extras [name] = value; return this; }
		public Intent PutExtra (string name, int value) { extras [name] = value; return this; }
		public Intent PutStringArrayListExtra (string name, IList<string> value) { extras [name] = value == null ? null : new List<string> (value); return this; }

		public string GetStringExtra (string name) { return extras.TryGetValue (name, out var v) ? v as string : null; }
		public bool GetBooleanExtra (string name, bool defaultValue) { return extras.TryGetValue (name, out var v) && v is bool b ? b : defaultValue; }
		public int GetIntExtra (string name, int defaultValue) { return extras.TryGetValue (name, out var v) && v is int i ? i : defaultValue; }
		public IList<string> GetStringArrayListExtra (string name) { return extras.TryGetValue (name, out var v) ? v as IList<string> : null; }
	}

	public interface IDialogInterface
	{
		void Dismiss ();
		void Cancel ();
	}

	public partial class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs (int which) { Which = which; }
		public int Which { get; }
	}

	public partial class DialogKeyEventArgs : EventArgs
	{
		public DialogKeyEventArgs (Android.Views.Keycode keyCode, Android.Views.KeyEvent e) { KeyCode = keyCode; Event = e; }
		public Android.Views.Keycode KeyCode { get; }
		public Android.Views.KeyEvent Event { get; }
		public bool Handled { get; set; } = true;
	}

	// The app's Properties/AndroidManifest.xml, copied to <AppContext.BaseDirectory>/AndroidManifest.xml.
	internal static class Manifest
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";
		static XElement root;

		static XElement Root {
			get {
				if (root == null) {
					var path = Path.Combine (AppContext.BaseDirectory, "AndroidManifest.xml");
					root = File.Exists (path) ? XDocument.Load (path).Root : new XElement ("manifest");
				}
				return root;
			}
		}

		/// <summary>
		/// Falls back to "app" when the manifest file is missing or has no package attribute; an
		/// Android app always has a package name.
		/// </summary>
		internal static string PackageName { get { return (string) Root.Attribute ("package") ?? "app"; } }
		internal static string VersionName { get { return (string) Root.Attribute (XName.Get ("versionName", AndroidNs)); } }
	}
}

namespace Android.Content.PM
{
	public partial class PackageManager : Java.Lang.Object
	{
		internal PackageManager () { }

		// Throws NameNotFoundException's stand-in for another package than the app's.
		public PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags)
		{
			if (packageName != Manifest.PackageName)
				throw new InvalidOperationException ("NameNotFoundException: " + packageName);
			return new PackageInfo { VersionName = Manifest.VersionName };
		}
	}

	public partial class PackageInfo : Java.Lang.Object
	{
		public string VersionName { get; set; }
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1,
	}

	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
	}
}
