/*
 * Opens the dialer on a number by starting a view intent with a tel: URI. The number is shown, not
 * called.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Net;
using Android.Telephony;
using Android.Runtime;

namespace BelneTec.Components.DroidUtil
{
	public class OpenUri
	{
		/// <summary>
		/// 打電話
		/// </summary>/// <param name="thisActivity">This activity.</param>
		/// <param name="telephone">Telephone.</param>
		public static void CallPhone(Activity thisActivity, string telephone)
		{
			Intent callIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(string.Format("tel:{0}",telephone)));
			thisActivity.StartActivity(callIntent);
		}
	}
}
