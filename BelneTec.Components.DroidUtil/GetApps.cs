/*
 * Returns the version name of the app's own package, read through the package manager with no
 * extra flags.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Widget;

namespace BelneTec.Components.DroidUtil
{ 
	public class GetApps
	{
		public static string GetVersionName(Context context)
		{
			PackageManager pm = context.PackageManager;
			var packageName = context.PackageName;
			PackageInfo pkginfo = pm.GetPackageInfo(packageName, 0);
			return pkginfo.VersionName;
		}
	}
}
