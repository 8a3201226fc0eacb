/*
 * Shows retail store lists on one Android screen. Store data arrives as JSON in the launch intent
 * and fills a 24-hour list and an area list. The device's last known location drives a nearby list
 * fetched from the retail repository. OnResume rebuilds both fixed lists and then calls Map, which
 * either reads coordinates or shows a three-button location alert; with coordinates, getLocation
 * fills the nearby list. Tapping a row or the "more" row fetches further data and starts the next
 * activity with the whole RetailModel serialized. These steps share RMdata, the coordinate strings
 * and one loading view.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Locations;
using Android.Views;
using Android.Widget;
using Android.OS;
using Newtonsoft.Json;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;

using Location = Android.Locations.Location;
using BelneTec.Components.DroidUtil;
using BelneTec.Components.MonoDroid.Flurry;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActRetailStore : BaseActivity
    {
        /// <summary>
        /// Set to this activity's launch intent by GoRun, then replaced by a new outgoing intent
        /// before each navigation.
        /// </summary>
        private Intent intent;
        private ListView list24H;
        private ListView listArea;
        private ListView listNearBy;

        /// <summary>
        /// Raw JSON of the "RetailModel" extra. RMdata is its parsed form, and the nearby, area and
        /// detail fetches write into it before it is serialized for the next screen.
        /// </summary>
        private string getModel;
        private string IndexData;
        private RetailModel RMdata;
        private LinearLayout layNearBy;
        private LinearLayout layMore;

        /// <summary>
        /// Location manager and last known fix, both assigned only in Map.
        /// </summary>
        LocationManager _locMgr;
        Location loc;

        /// <summary>
        /// One loading indicator shared by every fetch: SetStart before a request, SetStop when it
        /// ends, fails or the alert is answered.
        /// </summary>
        LoadingMonthView loadingMV;


        /// <summary>
        /// Null means no usable fix. Both are cleared on each resume so coordinates from an earlier
        /// visit are not reused.
        /// </summary>
        string myLatitude;//緯度
        string myLongitude;//經度

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.StoreListPage);

            list24H = FindViewById<ListView>(Resource.Id.list24H);
            listArea = FindViewById<ListView>(Resource.Id.listArea);
            layNearBy = FindViewById<LinearLayout>(Resource.Id.layNearBy);
            layMore = FindViewById<LinearLayout>(Resource.Id.layMore);
            listNearBy = FindViewById<ListView>(Resource.Id.listNearBy);
            // The nearby section stays hidden until Map finds a location.
            layNearBy.Visibility = ViewStates.Gone;

            loadingMV = new LoadingMonthView(BaseContext);
            loadingMV._activity = this;
            // SetLoading followed at once by SetStop prepares the indicator but leaves it stopped
            // until a fetch calls SetStart.
            loadingMV.SetLoading();
            loadingMV.SetStop();

            var nav = FindViewById<NavigationView>(Resource.Id.viewNav);
            nav._activity = this;
            nav._lbl_title_text = Resources.GetString(Resource.String.retail_navtext);
            nav._btn_left_text = Resources.GetString(Resource.String.navbarLeftBtnText);
            nav.SetNavData();
            nav.SetBtnLeftCustomClick(delegate {
                // Injects a Back key press from a worker task, because the synchronous injection
                // waits for the UI thread to handle the event and would block it if run there.
                Task.Factory.StartNew(() => {
                    Instrumentation inst = new Android.App.Instrumentation();
                    inst.SendKeyDownUpSync(Keycode.Back);
                });
            });

            // Each list passes the tapped position with its own type, so GoRetailRun indexes the
            // collection that backs that list.
            list24H.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
            {
                GoRetailRun(e.Position, EnumRetailType.Retail24H);
            };

            listArea.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
            {
                GoRetailRun(e.Position, EnumRetailType.Retailarea);
            };

            listNearBy.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e)
            {
                GoRetailRun(e.Position, EnumRetailType.Retailnearby);
            };

            // Fetches the nearby list and opens the full list screen. It uses whatever coordinates
            // are set, which are null if Map found no location.
            layMore.Click += delegate
            {
                loadingMV.SetStart();
                getLocation(true); 
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // GoRun runs before Map so RMdata exists before getLocation writes RetailList into it.
            GoRun();
            myLatitude = null;
            myLongitude = null;

            layNearBy.Visibility = ViewStates.Gone;
            Map();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Session opened here and closed in OnStop, so each visible period is one analytics
            // session.
            FlurryAgent.OnStartSession(this, "YOUR_FLURRY_API_KEY");
            FlurryAgent.OnPageView();
            FlurryAgent.LogEvent("Start Activity: " + this.GetType().ToString());
        }

        protected override void OnStop()
        {
            base.OnStop();
            FlurryAgent.OnEndSession(this);
        }

        public void Map()
        {
            loadingMV.SetStart();
            _locMgr = GetSystemService(Context.LocationService) as LocationManager;
            Criteria criteriaForLocationService = new Criteria
            {
                Accuracy = Accuracy.Fine,
                PowerRequirement = Power.NoRequirement
            };
            // With enabledOnly set to true only an enabled provider is returned. Null means none
            // is on; the passive provider is rejected because it only relays fixes requested by
            // other apps.
            string strLocationProvider = _locMgr.GetBestProvider(criteriaForLocationService, true);
            if (strLocationProvider == null || strLocationProvider == LocationManager.PassiveProvider)
            {
                myLatitude = null;
                myLongitude = null;
                ThreeBtnAlert();
                return;
            }
            else
            {
                // Reads the cached fix without requesting a new one, so a device with no cached
                // fix gets the alert even when the provider is on.
                loc = _locMgr.GetLastKnownLocation(strLocationProvider);

                if (loc == null)
                {
                    myLatitude = null;
                    myLongitude = null;
                    ThreeBtnAlert();
                    return;
                }
                else
                {
                    IsGetLocation = true;
                    // Coordinates are formatted with "N4", four decimals, e.g. 25.03301 becomes
                    // "25.0330", in the invariant culture, so the decimal separator is always a dot.
                    myLatitude = loc.Latitude.ToString("N4", CultureInfo.InvariantCulture);
                    myLongitude = loc.Longitude.ToString("N4", CultureInfo.InvariantCulture);
                    loadingMV.SetStop();
                    // getLocation is async void and returns at its first await, so the next line
                    // shows the section before the nearby rows arrive.
                    getLocation(false);
                    layNearBy.Visibility = ViewStates.Visible;
                    return;
                }
            }
        }

        private void GoRun()
        {
            intent = this.Intent;

            getModel = intent.GetStringExtra("RetailModel");
            RMdata = new RetailModel();
            // Replaces the fresh model with the deserialized one. RetailList and RetailData filled
            // on an earlier visit are discarded on each resume.
            RMdata = JsonConvert.DeserializeObject<RetailModel>(getModel);

            list24H.Adapter = new RetailStoreAdaptor(this, RMdata, EnumRetailType.Retail24H);
            int list24Hcount = RMdata.Retails24Hr.Count;
            // Sizes each list to all of its rows, using the count from the model backing that
            // list's adapter.
            listViewHeight(list24H, list24Hcount);

            listArea.Adapter = new RetailStoreAdaptor(this, RMdata, EnumRetailType.Retailarea);
            int listAreacount = RMdata.RetailAreaList.Count;
            listViewHeight(listArea, listAreacount);

        }

        private async void getLocation(bool nextPage)
        {
            LionRetailRepository _repo = new LionRetailRepository();
            try
            {
                // The third argument is an area number; this call sends coordinates with an empty
                // area, and the area tap sends the reverse.
                RMdata.RetailList = await _repo.GetRetailList(myLatitude, myLongitude, "");

                // Shown after a successful fetch on both paths, including when the call came from
                // the "more" row.
                layNearBy.Visibility = ViewStates.Visible;
                if (nextPage == false)
                {
                    loadingMV.SetStop();
                    listNearBy.Adapter = new RetailStoreAdaptor(this, RMdata, EnumRetailType.Retailnearby);
                }
                else
                {
                    intent = new Intent();
                    intent.PutExtra("type", "gps");
                    intent.PutExtra("lat", myLatitude);
                    intent.PutExtra("lon", myLongitude);
                    // The whole model, with the fresh RetailList, goes to ActRetailStoreList along
                    // with the coordinates and the "gps" mode.
                    intent.PutExtra("ListArea", JsonConvert.SerializeObject(RMdata));
                    intent.SetClass(this, typeof(ActRetailStoreList));

                    loadingMV.SetStop();
                    StartActivity(intent);
                }
            }
            catch (Exception e)
            {
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
            }
            
        }

        private void listViewHeight(ListView ls, int rowCount)
        {
            // GetView(0) needs a row, so an empty list keeps its layout height.
            if (rowCount == 0)
                return;
            // Measures only the first row and assumes every row is that tall; Measure(0, 0) passes
            // unspecified specs, so the row takes its natural size. Example: rows of 60 px, 5 rows
            // and a 2 px divider give 60*5 + 2*4 = 308 px.
            View listItem = ls.Adapter.GetView(0, null, ls);
            listItem.Measure(0, 0);
            var param = ls.LayoutParameters;
            param.Height = listItem.MeasuredHeight * rowCount + (ls.DividerHeight * (rowCount - 1));
            ls.LayoutParameters = param;
        }

        private async void GoRetailRun(int Position, EnumRetailType type)
        {
            loadingMV.SetStart();
            string NAME, NUM, NAMENum;
            LionRetailRepository _repo = new LionRetailRepository();
           
            intent = new Intent();
            try
            {
                // Position indexes the collection for this type. An out-of-range index throws
                // inside the try and ends in the error message.
                switch (type)
                {
                    case EnumRetailType.Retailarea:
                        NAME = RMdata.RetailAreaList[Position].AreaName;
                        NUM = RMdata.RetailAreaList[Position].TotalRetail.ToString();
                        NAMENum = RMdata.RetailAreaList[Position].AreaNo;
                        // Area stores are fetched by area number with empty coordinates. Name and
                        // total come from the cached area entry, not from the fetch.
                        RMdata.RetailList =await _repo.GetRetailList("", "", NAMENum);

                        intent.PutExtra("Name", NAME);
                        intent.PutExtra("Total", NUM);
                        intent.PutExtra("type", "area");
                        intent.PutExtra("ListArea", JsonConvert.SerializeObject(RMdata));
                       
                        intent.SetClass(this, typeof(ActRetailStoreList));

                        loadingMV.SetStop();
                        StartActivity(intent);
                        break;
                    case EnumRetailType.Retailnearby:
                        NAMENum = RMdata.RetailList[Position].RetailNo;
                        // Detail is requested with coordinates only when both are known, otherwise
                        // with empty strings. The 24-hour case below follows the same rule.
                        if (myLatitude != null && myLongitude != null)
                            RMdata.RetailData = await _repo.GetRetailinfo(NAMENum, myLatitude, myLongitude);
                        else
                            RMdata.RetailData = await _repo.GetRetailinfo(NAMENum, "", "");
                     
                        // The detail screen receives the whole model with RetailData filled, not
                        // just the single store.
                        intent.PutExtra("StoreData", JsonConvert.SerializeObject(RMdata));
                        intent.SetClass(this, typeof(ActRetailStoreDtail));

                        loadingMV.SetStop();
                        StartActivity(intent);
                        break;

                    case EnumRetailType.Retail24H:
                        NAMENum = RMdata.Retails24Hr[Position].RetailNo;
                        if (myLatitude != null && myLongitude != null)
                            RMdata.RetailData = await _repo.GetRetailinfo(NAMENum, myLatitude, myLongitude);
                        else
                            RMdata.RetailData = await _repo.GetRetailinfo(NAMENum, "", "");

                        intent.PutExtra("StoreData", JsonConvert.SerializeObject(RMdata));
                        intent.SetClass(this, typeof(ActRetailStoreDtail));

                        loadingMV.SetStop();
                        StartActivity(intent);
                        break;
                }
            }
            catch (Exception e)
            {
                loadingMV.SetStop();
                FlightTicketFun.ErrorMsg(this);
            }
        }

        private void ThreeBtnAlert()
        {
            AlertEmploy alert = new AlertEmploy(this);
            // The middle button retries Map, which can raise this alert again. The right button
            // opens the system location settings, and OnResume calls Map again on return. The left
            // button gives up and hides the nearby section.
            alert.AlertMegEven(Resources.GetString(Resource.String.alert_GPS_title_text), Resources.GetString(Resource.String.alert_GPS_text), "取消", "重試", "設定");
            alert.SetAlerBtnMidCustomClick(delegate
            {
                loadingMV.SetStop();
                IsGetLocation = true;
                Map();
            });

            alert.SetAlerBtnRighCustomClick(delegate
            {
                loadingMV.SetStop();
                intent = new Intent();
                Intent intent_GPS = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                this.StartActivity(intent_GPS);
                // Sets the flag before the settings screen opens. The location itself is read by
                // Map when OnResume runs.
                IsGetLocation = true;
            });

            alert.SetAlerBtnLeftCustomClick(delegate
            {
                loadingMV.SetStop();
                IsGetLocation = false;
                this.layNearBy.Visibility = ViewStates.Gone;
            });
        }

        protected override void OnDestroy()
        {
            // Closes the loading dialog before the base teardown so it is not left attached to a
            // destroyed activity.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }
            base.OnDestroy();
        }
    }
}
