/*
 * Lets the user pick a departure or arrival city from grouped airport lists, depending on the
 * "Type" extra, and stores the choice in ThisSearchModel. The JSON list is deserialized twice:
 * SourceAirPort keeps it unchanged, and Airport is the working copy that searches overwrite. In
 * "From" mode typing filters the first group locally at once. In "To" mode it rearms a one-second
 * timer whose callback, SearchData, queries FlightAirPortRepository off the UI thread and posts
 * the result back. ReLoadeListView flattens whichever model is shown into CityModels_List, which
 * item taps index by position.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views.InputMethods;
using System.Collections.Generic;
using Android.Views;
using Android.Content.PM;
using Android.Text;
using System.Threading;
using Com.BrinoNex.FlightTicket.ViewModels;
using Android.Runtime;
using Com.BrinoNex.FlightTicket.Model;
using Json = Newtonsoft.Json.JsonConvert;


//以客戶端的方式搜尋資料如果行程數量過多則會導致提供的資訊數量有限,無法一次搜尋所有的行程
namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActAirports : BaseActivity
    {
        AirportModel SourceAirPort = new AirportModel();
        AirportModel Airport = new AirportModel();

        string GetCityLine;
        /// <summary>
        /// Either "From" or "To"; it picks the title, the search mode and which field of
        /// ThisSearchModel a tap sets. With any other value, a non-empty search only shows the
        /// progress bar, and a tap closes the screen without storing anything.
        /// </summary>
        string PageType;

        Intent intent;
        ListView listview_airports;
        LinearLayout layout_airports_notes, layout_airports;
        Button btn_clear;

        /// <summary>
        /// Flat rows in the order the list shows them: one header per group with only title set,
        /// followed by that group's cities with title null.
        /// </summary>
        List<CityModels> CityModels_List;
        FlightAirPortRepository AirPortRepo;

        /// <summary>
        /// Latest search text; SearchData reads it when the timer fires and compares it again when
        /// the reply arrives.
        /// </summary>
        string _strsearch;

        /// <summary>
        /// Debounce timer; each arming makes it fire once, on a thread-pool thread.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Debounce delay in milliseconds: each keystroke in "To" mode moves the query to 1000 ms
        /// after the last one.
        /// </summary>
        private int timerThreshould = 1000;

        ProgressBar pbProgess;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.ActAirports);

            intent = this.Intent;

            GetCityLine = intent.GetStringExtra("CityLine");
            PageType = intent.GetStringExtra("Type");

            if (GetCityLine != null)
            {
                // Deserializing twice gives two separate object graphs, so clearing Airport's city
                // lists never touches SourceAirPort.
                SourceAirPort = Json.DeserializeObject<AirportModel>(GetCityLine);
                Airport = Json.DeserializeObject<AirportModel>(GetCityLine);
            }

            #region 宣告物件
            layout_airports_notes = FindViewById<LinearLayout>(Resource.Id.layout_airports_notes);
            layout_airports = FindViewById<LinearLayout>(Resource.Id.layout_airports);
            listview_airports = FindViewById<ListView>(Resource.Id.listview_airports);
            #endregion

            #region ReLoadListView
            if (SourceAirPort.data != null)
                ReLoadeListView(SourceAirPort);
            #endregion

            #region @倒回去
            LinearLayout layout_return_click = FindViewById<LinearLayout>(Resource.Id.layout_return);
            layout_return_click.Click += (s, o) =>
            { Back(); };
            #endregion

            #region 取輸入的值
            EditText airports_search = FindViewById<EditText>(Resource.Id.airports_search);

            TextView airports_top_title = FindViewById<TextView>(Resource.Id.airports_top_title);

            btn_clear = FindViewById<Button>(Resource.Id.btn_clear);

            btn_clear.Visibility = ViewStates.Gone;

            switch (PageType)
            {
                case "From":
                    airports_top_title.Text = this.Resources.GetString(Resource.String._000090);
                    break;
                case "To":
                    airports_top_title.Text = this.Resources.GetString(Resource.String._000091);
                    break;
            }

            pbProgess = FindViewById<ProgressBar>(Resource.Id.pbProgess);

            // Setting the text to empty raises TextChanged, and its empty branch does the reset.
            btn_clear.Click += (s, o) =>
            {
                airports_search.Text = "";
            };
            #endregion

            #region 搜尋
            AirPortRepo = new FlightAirPortRepository();
            airports_search.TextChanged += async (s, o) =>
            {
                EditText SearchText = s as EditText;

                if (airports_search.Text == "")
                {
                    // Stopping the timer cancels a pending query. Clearing _strsearch makes any
                    // reply already in flight fail its comparison in SearchData, so that reply is
                    // dropped.
                    if (timer != null)
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                    _strsearch = "";

                    btn_clear.Visibility = ViewStates.Gone;
                    // Without source data, ReLoadeListView is skipped and only the adapter is
                    // rebuilt from SourceAirPort, so the panels keep the visibility the last
                    // search gave them.
                    if (SourceAirPort.data != null)
                        ReLoadeListView(SourceAirPort);
                    else
                        listview_airports.Adapter = new AirportsAdaptor(this, SourceAirPort);

                    pbProgess.Visibility = ViewStates.Gone;
                }
                else
                {
                    btn_clear.Visibility = ViewStates.Visible;
                    pbProgess.Visibility = ViewStates.Visible;

                    switch (PageType)
                    {
                        case "To":

                            _strsearch = airports_search.Text;
                            // The first keystroke creates the timer with a due time and no period;
                            // later keystrokes stop and rearm it, so only text left unchanged for
                            // a full second is searched. Typing "tai" quickly sends one query for
                            // "tai".
                            if (timer == null)
                                timer = new Timer(SearchData, null, timerThreshould, Timeout.Infinite);
                            else//修改時間
                            {
                                timer.Change(Timeout.Infinite, Timeout.Infinite);
                                timer.Change(timerThreshould, Timeout.Infinite);
                            }
                            break;

                        case "From":
                            // Only the first group of SourceAirPort is searched, so "From" mode
                            // needs at least one group; the uppercased text is matched against
                            // name and code as stored.
                            string toupper_str = SearchText.Text.ToUpper();
                            var model_name = SourceAirPort.data[0].city.Where(p => p.name.Contains(toupper_str)).ToList();//名字
                            var model_code = SourceAirPort.data[0].city.Where(p => p.code.Contains(toupper_str)).ToList();//代號

                            // Airport's first group is emptied and refilled with name matches
                            // first, then code matches, and a city matching both is added twice.
                            // Any other groups in Airport stay as they were.
                            Airport.data[0].city.Clear();

                            for (int i = 0; i < model_name.Count; i++)
                            {
                                Airport.data[0].city.Add(model_name[i]);
                            }
                            for (int i = 0; i < model_code.Count; i++)
                            {
                                Airport.data[0].city.Add(model_code[i]);
                            }

                            // This path does no I/O, so the progress bar is hidden right away.
                            ReLoadeListView(Airport);
                            pbProgess.Visibility = ViewStates.Gone;
                            break;
                    }
                }
            };

            InputMethodManager inputManager = (InputMethodManager)GetSystemService(InputMethodService);

            listview_airports.ScrollStateChanged += (s, o) =>
            {
                inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            };
            #endregion

            #region 觸發點擊行程連結
            this.listview_airports.ItemClick += (s, o) =>
            {
                // Positions map to CityModels_List, so ReLoadeListView must have flattened the
                // same model the adapter shows.
                CityModels CityModel = CityModels_List[o.Position];

                // Header rows carry a title and are ignored; city rows have none.
                if (CityModel.title == null)
                {
                    // Only code, name and country are copied into the new search model's city
                    // data.
                    var SearchModel = new SearchModel();

                    SearchModel.CityData.code = CityModel.code;
                    SearchModel.CityData.name = CityModel.name;
                    SearchModel.CityData.country = CityModel.country;

                    // "From" writes GoCityLine and "To" writes ArrCityLine; then the keyboard is
                    // hidden and the screen closes.
                    switch (PageType)
                    {
                        case "From":
                            ThisSearchModel.GoCityLine = SearchModel.CityData;
                            break;
                        case "To":
                            ThisSearchModel.ArrCityLine = SearchModel.CityData;
                            break;
                    }

                    inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                    Back();
                }
            };
            #endregion
        }

        //重新載入listview
        void ReLoadeListView(AirportModel chooseModel)
        {
            // Rebinds the list to chooseModel and rebuilds the flat row list that taps index into.
            var Airports = chooseModel.data;

            // The row list is recreated on every call, so after an empty result or null data it
            // holds no rows from an earlier model.
            CityModels_List = new List<CityModels>();

            AirportsAdaptor adapter = new AirportsAdaptor(this, chooseModel);

            if (Airports != null)
            {
                // Emptiness is judged by the first group alone: if it has no cities, the notes
                // panel is shown and the previous adapter stays bound but hidden.
                if (Airports[0].city.Count == 0)
                {
                    layout_airports.Visibility = ViewStates.Gone;
                    layout_airports_notes.Visibility = ViewStates.Visible;
                    return;
                }
                // Two groups with 2 and 3 cities give rows 0 header, 1–2 cities, 3 header, 4–6
                // cities: seven rows in all.
                for (int i = 0; i < Airports.Count; i++)
                {
                    CityModels_List.Add(new CityModels()
                    {
                        title = Airports[i].lineName
                    });

                    for (int j = 0; j < Airports[i].city.Count; j++)
                    {
                        CityModels_List.Add(new CityModels()
                        {
                            code = Airports[i].city[j].code,
                            name = Airports[i].city[j].name,
                            country = Airports[i].city[j].country
                        });
                    }
                }

                layout_airports_notes.Visibility = ViewStates.Gone;
                layout_airports.Visibility = ViewStates.Visible;

                this.listview_airports.Adapter = adapter;
            }
            else
            {
                layout_airports.Visibility = ViewStates.Gone;
                layout_airports_notes.Visibility = ViewStates.Visible;
            } 
        }

        async void SearchData(object obj)
        {
            // Uses whatever _strsearch holds when the timer fires, so only the latest text is
            // searched; a reply is dropped if the box has changed since, and otherwise replaces
            // Airport.data and so all the groups.
            string strsearch = _strsearch;
            try
            {
                var data = await AirPortRepo.FUNGetAtCpCity("ZH_TW", strsearch, "1", "50");

                // The timer callback has no UI synchronization context, so view changes are posted
                // with RunOnUiThread.
                RunOnUiThread(() =>
                {
                    if (strsearch != _strsearch) return;
                    // A null reply leaves Airport.data null, and ReLoadeListView then shows the
                    // notes panel.
                    Airport.data = data;
                    pbProgess.Visibility = ViewStates.Gone;
                    ReLoadeListView(Airport);
                });
            }
            catch (Exception)
            {
                // On failure the list is hidden and an error message shown, but only if the search
                // text has not changed in the meantime.
                RunOnUiThread(() =>
                {
                    if (strsearch != _strsearch) return;
                    pbProgess.Visibility = ViewStates.Gone;
                    layout_airports.Visibility = ViewStates.Gone;
                    FlightTicketFun.ErrorMsg(this);
                });
            }
        }
    }
}
