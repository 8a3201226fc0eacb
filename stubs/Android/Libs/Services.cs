// Stand-in for Android's system services the code asks for through Context.GetSystemService: android.location
// (LocationManager gives the location the device was started with), android.net (ConnectivityManager reports a
// connected network; Uri), android.view.inputmethod (InputMethodManager does nothing) and android.provider.Settings.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Locations
{
	public enum Accuracy { NoRequirement = 0, Fine = 1, Coarse = 2, Low = 1, Medium = 2, High = 3 }
	public enum Power { NoRequirement = 0, Low = 1, Medium = 2, High = 3 }
	public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }

	public partial class Criteria : Java.Lang.Object
	{
		public Accuracy Accuracy { get; set; }
		public Power PowerRequirement { get; set; }
	}

	public partial class Location : Java.Lang.Object
	{
		public Location (string provider) { Provider = provider; }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
	}

	public interface ILocationListener
	{
		void OnLocationChanged (Location location);
		void OnProviderDisabled (string provider);
		void OnProviderEnabled (string provider);
		void OnStatusChanged (string provider, Availability status, Bundle extras);
	}

	public partial class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";
		public const string PassiveProvider = "passive";

		internal LocationManager () { }

		public string GetBestProvider (Criteria criteria, bool enabledOnly) { return GpsProvider; }

		// The location the device was started with (null: the device has no fix).
		public Location GetLastKnownLocation (string provider)
		{
			var at = Android.App.AndroidHost.Location;
			return at == null ? null : new Location (provider) { Latitude = at[0], Longitude = at[1] };
		}

		// The device does not move, so no update follows; the system holds each listener until it is removed.
		internal static readonly List<ILocationListener> Listeners = new List<ILocationListener> ();

		public void RequestLocationUpdates (string provider, long minTime, float minDistance, ILocationListener listener) { lock (Listeners) Listeners.Add (listener); }

		public void RemoveUpdates (ILocationListener listener) { lock (Listeners) Listeners.Remove (listener); }
	}
}

namespace Android.Net
{
	public partial class ConnectivityManager : Java.Lang.Object
	{
		internal ConnectivityManager () { }
		public NetworkInfo ActiveNetworkInfo => new NetworkInfo ();
	}

	public partial class NetworkInfo : Java.Lang.Object
	{
		internal NetworkInfo () { }
		public bool IsConnected => true;
	}

	public partial class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri (string text) { this.text = text; }
		public static Uri Parse (string uriString) { return new Uri (uriString); }
		public override string ToString () => text;
	}
}

namespace Android.Views.InputMethods
{
	[Flags]
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	public partial class InputMethodManager : Java.Lang.Object
	{
		internal InputMethodManager () { }
		// There is no soft keyboard.
		public bool HideSoftInputFromWindow (IBinder windowToken, HideSoftInputFlags flags) { return false; }
	}
}

namespace Android.Provider
{
	public static partial class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
	}
}
