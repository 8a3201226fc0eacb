/*
 * Reports whether the device has a usable network. With no active network it returns false. A
 * foreground check also needs IsConnected; a background check accepts any active network.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Util;

namespace BelneTec.Components.DroidUtil
{
	public class MyConnectionCheck
	{
		//拜託不要再加 IsBackGroudWork 來作此 function ， 在背景作業中，直接下 false
		public static bool CheckConnection(Context context, bool IsBackGroudWork){
			// see http://stackoverflow.com/questions/4238921/android-detect-whether-there-is-an-internet-connection-available
			ConnectivityManager cm = (ConnectivityManager) context.GetSystemService(Context.ConnectivityService);
			NetworkInfo ActiveNetworkInfo = cm.ActiveNetworkInfo;
			if (ActiveNetworkInfo == null || (!ActiveNetworkInfo.IsConnected && !IsBackGroudWork))
			{
				return false;
			}

			return true;
		}
	}
}
