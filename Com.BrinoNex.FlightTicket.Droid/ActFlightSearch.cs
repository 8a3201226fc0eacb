/*
 * Builds the flight search screen: it fills a shared search model with default airports, transfer
 * flights allowed and today's date, and wires each control to update that model. The airport and
 * airline pickers fetch their lists from repositories and pass them as JSON extras to a picker
 * activity. OnActivityResult then redraws the labels from the model rather than from the returned
 * intent. The search button fetches the first page of segments into the shared ticket model and
 * opens the result list, and a counter stops a second list from opening until the first returns.
 * The loading view is started before every request and stopped on both the success and the error
 * path.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Com.BrinoNex.FlightTicket.ViewModels;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActFlightSearch : BaseActivity
    {
        /// <summary>
        /// Managed dialog id: the date row's click passes it to ShowDialog and OnCreateDialog
        /// switches on it.
        /// </summary>
        private const int DATE_DIALOG_ID = 0;
        /// <summary>
        /// Page number sent with each search; the search button resets it to 1 every time it runs.
        /// </summary>
        private int pages;
        /** 建立放置等待動畫 */
        private LoadingMonthView loadingMV;
        private Airport_Btn fromairport;
        private Airport_Btn toairport;

        private int pagecap = 10; //每頁筆數
        private TextView txt_flight_search_date_1;
        private TextView txt_flight_search_date_2;
        private TextView txt_flight_search_airlines;
        /// <summary>
        /// Departure date shown on screen and used to seed the date picker; OnDateSet overwrites it
        /// and copies it into the search model.
        /// </summary>
        private System.DateTime date = System.DateTime.Now;
        /// <summary>
        /// Shared by every handler and replaced by a new Intent before each launch, so extras from
        /// one launch do not carry into the next.
        /// </summary>
        private Intent intent;
        /// <summary>
        /// Stays at 1 while a list opened by a search is on top; only the requestCode 2 branch of
        /// OnActivityResult sets it back to 0.
        /// </summary>
        private int IsStartActivy = 0; //判斷是否開啟頁面

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ActFlightSearch);

            var __nav_view = FindViewById<NavigationView>(Resource.Id.nav_view);
            __nav_view._activity = this;
            __nav_view._lbl_title_text = Resources.GetString(Resource.String.line_navigationBar_fightSearch_title);
            __nav_view._btn_left_text = Resources.GetString(Resource.String.line_navigationBar_left_btn);
            __nav_view._btn_mid_bgdrawable = Resources.GetDrawable(Resource.Drawable.btn_icon_tel);
            __nav_view._btn_right_bgdrawable = Resources.GetDrawable(Resource.Drawable.btn_icon_order);
            __nav_view.SetNavData();
            __nav_view.SetBtnLeftCustomClick((s, e) =>
            {
                Back();
            });
            __nav_view.SetBtnRightCustomClick((s, e) =>
            {
                // ClearTop finishes any activities above an existing ActHome in the task instead
                // of stacking another copy on top.
                intent = new Intent(this, typeof(ActHome));
                intent.AddFlags(ActivityFlags.ClearTop);
                StartActivity(intent);
            });
            __nav_view.SetBtnMidCustomClick((s, e) =>
            {
                FlightTicketFun.CallPhone(this, "886-2-55501234");
            });
            //選擇日期
            var pickdate = FindViewById<LinearLayout>(Resource.Id.LinearLayout_flight_search_date);
            //選擇航空公司
            var pick_airlines = FindViewById<LinearLayout>(Resource.Id.LinearLayout_flight_search_airlines);
            //轉機/直飛
            var LinearLayout_flight_search_turn = FindViewById<LinearLayout>(Resource.Id.LinearLayout_flight_search_turn);
            //xLinearLayout_flight_search_turn_border
            var view_flight_search_turn_border = FindViewById<View>(Resource.Id.xLinearLayout_flight_search_turn_border);
            var btn_flight_search_turn_left = FindViewById<Button>(Resource.Id.btn_flight_search_turn_left);
            var btn_flight_search_turn_right = FindViewById<Button>(Resource.Id.btn_flight_search_turn_right);
            var btn_find_flight = FindViewById<Button>(Resource.Id.btn_find_flight);
            txt_flight_search_airlines = FindViewById<TextView>(Resource.Id.flight_search_airlines);
            txt_flight_search_date_1 = FindViewById<TextView>(Resource.Id.flight_search_date_1);
            txt_flight_search_date_2 = FindViewById<TextView>(Resource.Id.flight_search_date_2);
            //目前機場來源
            fromairport = FindViewById<Airport_Btn>(Resource.Id.airport_depart);
            //可供機場
            toairport = FindViewById<Airport_Btn>(Resource.Id.airport_arrival);
            //預設轉機/直飛為隱藏
            LinearLayout_flight_search_turn.Visibility = ViewStates.Gone;
            view_flight_search_turn_border.Visibility = ViewStates.Gone;

            intent = new Intent();
            //建立空的搜尋物件
            ThisSearchModel = new SearchModel();
            // Created in a stopped state; every async handler below calls SetStart before its
            // request and SetStop on both the success and the exception path.
            loadingMV = new LoadingMonthView(this.BaseContext);
            loadingMV._activity = this;
            loadingMV.SetLoading();
            loadingMV.SetStop();

            // Defaults for a fresh search: FlightType "1", TransAirportType "0" (the value the
            // transfer button sets), fixed departure and arrival airports, and today as the
            // departure date.
            ThisSearchModel.FlightType = "1";
            ThisSearchModel.TransAirportType = "0";
            ThisSearchModel.GoCityLine.code = "TPE";
            ThisSearchModel.GoCityLine.name = "桃園機場";
            ThisSearchModel.ArrCityLine.country = "CN";
            ThisSearchModel.ArrCityLine.code = "HKG";
            ThisSearchModel.ArrCityLine.name = "赤臘角機場";
            ThisSearchModel.GoDepDate = System.DateTime.Now;
            // The buttons start with the model's default airports; OnActivityResult refreshes them
            // through ChangeValue after every returning activity.
            fromairport.SetContent(this, ThisSearchModel.GoCityLine.code, ThisSearchModel.GoCityLine.name, "1");
            toairport.SetContent(this, ThisSearchModel.ArrCityLine.code, ThisSearchModel.ArrCityLine.name, "2");
            // Shows the chosen airline name, or 不限 when the model has no airline or its name is
            // blank.
            if (ThisSearchModel.AirLineData != null && !string.IsNullOrWhiteSpace(ThisSearchModel.AirLineData.name))
            {
                txt_flight_search_airlines.Text = ThisSearchModel.AirLineData.name;
            }
            else
            {
                txt_flight_search_airlines.Text = "不限";
            }

            //來源機場按鈕
            fromairport.SetClick(async (s, e) =>
            {
                // The departure list is fetched before the picker opens; request code 0 is shared
                // with the airline picker, so both results take the same OnActivityResult branch.
                loadingMV.SetStart();
                try
                {
                    var _AirportModel = new AirportModel();
                    var _ItemRepo_FlightAirPort = new FlightAirPortRepository();
                    _AirportModel.data = await _ItemRepo_FlightAirPort.FUNGetSECity("ZH_TW", "TW", "1", "30");
                    intent = new Intent();
                    intent.SetClass(this, typeof(ActAirports));
                    intent.PutExtra("Type", "From");
                    intent.PutExtra("CityLine", JsonConvert.SerializeObject(_AirportModel));
                    loadingMV.SetStop();
                    StartActivityForResult(intent, 0);
                }
                catch (System.Exception)
                {
                    loadingMV.SetStop();
                    // On any exception the loading view is hidden, a generic error is shown and
                    // the picker is not opened.
                    FlightTicketFun.ErrorMsg(this);
                }
            });

            //可供機場按鈕
            toairport.SetClick(async (s, e) =>
            {
                loadingMV.SetStart();
                try
                {
                    var _ItemRepo_FlightAirPort = new FlightAirPortRepository();
                    var _cityLine = new AirportModel();
                    // The arrival list is always requested for "TPE", whatever departure airport
                    // is currently in the model.
                    _cityLine.data = await _ItemRepo_FlightAirPort.FUNGetTopTcity("TPE", "1000", "NTD");
                    intent = new Intent();
                    intent.PutExtra("Type", "To");
                    intent.SetClass(this, typeof(ActAirports));
                    intent.PutExtra("CityLine", JsonConvert.SerializeObject(_cityLine));
                    loadingMV.SetStop();
                    // Request code 1 lands in the else branch of OnActivityResult, which resets
                    // the airline choice to 不限.
                    StartActivityForResult(intent, 1);
                }
                catch (System.Exception)
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                }
            });

            //出發日期預設值
            txt_flight_search_date_1.Text = System.DateTime.Now.ToString("MM月dd日");
            // Year, a slash and the current culture's abbreviated weekday name with 週 replaced by
            // 周; OnDateSet builds the same text for a picked date.
            txt_flight_search_date_2.Text = System.DateTime.Now.Year + "/" + System.DateTime.Now.ToString("ddd").Replace("週", "周");
            //出發日期
            pickdate.Click += (object sender, System.EventArgs e) =>
            {
                // Android creates the dialog through OnCreateDialog on the first call for this id
                // and reuses it on later calls.
                ShowDialog(DATE_DIALOG_ID);
            };
            //直飛按鈕
            btn_flight_search_turn_left.Click += (object sender, System.EventArgs e) =>
            {
                // Direct flights: sets TransAirportType to "1" and swaps both buttons' backgrounds
                // and text colors so the left one looks pressed; the transfer handler below
                // mirrors this with "0".
                ThisSearchModel.TransAirportType = "1";
                btn_flight_search_turn_left.SetBackgroundResource(Resource.Drawable.btn_turn_left_pressed);
                btn_flight_search_turn_right.SetBackgroundResource(Resource.Drawable.btn_turn_right);
                btn_flight_search_turn_left.SetTextColor(Color.ParseColor("#ffffff"));
                btn_flight_search_turn_right.SetTextColor(Color.ParseColor("#999999"));
            };
            //轉機按鈕
            btn_flight_search_turn_right.Click += (object sender, System.EventArgs e) =>
            {
                ThisSearchModel.TransAirportType = "0";
                btn_flight_search_turn_left.SetBackgroundResource(Resource.Drawable.btn_turn_left);
                btn_flight_search_turn_right.SetBackgroundResource(Resource.Drawable.btn_turn_right_pressed);
                btn_flight_search_turn_left.SetTextColor(Color.ParseColor("#999999"));
                btn_flight_search_turn_right.SetTextColor(Color.ParseColor("#ffffff"));
            };
            //航空公司
            pick_airlines.Click += async (s, e) =>
            {
                // The airline list is fetched on every tap; request code 0 makes OnActivityResult
                // redraw the airline label from the model.
                loadingMV.SetStart();
                intent = new Intent();
                var _ItemRepo_FlightAirLine = new FlightAirLineRepository();
                var _airLineModel = new AirLineModel();
                try
                {
                    _airLineModel.data = await _ItemRepo_FlightAirLine.FUNGetCarr();
                    intent.PutExtra("AirLineModel", JsonConvert.SerializeObject(_airLineModel));
                    intent.SetClass(this, typeof(ActAirlines));
                    loadingMV.SetStop();
                    StartActivityForResult(intent, 0);
                }
                catch (System.Exception)
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                }
            };
            //搜尋按鈕
            btn_find_flight.Click += async (s, e) =>
            {
                loadingMV.SetStart();
                // Cleared before the await; if it is true once the request finishes, the result
                // list is not opened, although the ticket model has already been filled.
                loadingMV.isCancel = false;
                try
                {
                    //先取得機票的查詢結果
                    var _ItemRepo_FlightSearch = new FlightSearchRepository();
                    // Replaces any earlier result model before the new request is made.
                    ThisFlightTicketModel = new FlightTicketModel();
                    string aircode = string.Empty;
                    // With no airline, or one named 不限, an empty string is sent as the airline
                    // code.
                    if (ThisSearchModel.AirLineData != null && ThisSearchModel.AirLineData.name != "不限")
                    {
                        aircode = ThisSearchModel.AirLineData.code;
                    }
                    pages = 1; //預設為第一頁
                    // Only page 1 with pagecap rows is fetched, with the date formatted as
                    // yyyyMMdd; the list activity receives the total count and pagecap through
                    // extras.
                    ThisFlightTicketModel.SegmentList = await _ItemRepo_FlightSearch.FUNGetSegment(ThisSearchModel.ArrCityLine.code,
                        ThisSearchModel.GoCityLine.code, ThisSearchModel.TransAirportType.ToString(),
                        ThisSearchModel.GoDepDate.ToString("yyyyMMdd"), aircode,
                        pages, pagecap, "ZH_TW");
                    loadingMV.SetStop();
                    if (loadingMV.isCancel == false)
                    {
                        // Keeps a second tap from opening another list while the first is still
                        // open; reset when request code 2 returns.
                        if (IsStartActivy == 0)
                        {
                            IsStartActivy++;
                            intent = new Intent();
                            intent.PutExtra("FlightTotleCount", _ItemRepo_FlightSearch.TotleCount);
                            intent.PutExtra("pagecap", pagecap);
                            intent.PutExtra("from_act_name", this.GetType().Name);

                            intent.SetClass(this, typeof(ActFlightList));
                            StartActivityForResult(intent, 2);
                        }
                    }
                }
                catch (System.Exception)
                {
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg(this);
                }
            };
        }
        /// <summary>
        /// Reads nothing from resultCode or data, so a cancelled picker is handled the same way as
        /// a completed one. Code 0 comes from the departure or airline picker, 2 from the result
        /// list, and any other code (the arrival picker's 1) clears the airline choice.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == 0) //搜尋條件確認; 成功
            {
                if (ThisSearchModel.AirLineData != null && !string.IsNullOrWhiteSpace(ThisSearchModel.AirLineData.name))
                {
                    txt_flight_search_airlines.Text = ThisSearchModel.AirLineData.name;
                }
                else
                {
                    txt_flight_search_airlines.Text = "不限";
                }
            }
            else if (requestCode == 2) //返回此頁
            {
                // Lets the next search open the result list again.
                IsStartActivy = 0;
            }
            else
            {
                txt_flight_search_airlines.Text = "不限";

                // Resets the model's airline to the 不限 name with no code, so the next search sends
                // an empty airline code.
                ThisSearchModel.AirLineData.name = "不限";
                ThisSearchModel.AirLineData.eName = null;
                ThisSearchModel.AirLineData.code = null;
                ThisSearchModel.AirLineData.orderBy = 0;
            }
            // Runs for every request code, including the list's return, so both airport buttons
            // mirror the model.
            fromairport.ChangeValue(ThisSearchModel.GoCityLine.code, ThisSearchModel.GoCityLine.name);
            toairport.ChangeValue(ThisSearchModel.ArrCityLine.code, ThisSearchModel.ArrCityLine.name);
        }

        //出發日期
        void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            // The picked date goes into the field and into the search model, and both date labels
            // are rebuilt in the same formats used in OnCreate.
            this.date = e.Date;
            this.txt_flight_search_date_1.Text = this.date.ToString("MM月dd日");
            this.txt_flight_search_date_2.Text = this.date.Year + "/" + this.date.ToString("ddd").Replace("週", "周");
            ThisSearchModel.GoDepDate = this.date;
        }

        protected override void OnDestroy()
        {
            // Dismissing the loading dialog before base.OnDestroy keeps its window from outliving
            // the activity.
            if (loadingMV != null)
            {
                loadingMV.DismissDialog();
            }
            base.OnDestroy();
        }

        //注意!!!!因所有頁面處理繼承自BaseActivity、BaseActivity繼承自Activity所以要注意this用法要Activity或要BaseActivity 如Activity.this或ActBaseActivity.this
        protected override Dialog OnCreateDialog(int id)
        {
            switch (id)
            {
                case DATE_DIALOG_ID:
                    // DatePickerDialog months are zero-based, hence Month - 1; e.g. March (3) is
                    // passed as 2.
                    return new DatePickerDialog(this, AlertDialog.ThemeHoloLight, OnDateSet, this.date.Year, this.date.Month - 1, this.date.Day);
            }
            // Any other id returns null, so no dialog is shown.
            return null;
        }
    }
}
