/*
 * Shows one retail store's details and its place on a map. The store arrives as JSON in the
 * "StoreData" extra, and "AreaOrNearby" decides where the distance comes from. OnCreate fills the
 * text fields, reads the last known device position and subscribes to location updates. In "Area"
 * mode it fetches the store again with the device coordinates so the response carries a distance;
 * otherwise it uses the distance already in the passed data. OnResume pins and centres the store
 * on the map. The map row opens directions from the device to the store, and falls back to a
 * three-button alert when no position can be read; the device coordinate fields are written by
 * OnCreate, OnLocationChanged, Map and that alert.
 */
using System;
using System.Globalization;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Gms.Maps;
using Android.Views;
using Android.Locations;
using Android.Gms.Maps.Model;
using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.DroidUtil;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Com.BrinoNex.FlightTicket.Droid;
using Android.Content.PM;

namespace Com.BrinoNex.FlightTicket.Droid
{
	/// <summary>
	/// Portrait only; a FragmentActivity so it can host the support map fragment, and the listener
	/// for the location updates requested in OnCreate.
	/// </summary>
	[Activity (Label = "@string/app_name",ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ActRetailStoreDtail : FragmentActivity, ILocationListener {
		Intent intent;

		GoogleMap map;
		SupportMapFragment fragment;

		/// <summary>
		/// Device latitude and longitude stay 0 until a fix is read, and are set back to 0 whenever
		/// the location alert appears.
		/// </summary>
		Double mylocationlat = 0;
		Double mylocationlon = 0 ;

		LocationManager _locMgr;
		RetailModel RMdata;
		Location loc;
		/// <summary>
		/// Either "Area" or "Nearby", as put in the intent by the store list screen.
		/// </summary>
		string AreaOrNearby;
		string IndexData;
		LoadingMonthView loadingMV;

		protected async override void OnCreate (Bundle bundle) 
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.lay_retail_store_detail);

			var v_Nav = FindViewById<NavigationView> (Resource.Id.View_Nav);

			v_Nav._activity 		= this;
			v_Nav._lbl_title_text 	= this.Resources.GetString (Resource.String.FlightTicket_NavData_RetailStore);
			v_Nav._btn_left_text 	= this.Resources.GetString(Resource.String.FlightTicket_B_GoBack);


			v_Nav.SetNavData ();

			v_Nav.SetBtnLeftCustomClick (delegate 
				{
					Back();
				});

			var tv_retail_store_name = FindViewById<TextView> (Resource.Id.tv_retail_store_name);
			var tv_retail_store_address = FindViewById<TextView> (Resource.Id.tv_retail_store_address);
			var tv_retail_store_distance = FindViewById<TextView> (Resource.Id.tv_retail_store_distance);
			var tv_retail_store_fax = FindViewById<TextView> (Resource.Id.tv_retail_store_fax);
			var tv_retail_store_detail = FindViewById<TextView> (Resource.Id.tv_retail_store_detail);
			var tv_retail_store_call = FindViewById<TextView> (Resource.Id.tv_retail_store_call);

			var ll_callLayout = FindViewById<LinearLayout> (Resource.Id.ll_callLayout);
			var ll_mapLayout = FindViewById<LinearLayout> (Resource.Id.ll_mapLayout);
			var ll_distanceLayout = FindViewById<LinearLayout> (Resource.Id.ll_distanceLayout);

			IndexData = FileIOClass.readFile("ReatailLocation");

			RMdata = new RetailModel ();
				loadingMV = new LoadingMonthView (BaseContext);
				loadingMV._activity = this;
			loadingMV.SetLoading ();
			loadingMV.SetStop();
			
			intent = Intent;
			AreaOrNearby = intent.GetStringExtra ("AreaOrNearby");
			string sdata = intent.GetStringExtra ("StoreData");
			// Replaces the empty model created above; everything below reads RMdata.RetailData, so
			// a missing or malformed extra fails here or at the first field access.
			RMdata = JsonConvert.DeserializeObject<RetailModel> (sdata);
			// 要求 Fragment Manager 實體
			GoogleMapOptions options = new GoogleMapOptions ()
				.InvokeMapType (GoogleMap.MapTypeNormal)
				.InvokeZoomControlsEnabled (true)
				.InvokeCompassEnabled (true);
			Android.Support.V4.App.FragmentTransaction fragTx = this.SupportFragmentManager.BeginTransaction();
			fragment = SupportMapFragment.NewInstance(options);
			// The fragment goes into the map container, where OnResume looks it up by id to reach
			// its map.
			fragTx.Add (Resource.Id.map, fragment, "map");

			fragTx.Commit ();



			_locMgr = GetSystemService (Context.LocationService) as LocationManager;

			var locationCriteria = new Criteria();
			locationCriteria.Accuracy = Accuracy.Medium;
			locationCriteria.PowerRequirement = Power.NoRequirement;

			// Only enabled providers are considered, so this is null when none is enabled.
			string locationProvider = _locMgr.GetBestProvider(locationCriteria, true);

			if (locationProvider != null) {
				loc = _locMgr.GetLastKnownLocation (locationProvider);
			}


			// The distance row is shown only when the shared location flag is set and a last known
			// fix exists.
			if (BaseActivity.IsGetLocation == false) {
				ll_distanceLayout.Visibility = ViewStates.Gone;
			} else {				
				if (loc != null) {
					
					ll_distanceLayout.Visibility = ViewStates.Visible;

					mylocationlat = loc.Latitude;
					mylocationlon = loc.Longitude;

				} else {
					ll_distanceLayout.Visibility = ViewStates.Gone;
				}
			}

			if (!String.IsNullOrEmpty (locationProvider)) {
				// Fixes arriving at most every 2000 ms or after 1 metre of movement refresh the
				// stored coordinates through OnLocationChanged; they are removed in OnDestroy.
				_locMgr.RequestLocationUpdates (locationProvider, 2000, 1, this);
			}


			String openedTime =  RMdata.RetailData.openedTime;
			// Opening hours use § as a line separator, so "9-18§Sat 10-16" shows as two lines.
			openedTime = openedTime.Replace ("§", "\n");

			tv_retail_store_name.Text = RMdata.RetailData.RetailNameTW;

			tv_retail_store_address.Text = RMdata.RetailData.Address;
			tv_retail_store_fax.Text = RMdata.RetailData.Fax;
			tv_retail_store_detail.Text = openedTime;
			tv_retail_store_call.Text = RMdata.RetailData.Tel;


			if (BaseActivity.IsGetLocation == true) {
				if (loc != null) {

					// In Area mode the passed data has no distance for this device, so the store
					// is fetched again with invariant-formatted coordinates and the response
					// replaces RetailData.
					if (AreaOrNearby == "Area") {
						loadingMV.SetStart ();
						try {
							LionRetailRepository manager = new LionRetailRepository ();

							RMdata.RetailData = await manager.GetRetailinfo (	RMdata.RetailData.RetailNo,
								mylocationlat.ToString (CultureInfo.InvariantCulture),
								mylocationlon.ToString (CultureInfo.InvariantCulture));

							String dataDistance1 = RMdata.RetailData.Distance;
							// The distance text is parsed in the invariant culture and rounded to
							// one decimal: "3.46" becomes 3.5, shown as "3.5公里".
							var distance = System.Math.Round (System.Convert.ToDouble (dataDistance1, CultureInfo.InvariantCulture), 1);


							loadingMV.SetStop ();
							ll_distanceLayout.Visibility = ViewStates.Visible;

							tv_retail_store_distance.Text = distance.ToString ("F1") + "公里";
						} catch (Exception) {
							loadingMV.SetStop ();
							FlightTicketFun.ErrorMsg (this);
						}

					} else {
						// In Nearby mode the list screen already fetched the store with device
						// coordinates, so the passed distance is used as is.
						if (loc != null) {
							ll_distanceLayout.Visibility = ViewStates.Visible;
							String dataDistance = RMdata.RetailData.Distance;
							var distance = System.Math.Round (System.Convert.ToDouble(dataDistance, CultureInfo.InvariantCulture),1);
							tv_retail_store_distance.Text = distance.ToString("F1")  + "公里";

						}
					}
				}
			}

			ll_mapLayout.Click +=  ((object sender, EventArgs e) => 
				{
					Map ();
				});

			ll_callLayout.Click += delegate 
				{
					FlightTicketFun.CallPhone (this,RMdata.RetailData.Tel);
				};
		}
		protected override void OnResume ()
		{
			base.OnResume ();

			// The fragment committed in OnCreate is found by its container id, and the marker and
			// camera are set on resume.
			fragment = (SupportMapFragment)SupportFragmentManager.FindFragmentById(Resource.Id.map);
			map = fragment.Map;
			map.MyLocationEnabled = true;

			MarkerOptions markerOpt = new MarkerOptions ();
			// Store coordinates are text with a dot decimal separator, parsed in the invariant
			// culture; an unparsable value throws.
			markerOpt.SetPosition (new LatLng (Double.Parse(RMdata.RetailData.lat, CultureInfo.InvariantCulture), Double.Parse(RMdata.RetailData.lng, CultureInfo.InvariantCulture)));
			markerOpt.InvokeIcon (BitmapDescriptorFactory.FromResource(Resource.Drawable.icAgencyWin10));
			Marker marker = map.AddMarker (markerOpt);
			marker.ShowInfoWindow();

			// The camera centres on the store at zoom 13, facing north with no tilt.
			Android.Gms.Maps.Model.LatLng home = new LatLng (Double.Parse(RMdata.RetailData.lat, CultureInfo.InvariantCulture), Double.Parse( RMdata.RetailData.lng, CultureInfo.InvariantCulture));
			Android.Gms.Maps.Model.CameraPosition.Builder builder = CameraPosition.InvokeBuilder ();
			builder.Target (home);
			builder.Zoom (13);
			builder.Bearing (0);
			builder.Tilt (0);

			Android.Gms.Maps.Model.CameraPosition cp = builder.Build ();
			CameraUpdate camUpdate = CameraUpdateFactory.NewCameraPosition (cp);
			map.MoveCamera (camUpdate);


		}
		/// <summary>
		/// Only stores the newest fix; the distance text shown is not recalculated here.
		/// </summary>
		public void OnLocationChanged (Android.Locations.Location location)
		{
			mylocationlat = location.Latitude;
			mylocationlon = location.Longitude;
		}
		public void OnProviderDisabled (string provider)
		{

		}
		public void OnProviderEnabled (string provider)
		{

		}
		public void OnStatusChanged (string provider, Availability status, Bundle extras)
		{
		}



		protected override void OnStart() 
		{
			base.OnStart ();
			// Starts an analytics session and logs a page view with this activity's type name; the
			// session ends in OnStop.
			BelneTec.Components.MonoDroid.Flurry.FlurryAgent.OnStartSession (this, "YOUR_FLURRY_API_KEY");
			BelneTec.Components.MonoDroid.Flurry.FlurryAgent.OnPageView ();
			BelneTec.Components.MonoDroid.Flurry.FlurryAgent.LogEvent ("Start Activity: " + this.GetType ().ToString ());
		}
		protected override void OnStop()
		{
			base.OnStop ();

			BelneTec.Components.MonoDroid.Flurry.FlurryAgent.OnEndSession (this);
		}
		/// <summary>
		/// Sends a Back key press from a background task, because Instrumentation's synchronous key
		/// methods cannot run on the main thread.
		/// </summary>
		public void Back()
		{
			Task.Factory.StartNew (() => {
				Android.App.Instrumentation inst = new Android.App.Instrumentation ();
				inst.SendKeyDownUpSync (Keycode.Back);
			});
		}
		/// <summary>
		/// Opening directions needs a non-passive provider that has a last known fix; either lack
		/// leads to the location alert.
		/// </summary>
		public void Map()
		{
			loadingMV.SetStart ();
			_locMgr = GetSystemService (Context.LocationService) as LocationManager;


			var locationCriteria = new Criteria();
			locationCriteria.Accuracy = Accuracy.Medium;
			locationCriteria.PowerRequirement = Power.NoRequirement;

			string locationProvider = _locMgr.GetBestProvider(locationCriteria, true);
			// The passive provider is excluded, since it only relays fixes that other apps
			// request.
			if (locationProvider != null && locationProvider != LocationManager.PassiveProvider) 
			{
				loc = _locMgr.GetLastKnownLocation (locationProvider);
				if(loc == null)
				{
					ThreeBtnAlert();
					return;
				}

				mylocationlat = loc.Latitude;
				mylocationlon =	loc.Longitude;

				Double storeLat = Double.Parse(RMdata.RetailData.lat, CultureInfo.InvariantCulture);
				Double storeLng = Double.Parse(RMdata.RetailData.lng, CultureInfo.InvariantCulture);


				loadingMV.SetStop ();

				// Both ends go in as "lat%20lng" pairs, written in the invariant culture.
				Android.Net.Uri gmmIntentUri = Android.Net.Uri.Parse(string.Format(CultureInfo.InvariantCulture, "http://maps.google.com/maps?f=d&saddr={0}%20{1}&daddr={2}%20{3}&hl=tw", mylocationlat, mylocationlon, storeLat, storeLng));
				Intent mapIntent = new Intent(Intent.ActionView, gmmIntentUri);
				this.StartActivity(mapIntent);

			} 
			else 
			{
				ThreeBtnAlert();
			}
		}
		private void ThreeBtnAlert()
		{
			// Offers cancel, retry and settings. Retry sets the shared location flag and calls Map
			// again, which can reopen this alert. Settings opens the system location settings.
			// Cancel clears the flag, and OnCreate reads that flag before showing a distance.
			mylocationlat = 0;
			mylocationlon = 0;

			AlertEmploy alert = new AlertEmploy(this);
			alert.AlertMegEven(this.Resources.GetString(Resource.String.FlightTicket_AlertTitle_MyLocation),
				this.Resources.GetString(Resource.String.FlightTicket_AlertBody_MyLocation),
				"取消",
				"重試",
				"設定");		
			alert.SetAlerBtnMidCustomClick(delegate 
				{
					loadingMV.SetStop();
					BaseActivity.IsGetLocation = true;
					Map();
				});
			alert.SetAlerBtnRighCustomClick(delegate
				{
					loadingMV.SetStop();
					intent = new Intent ();
					Intent _Intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
					this.StartActivity(_Intent);
					BaseActivity.IsGetLocation = true;
				});
			alert.SetAlerBtnLeftCustomClick(delegate
				{
					loadingMV.SetStop();
					BaseActivity.IsGetLocation = false;
				});
		}
		protected override void OnDestroy() 
		{
			// The updates requested in OnCreate end with the screen.
			_locMgr.RemoveUpdates (this);
			// loadingMV is created in OnCreate and dismissed here when present.
			if (loadingMV != null) {
				loadingMV.DismissDialog ();
			}
			base.OnDestroy();
		}
	}
}
