/*
 * Lets the user pick one airline from a list passed in as JSON, filtering it as they type, and
 * stores the chosen entry in ThisSearchModel before going back. OnCreate deserializes the list
 * into AirLine and shows either the list or a notes panel. It then wires the handlers: typing
 * rebuilds tempairline from the matches and rebinds the list, scrolling hides the keyboard, and a
 * tap reads tempairline.data at the tapped position. tempairline has to hold the model the current
 * adapter was built from, because taps index into it by position.
 */
using System;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using Java.Lang;
using Android.Content;
using Android.Views.InputMethods;
using Android.Views;
using Android.Content.PM;
using Com.BrinoNex.FlightTicket.ViewModels;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ActAirlines : BaseActivity
    {
        /// <summary>
        /// Airline list from the intent extra; every filter reads from this model, never from
        /// tempairline.
        /// </summary>
        AirLineModel AirLine = new AirLineModel();
        /// <summary>
        /// Model behind the list view that is currently bound; taps resolve their rows through it.
        /// </summary>
        AirLineModel tempairline = new AirLineModel();

        string GetAirModel;
        Intent intent;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ActAirlines);

            intent = this.Intent;

            GetAirModel = intent.GetStringExtra("AirLineModel");

            if (GetAirModel != null)
                AirLine = Newtonsoft.Json.JsonConvert.DeserializeObject<AirLineModel>(GetAirModel);

            #region 宣告物件
            EditText airline_search = FindViewById<EditText>(Resource.Id.airline_search);
            ListView listview_airlines = FindViewById<ListView>(Resource.Id.listview_airlines);
            LinearLayout layout_airlines_notes = FindViewById<LinearLayout>(Resource.Id.layout_airlines_notes);
            View line = FindViewById<View>(Resource.Id.line);
            #endregion


            #region 優先載入
            // Whether data arrived decides which of the list and the notes panel is shown; the
            // divider line is shown or hidden with the list.
            if (AirLine.data != null)
            {
                listview_airlines.Adapter = new AirlinesAdaptor(this, AirLine);
                layout_airlines_notes.Visibility = ViewStates.Gone;
                listview_airlines.Visibility = ViewStates.Visible;
                line.Visibility = ViewStates.Visible;
            }
            else
            {
                layout_airlines_notes.Visibility = ViewStates.Visible;
                listview_airlines.Visibility = ViewStates.Gone;
                line.Visibility = ViewStates.Gone;
            }

            //當搜尋到沒有時先將原始資料存in tempairline
            tempairline = AirLine;
            #endregion

            #region 輸入完成才觸發Method
            airline_search.TextChanged += (s, o) =>
            {
                // With no data the handler does nothing, so the notes panel stays up whatever is
                // typed.
                if (AirLine.data != null)
                {
                    EditText SearchText = s as EditText;

                    if (airline_search.Text == "")
                    {
                        // Clearing the box sets the first entry's code and eName back to empty
                        // strings, undoing the "0" set while filtering, and rebinds the full list.
                        AirLine.data[0].code = "";
                        AirLine.data[0].eName = "";
                        tempairline = AirLine;

                        if (tempairline != null)
                        {
                            listview_airlines.Adapter = new AirlinesAdaptor(this, tempairline);
                            layout_airlines_notes.Visibility = ViewStates.Gone;
                            listview_airlines.Visibility = ViewStates.Visible;
                            line.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            layout_airlines_notes.Visibility = ViewStates.Visible;
                            listview_airlines.Visibility = ViewStates.Gone;
                            line.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        string tupper_str = SearchText.Text.ToUpper();
                        // While filtering, the first entry's code and eName are "0", so that entry
                        // can match through those two fields only when the search text is "0"; its
                        // name is still searched.
                        AirLine.data[0].code = "0";
                        AirLine.data[0].eName = "0";

                        // Only the search text is uppercased, so typing "ci" matches entries whose
                        // code, eName or name contains "CI" as stored.
                        var code = AirLine.data.Where(p => p.code.Contains(tupper_str)).ToList();
                        var airname = AirLine.data.Where(p => p.eName.Contains(tupper_str)).ToList();
                        var language = AirLine.data.Where(p => p.name.Contains(tupper_str)).ToList();

                        tempairline = new AirLineModel();

                        // Union lists code matches first, then eName matches, then name matches,
                        // and lists an entry that matched in more than one field only once.
                        var all = code.Union(airname).Union(language).ToList();

                        for (int i = 0; i < all.Count; i++)
                        {
                            tempairline.data.Add(all[i]);
                        }

                        // With no match the list is hidden, so no tap can index the empty
                        // tempairline.
                        if (tempairline.data.Count > 0)
                        {
                            layout_airlines_notes.Visibility = ViewStates.Gone;
                            listview_airlines.Visibility = ViewStates.Visible;
                            line.Visibility = ViewStates.Visible;

                            listview_airlines.Adapter = new AirlinesAdaptor(this, tempairline);
                        }
                        else
                        {
                            layout_airlines_notes.Visibility = ViewStates.Visible;
                            listview_airlines.Visibility = ViewStates.Gone;
                            line.Visibility = ViewStates.Gone;
                        }
                    }
                }
            };
            #endregion

            #region listview點下去搜尋
            InputMethodManager inputManager = (InputMethodManager)GetSystemService(InputMethodService);

            listview_airlines.ScrollStateChanged += (s, o) =>
            {
                // Any scroll of the list hides the soft keyboard opened by the search box.
                inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            };

            listview_airlines.ItemClick += (s, o) =>
            {
                // Stores the tapped airline in ThisSearchModel before closing, so the previous
                // screen can read it.
                ThisSearchModel.AirLineData = tempairline.data[o.Position];

                inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                Back();
            };
            #endregion

            #region @倒回去
            LinearLayout layout_return_click = FindViewById<LinearLayout>(Resource.Id.layout_return);
            layout_return_click.Click += (s, o) =>
            {
                inputManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
                Back();
            };
            #endregion
        }
    }
}
