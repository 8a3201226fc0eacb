// Stand-in for Google Play services maps (Android.Gms.Maps[.Model]): no map is drawn; the map keeps its options,
// camera and markers, and its view's text lists them for the device to print.
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Views;

namespace Android.Gms.Maps
{
	using Android.Gms.Maps.Model;

	public partial class GoogleMapOptions : Java.Lang.Object
	{
		public int MapType { get; private set; }
		public bool ZoomControlsEnabled { get; private set; }
		public bool CompassEnabled { get; private set; }
		public GoogleMapOptions InvokeMapType (int mapType) { MapType = mapType; return this; }
		public GoogleMapOptions InvokeZoomControlsEnabled (bool enabled) { ZoomControlsEnabled = enabled; return this; }
		public GoogleMapOptions InvokeCompassEnabled (bool enabled) { CompassEnabled = enabled; return this; }
	}

	public partial class GoogleMap : Java.Lang.Object
	{
		public const int MapTypeNormal = 1;

		internal GoogleMap () { }

		public bool MyLocationEnabled { get; set; }
		public CameraPosition CameraPosition { get; private set; }
		public List<Marker> Markers { get; } = new List<Marker> ();

		public Marker AddMarker (MarkerOptions options)
		{
			// Only the position is kept; the icon passed to MarkerOptions and the resource given
			// to BitmapDescriptorFactory are ignored.
			var marker = new Marker (options.Position);
			Markers.Add (marker);
			return marker;
		}

		public void MoveCamera (CameraUpdate update) { CameraPosition = update.Position; }

		public override string ToString ()
		{
			var parts = new List<string> ();
			if (CameraPosition != null)
				parts.Add ("camera " + CameraPosition);
			foreach (var m in Markers)
				parts.Add ("marker " + m.Position);
			return "map: " + string.Join ("; ", parts);
		}
	}

	public partial class CameraUpdate : Java.Lang.Object
	{
		internal CameraUpdate (CameraPosition position) { Position = position; }
		internal CameraPosition Position { get; }
	}

	public static class CameraUpdateFactory
	{
		public static CameraUpdate NewCameraPosition (CameraPosition cameraPosition) { return new CameraUpdate (cameraPosition); }
	}

	public partial class SupportMapFragment : Android.Support.V4.App.Fragment
	{
		readonly GoogleMap map = new GoogleMap ();

		/// <summary>
		/// The options are ignored, so map type, zoom controls and compass settings never reach the
		/// map, unlike the real fragment.
		/// </summary>
		public static SupportMapFragment NewInstance (GoogleMapOptions options) { return new SupportMapFragment (); }

		public GoogleMap Map => map;

		internal override View CreateView (Context context) { return new MapView (context, map); }
	}

	// The fragment's view; Text describes the map.
	public partial class MapView : ViewGroup
	{
		readonly GoogleMap map;
		internal MapView (Context context, GoogleMap map) : base (context) { this.map = map; }
		public string Text => map.ToString ();
	}
}

namespace Android.Gms.Maps.Model
{
	public partial class LatLng : Java.Lang.Object
	{
		public LatLng (double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
		public double Latitude { get; }
		public double Longitude { get; }
		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
	}

	public partial class BitmapDescriptor : Java.Lang.Object
	{
		internal BitmapDescriptor () { }
	}

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromResource (int resourceId) { return new BitmapDescriptor (); }
	}

	public partial class MarkerOptions : Java.Lang.Object
	{
		public LatLng Position { get; private set; }
		public MarkerOptions SetPosition (LatLng position) { Position = position; return this; }
		public MarkerOptions InvokeIcon (BitmapDescriptor icon) { return this; }
	}

	public partial class Marker : Java.Lang.Object
	{
		internal Marker (LatLng position) { Position = position; }
		public LatLng Position { get; }
		public bool IsInfoWindowShown { get; private set; }
		public void ShowInfoWindow () { IsInfoWindowShown = true; }
	}

	public partial class CameraPosition : Java.Lang.Object
	{
		public LatLng Target { get; private set; }
		public float Zoom { get; private set; }
		public float Bearing { get; private set; }
		public float Tilt { get; private set; }

		public static Builder InvokeBuilder () { return new Builder (); }

		public override string ToString () => string.Format (CultureInfo.InvariantCulture, "{0} zoom {1}", Target, Zoom);

		public sealed class Builder : Java.Lang.Object
		{
			readonly CameraPosition p = new CameraPosition ();
			public Builder Target (LatLng target) { p.Target = target; return this; }
			public Builder Zoom (float zoom) { p.Zoom = zoom; return this; }
			public Builder Bearing (float bearing) { p.Bearing = bearing; return this; }
			public Builder Tilt (float tilt) { p.Tilt = tilt; return this; }
			/// <summary>
			/// Build hands out the builder's own object, so later builder calls change a position
			/// already built, while Android builds a new, immutable CameraPosition.
			/// </summary>
			public CameraPosition Build () { return p; }
		}
	}
}
