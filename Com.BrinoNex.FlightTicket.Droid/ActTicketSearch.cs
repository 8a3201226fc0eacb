/*
 * Flight search form: it builds or restores ThisSearchModel, shows its route, dates, passenger
 * counts, transfer choice and airline filter, and lets the user edit each one. Airport, airline,
 * calendar and result screens are opened with StartActivityForResult. Airports use request code 1,
 * airline and calendar use 0, and the ticket list uses 2. OnActivityResult ignores the returned
 * Intent and redraws the fields from ThisSearchModel. Network lookups show loadingMV first and
 * stop it on both success and failure, so the loading view is not left open when navigation or the
 * error message follows.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.MonoDroid.WheelControllers;
using Android.Util;
using Android.Graphics;
using Android.Text;
using Com.Nostra13.Universalimageloader.Core;

using Android.Content.PM;
using System.Threading;




namespace Com.BrinoNex.FlightTicket.Droid
{
	/// <summary>
	/// Locked to portrait. It implements OnWheelChangedListener so that onChanged can rebuild the
	/// child wheel whenever the adult wheel moves.
	/// </summary>
	[Activity (Label = "@string/app_name", ScreenOrientation=ScreenOrientation.Portrait)]			
	public class ActTicketSearch : BaseActivity,OnWheelChangedListener
	{
		/// <summary>
		/// Reused for every navigation; each handler replaces it with a fresh Intent before
		/// starting the next screen.
		/// </summary>
		private Intent intent;
		private TextView search_airlines;
		private Airport_Btn fromairport;
		private Airport_Btn toairport;
		private LoadingMonthView loadingMV;
		private Calendar_Btn search_calendar1;
		private Calendar_Btn search_calendar2;
		private Calendar_Btn search_calendar3;
		private WheelView count_left;
		private WheelView count_right;
		private string strPlacement;
		/// <summary>
		/// Day offsets from today for the default outbound and return dates; they are only filled
		/// when a fresh model is created.
		/// </summary>
		private int DefaultGoData;
		private int DefaultReturnData;
		private int IsStartactivy;
		private CancellationTokenSource cancelsource;

		/// <summary>
		/// Wires the whole form. ThisSearchModel must be set up before any view is filled, because
		/// every SetContent and label below reads from it.
		/// </summary>
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.ActTicketSearch);
			NavigationView nav = FindViewById<NavigationView>(Resource.Id.nav);
			nav._activity = this;
			nav._btn_left_text = this.Resources.GetString(Resource.String.Btn_Back);
			nav._lbl_title_text = this.Resources.GetString(Resource.String.lbl_flightSerch);
			nav._btn_mid_bgdrawable = this.Resources.GetDrawable(Resource.Drawable.NavDialBtn);
			nav._btn_right_bgdrawable = this.Resources.GetDrawable(Resource.Drawable.NavHomeBtn);
			nav.SetNavData();
			// Back clears the airline filter to the "不限" placeholder with no code, so a later
			// search starts with no airline restriction.
			nav.SetBtnLeftCustomClick(delegate {
				ThisSearchModel.AirLineData.name="不限";
				ThisSearchModel.AirLineData.eName=null;
				ThisSearchModel.AirLineData.code=null;
				ThisSearchModel.AirLineData.orderBy=0;
				Back();
			});
			// ClearTop returns to an ActHome already in the back stack instead of stacking a new
			// one on top of this screen.
			nav.SetBtnRightCustomClick(delegate {
				intent = new Intent(this, typeof(ActHome));
				intent.AddFlags(ActivityFlags.ClearTop);
				this.StartActivity(intent);
			});
			nav.SetBtnMidCustomClick(delegate {
				FlightTicketFun.CallBrinonexPhone(this);
			});

			LinearLayout count = FindViewById<LinearLayout> (Resource.Id.search_count);
			LinearLayout search_date = FindViewById<LinearLayout> (Resource.Id.search_date);
			Button turn_left = FindViewById<Button> (Resource.Id.turn_left);
			Button turn_right = FindViewById<Button> (Resource.Id.turn_right);
			Button tickets_type_left = FindViewById<Button> (Resource.Id.tickets_type_left);
			Button tickets_type_right = FindViewById<Button> (Resource.Id.tickets_type_right);
			LinearLayout search_airline = FindViewById<LinearLayout> (Resource.Id.search_airline);
			LinearLayout search_date2 = FindViewById<LinearLayout> (Resource.Id.search_date2);
			search_calendar1=FindViewById<Calendar_Btn> (Resource.Id.search_calendar1);
			search_calendar2 = FindViewById<Calendar_Btn> (Resource.Id.search_calendar2);
			search_calendar3 = FindViewById<Calendar_Btn> (Resource.Id.search_calendar3);
			View line = FindViewById<View> (Resource.Id.line);
			Button search = FindViewById<Button> (Resource.Id.search);
			TextView tickets_adult = FindViewById<TextView> (Resource.Id.tickets_adult);
			TextView tickets_child = FindViewById<TextView> (Resource.Id.tickets_child);

			// The date row for the other trip type starts hidden and becomes visible only when
			// FlightType is "0".
			search_date.Visibility = ViewStates.Gone;
			line.Visibility = ViewStates.Gone;

			fromairport = FindViewById<Airport_Btn> (Resource.Id.from);
			toairport = FindViewById<Airport_Btn> (Resource.Id.to);
			search_airlines=FindViewById<TextView> (Resource.Id.search_airlines);

			// SetLoading followed right away by SetStop prepares the loading view without showing
			// it; handlers call SetStart when a request begins.
			loadingMV = new LoadingMonthView (this.BaseContext);
			loadingMV._activity = this;
			loadingMV.SetLoading ();
			loadingMV.SetStop ();

			// Two optional extras choose the setup. With neither extra, a new default model is
			// built. "FlightSearch" forces a round trip. "Placement" keeps the model as it is and
			// restores the toggle visuals from it.
			intent=this.Intent;
			strPlacement=intent.GetStringExtra("Placement");
			string strFlightSearch=intent.GetStringExtra ("FlightSearch");
				
			if(strFlightSearch==null && strPlacement==null)
			{
				
				// Defaults are a round trip with FlightType "1" and TransAirportType "0", a fixed
				// origin and destination, and dates offset from now by the CalendarDefaultDate day
				// counts.
				ThisSearchModel = new SearchModel ();
				ThisSearchModel.FlightType="1";
				ThisSearchModel.TransAirportType = "0";
				ThisSearchModel.GoCityLine.code="TPE";
				ThisSearchModel.GoCityLine.name="桃園機場";
				ThisSearchModel.ArrCityLine.country="CN";
				ThisSearchModel.ArrCityLine.code ="HKG";
				ThisSearchModel.ArrCityLine.name = "赤臘角機場";
				DefaultGoData=CalendarDefaultDate.DefaultGoDate();
				DefaultReturnData=CalendarDefaultDate.DefaultReturnDate ();
				ThisSearchModel.GoDepDate = DateTime.Now.AddDays(DefaultGoData);
				ThisSearchModel.ReturnDepDate = DateTime.Now.AddDays(DefaultReturnData);
			}

			// A model that arrives with no adults gets one, because the adult wheel maps index 0
			// to one adult and cannot show zero.
			if(ThisSearchModel.SheetsAdult==0)
			{
				ThisSearchModel.SheetsAdult = 1;
			}

			if(strFlightSearch!=null)
			{
				ThisSearchModel.FlightType="1";
				ThisSearchModel.TransAirportType = "0";
				// The return date is reset to two days after departure. For example, a departure
				// on the 10th gives a return on the 12th.
				ThisSearchModel.ReturnDepDate=ThisSearchModel.GoDepDate.AddDays(2);
			}

			//出發by轉機
			if (strPlacement != null) {
				// The toggle state is drawn from the model: the "on" side gets the On drawable and
				// white text, and the other side gets Off and gray.
				if (ThisSearchModel.TransAirportType == "1") {
					turn_left.SetBackgroundResource (Resource.Drawable.FontLeftOn);
					turn_right.SetBackgroundResource (Resource.Drawable.FontRightOff);
					turn_left.SetTextColor (Android.Graphics.Color.ParseColor ("#ffffff"));
					turn_right.SetTextColor (Android.Graphics.Color.ParseColor ("#999999"));				
				}else{
					turn_left.SetBackgroundResource (Resource.Drawable.FontLeftOff);
					turn_right.SetBackgroundResource (Resource.Drawable.FontRightOn);
					turn_left.SetTextColor (Android.Graphics.Color.ParseColor ("#999999"));
					turn_right.SetTextColor (Android.Graphics.Color.ParseColor ("#ffffff"));				
				}

				if (ThisSearchModel.FlightType == "0") {
					search_date.Visibility=ViewStates.Visible;
					search_date2.Visibility = ViewStates.Gone;
					tickets_type_left.SetBackgroundResource (Resource.Drawable.FontLeftOn);
					tickets_type_right.SetBackgroundResource (Resource.Drawable.FontRightOff);
					tickets_type_left.SetTextColor (Android.Graphics.Color.ParseColor ("#ffffff"));
					tickets_type_right.SetTextColor (Android.Graphics.Color.ParseColor ("#999999"));				
				}else{
					search_date.Visibility=ViewStates.Gone;
					search_date2.Visibility = ViewStates.Visible;
					tickets_type_left.SetBackgroundResource (Resource.Drawable.FontLeftOff);
					tickets_type_right.SetBackgroundResource (Resource.Drawable.FontRightOn);
					tickets_type_left.SetTextColor (Android.Graphics.Color.ParseColor ("#999999"));
					tickets_type_right.SetTextColor (Android.Graphics.Color.ParseColor ("#ffffff"));	
				}
			}

			tickets_adult.Text = "成人" + ThisSearchModel.SheetsAdult + "位";
			tickets_child.Text = "小孩" + ThisSearchModel.SheetsChild + "位";
			// The child label is shown only when at least one child is booked.
			if (ThisSearchModel.SheetsChild != 0) {
				tickets_child.Visibility = ViewStates.Visible;
			} else {
				tickets_child.Visibility = ViewStates.Gone;
			}

			fromairport.SetContent (this, ThisSearchModel.GoCityLine.code, ThisSearchModel.GoCityLine.name,"1");
			toairport.SetContent (this, ThisSearchModel.ArrCityLine.code, ThisSearchModel.ArrCityLine.name,"2");

			// A null or blank airline name shows as "不限". The name is also written back to the
			// model so the search handler sees the placeholder and sends no airline code.
			if(ThisSearchModel.AirLineData!=null && !String.IsNullOrWhiteSpace(ThisSearchModel.AirLineData.name))
			{
				search_airlines.Text=ThisSearchModel.AirLineData.name;
			}else
			{
				search_airlines.Text=("不限");
				ThisSearchModel.AirLineData.name="不限";
			}

			fromairport.SetClick (FunGoAirportClick);

			toairport.SetClick (FunArrAirportClick);

			search_calendar1.SetContent (this,"出發日",ThisSearchModel.GoDepDate.ToShortDateString(),EnumCalendarType.ToAndFro);
			search_calendar1.SetClick(FunCheckInDate);
			search_calendar2.SetContent (this,"回程日",ThisSearchModel.ReturnDepDate.ToShortDateString(),EnumCalendarType.ToAndFro);
			search_calendar2.SetClick (FunComeBackDate);
			search_calendar3.SetContent (this,"出發日",ThisSearchModel.GoDepDate.ToShortDateString(),EnumCalendarType.OneWay);
			search_calendar3.SetClick (FunCheckInDate);

			// The airline list depends on the chosen trip type and on the origin and destination
			// codes. It is fetched first and passed to ActAirlines as JSON under "AirLineModel"
			// with request code 0.
			search_airline.Click += async delegate {

				// 載入框秀出
				loadingMV.SetStart();

				try
				{
					intent = new Intent();
					var repository=new FlightAirLineRepository();
					var FlightAirLinemodel=new AirLineModel();

					FlightAirLinemodel.data=await repository.FUNGetSECarrToApp ("NTD",ThisSearchModel.FlightType,"TW",ThisSearchModel.GoCityLine.code,"",ThisSearchModel.ArrCityLine.country,
						ThisSearchModel.ArrCityLine.code,"","","","1","1000");

					intent.PutExtra ("AirLineModel", Newtonsoft.Json.JsonConvert.SerializeObject (FlightAirLinemodel));
					intent.SetClass (this, typeof(ActAirlines));

					// The loading view is stopped before the next screen starts. The catch block
					// stops it too, then shows the shared error message.
					loadingMV.SetStop();
					this.StartActivityForResult (intent,0);

				}catch(Exception ex)
				{
					loadingMV.SetStop();
					FlightTicketFun.ErrorMsg(this);
				}

			};

			// Opens a dialog with two wheels. The left wheel picks adults from 1 to 7, and the
			// right wheel picks children from 0 up to 7 minus the number of adults.
			count.Click += delegate {
				LayoutInflater layoutInflater=(LayoutInflater)GetSystemService(Context.LayoutInflaterService);
				View  v = layoutInflater.Inflate (Resource.Layout.PopSelectedNumber, null);
				Button cancel=v.FindViewById<Button>(Resource.Id.cancel);
				Button sure=v.FindViewById<Button>(Resource.Id.sure);	
				count_left=v.FindViewById<WheelView>(Resource.Id.count_left);
				count_right=v.FindViewById<WheelView>(Resource.Id.count_right);

				var metrics = new DisplayMetrics ();
				WindowManager.DefaultDisplay.GetMetrics(metrics);

				// _intS is set to 15 on screens whose density is above 2, and to 0 otherwise.
				this.count_left._intS =0;
				this.count_right._intS =0;
				if(metrics.Density>2){
					this.count_left._intS =15;
					this.count_right._intS =15;
				}

				count_left._CenterDrawable=Resource.Drawable.HlayerNor;
				count_left.SetTopDraw(Resource.Drawable.Up);
				count_left.SetDownDrawable(Resource.Drawable.Down);

				count_right.SetTopDraw(Resource.Drawable.Up);
				count_right.SetDownDrawable(Resource.Drawable.Down);
				count_right._CenterDrawable=Resource.Drawable.HlayerNor;

				count_left.SetCyclic(false);
				count_right.SetCyclic(false);

				// Only the left wheel reports changes, so onChanged always reacts to the adult
				// count.
				count_left.AddChangingListener(this);

				NumberWheelAdapter adapter=new NumberWheelAdapter();

				// The left wheel index is the number of adults minus one. For example, SheetsAdult
				// 3 selects index 2.
				count_left.SetAdapter(new NumberWheelAdapter(1,7));	
				count_left.SetCurrentItem(ThisSearchModel.SheetsAdult-1);
				// The child range is capped so the total stays at 7. For example, 3 adults gives
				// NumberWheelAdapter(0,4), which allows 0 to 4 children.
				switch(ThisSearchModel.SheetsAdult)
				{
					case 1:adapter=new NumberWheelAdapter(0,6);
						break;
					case 2:adapter=new NumberWheelAdapter(0,5);
						break;
					case 3:adapter=new NumberWheelAdapter(0,4);
						break;
					case 4:adapter=new NumberWheelAdapter(0,3);
						break;
					case 5:adapter=new NumberWheelAdapter(0,2);
						break;
					case 6:adapter=new NumberWheelAdapter(0,1);
						break;
					case 7:adapter=new NumberWheelAdapter(0,0);
						break;
				}
				count_right.SetAdapter(adapter);
				count_right.SetCurrentItem(ThisSearchModel.SheetsChild);

				Dialog dialog = new Dialog (this);
				dialog.Window.RequestFeature (WindowFeatures.NoTitle);
				dialog.SetContentView (v);
				dialog.Show ();

				cancel.Click+= delegate(object s, EventArgs arge) {
					dialog.Dismiss();	
				};

				// Confirming reads both wheels back: adults are the left index plus one, and
				// children are the right index. It then refreshes the labels the same way OnCreate
				// does.
				sure.Click+= delegate(object s, EventArgs arge) {
					ThisSearchModel.SheetsAdult=count_left.GetCurrentItem()+1;
					ThisSearchModel.SheetsChild=count_right.GetCurrentItem();
					tickets_adult.Text="成人" + ThisSearchModel.SheetsAdult + "位";
					tickets_child.Text = "小孩" + ThisSearchModel.SheetsChild + "位";
					if (ThisSearchModel.SheetsChild != 0) {
						tickets_child.Visibility = ViewStates.Visible;
					} else {
						tickets_child.Visibility = ViewStates.Gone;
					}
					dialog.Dismiss();	
				};

			};
		
			// The left transfer button stores "1" and the right one stores "0"; each press also
			// swaps the drawables and text colors of both buttons.
			turn_left.Click += delegate {
				ThisSearchModel.TransAirportType="1";
				turn_left.SetBackgroundResource(Resource.Drawable.FontLeftOn);
				turn_right.SetBackgroundResource(Resource.Drawable.FontRightOff);
				turn_left.SetTextColor(Android.Graphics.Color.ParseColor("#ffffff"));
				turn_right.SetTextColor(Android.Graphics.Color.ParseColor("#999999"));
			};

			turn_right.Click += delegate {
				ThisSearchModel.TransAirportType="0";
				turn_left.SetBackgroundResource(Resource.Drawable.FontLeftOff);
				turn_right.SetBackgroundResource(Resource.Drawable.FontRightOn);
				turn_left.SetTextColor(Android.Graphics.Color.ParseColor("#999999"));
				turn_right.SetTextColor(Android.Graphics.Color.ParseColor("#ffffff"));
			};

			// FlightType "0" shows search_date and hides search_date2, and "1" does the opposite.
			// Only "1" sends a return date in the search.
			tickets_type_left.Click+= delegate {
				ThisSearchModel.FlightType="0";
				search_date.Visibility=ViewStates.Visible;
				search_date2.Visibility=ViewStates.Gone;
				tickets_type_left.SetBackgroundResource(Resource.Drawable.FontLeftOn);
				tickets_type_right.SetBackgroundResource(Resource.Drawable.FontRightOff);
				tickets_type_left.SetTextColor(Android.Graphics.Color.ParseColor("#ffffff"));
				tickets_type_right.SetTextColor(Android.Graphics.Color.ParseColor("#999999"));
			};

			tickets_type_right.Click+= delegate {
				ThisSearchModel.FlightType="1";
				search_date.Visibility=ViewStates.Gone;
				search_date2.Visibility=ViewStates.Visible;
				tickets_type_left.SetBackgroundResource(Resource.Drawable.FontLeftOff);
				tickets_type_right.SetBackgroundResource(Resource.Drawable.FontRightOn);
				tickets_type_left.SetTextColor(Android.Graphics.Color.ParseColor("#999999"));
				tickets_type_right.SetTextColor(Android.Graphics.Color.ParseColor("#ffffff"));
			};

			search_date.Click+=FunCheckInDate;

			// Runs the fare search, stores the segments in a new ThisFlightTicketModel and opens
			// ActTicketList with request code 2.
			search.Click += async delegate {

				// Each search gets a new cancellation token source, and the loading view's cancel
				// flag is cleared before the request starts.
				loadingMV.canceltoken=new CancellationTokenSource();
				// 載入框秀出
				loadingMV.SetStart();
				loadingMV.isCancel=false;

				// Dates go out as yyyyMMdd. The return date stays an empty string unless
				// FlightType is "1".
				string returndate="";
				if(ThisSearchModel.FlightType=="1"){
					returndate=ThisSearchModel.ReturnDepDate.ToString("yyyyMMdd");
				}

				var search_repository=new FlightSearchRepository();

				try
				{
					ThisFlightTicketModel = new FlightTicketModel ();
					string AirlineCode=string.Empty;

					// An airline code is sent only when a real airline was chosen. With a null
					// AirLineData or the "不限" placeholder, the code is string.Empty.
					if(ThisSearchModel.AirLineData!=null && ThisSearchModel.AirLineData.name!="不限")
					{
						AirlineCode=ThisSearchModel.AirLineData.code;
					}

					ThisFlightTicketModel.FlightSegmentList=await search_repository.FUNGetCalendarDailyQueryForXml(AirlineCode,ThisSearchModel.SheetsAdult.ToString(),
						ThisSearchModel.ArrCityLine.code,ThisSearchModel.SheetsChild.ToString(),ThisSearchModel.GoCityLine.code,ThisSearchModel.TransAirportType,ThisSearchModel.GoDepDate.ToString("yyyyMMdd"),
						returndate,ThisSearchModel.FlightType,"0","1",1,"ZH_TW");

					loadingMV.SetStop();

					intent = new Intent ();
					// The ticket list receives the name of this class so it can tell which screen
					// opened it.
					intent.PutExtra("from_act_name", this.GetType().Name);
					intent.SetClass (this, typeof(ActTicketList));
					this.StartActivityForResult (intent,2);

				}catch(Exception ex)
				{
					loadingMV.SetStop();
					FlightTicketFun.ErrorMsg(this);
				}

			};

		}

		/// <summary>
		/// Loads the departure city list with FUNGetSECity, then opens ActAirports with Type "From"
		/// and the list as JSON, using request code 1.
		/// </summary>
		private async void FunGoAirportClick(object sender, EventArgs e)
		{
			// 載入框秀出
			loadingMV.SetStart();

			try
			{
				var cityline=new AirportModel ();
				var repository=new FlightAirPortRepository();

				cityline.data=await repository.FUNGetSECity ("ZH_TW","TW","1","30");

				intent = new Intent ();
				intent.SetClass (this, typeof(ActAirports));
				intent.PutExtra ("Type","From");
				intent.PutExtra ("CityLine", Newtonsoft.Json.JsonConvert.SerializeObject (cityline));

				loadingMV.SetStop();
				this.StartActivityForResult (intent,1);

			}catch(Exception ex)
			{
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
			}
		}

		/// <summary>
		/// Loads the arrival list with FUNGetTopTcity and opens the same airport screen with Type
		/// "To" and request code 1.
		/// </summary>
		private async void FunArrAirportClick(object sender, EventArgs e)
		{
			// 載入框秀出
			loadingMV.SetStart();

			try
			{
				var repository=new FlightAirPortRepository();
				var cityline=new AirportModel ();

				cityline.data=await repository.FUNGetTopTcity("TPE","50","NTD");

				intent = new Intent ();
				intent.PutExtra ("Type", "To");
				intent.SetClass (this, typeof(ActAirports));
				intent.PutExtra ("CityLine", Newtonsoft.Json.JsonConvert.SerializeObject (cityline));

				loadingMV.SetStop();	
				this.StartActivityForResult (intent,1);

			}catch(Exception ex)
			{
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
			}
		}

		/// <summary>
		/// Opens the calendar for the outbound date and passes the current departure date as its
		/// starting point, using request code 0.
		/// </summary>
		private void FunCheckInDate(object sender, EventArgs e)
		{
			Intent i = new Intent();
			i.SetClass(this, typeof(ActCalendar));
			i.PutExtra("clickbut", "checkin");
			i.PutExtra("DateTimeStart",ThisSearchModel.GoDepDate.ToShortDateString());
			StartActivityForResult(i, 0);			
		}
		
		/// <summary>
		/// Opens the calendar for the return date with "checkout" and no starting date, using
		/// request code 0.
		/// </summary>
		private void FunComeBackDate(object sener, EventArgs e)
		{
			Intent i = new Intent();
			i.SetClass(this, typeof(ActCalendar));
			i.PutExtra("clickbut", "checkout");
			StartActivityForResult(i, 0);
		}

		/// <summary>
		/// Every return redraws the airports and all three date buttons from ThisSearchModel,
		/// whatever the result code. The fields then match any change the other screen made to the
		/// shared model.
		/// </summary>
		protected override void OnActivityResult(int requestCode , Result resultCode , Intent data)
		{
			 base.OnActivityResult(requestCode, resultCode, data);

			fromairport.ChangeValue(ThisSearchModel.GoCityLine.code, ThisSearchModel.GoCityLine.name);
			toairport.ChangeValue(ThisSearchModel.ArrCityLine.code, ThisSearchModel.ArrCityLine.name);	
			search_calendar1.ChangeValue ("出發日",ThisSearchModel.GoDepDate.ToShortDateString());
			search_calendar2.ChangeValue ("回程日",ThisSearchModel.ReturnDepDate.ToShortDateString());
			search_calendar3.ChangeValue ("出發日",ThisSearchModel.GoDepDate.ToShortDateString());

			// Code 0 covers both airline and calendar returns. In either case it only redisplays
			// the airline name, falling back to "不限" when the name is blank.
			if(requestCode==0)
			{
				if(ThisSearchModel.AirLineData!=null && !String.IsNullOrWhiteSpace(ThisSearchModel.AirLineData.name))
				{
					search_airlines.Text=ThisSearchModel.AirLineData.name;
				}else
				{
					search_airlines.Text=("不限");
				}
			}
			else if(requestCode==2)
			{
				IsStartactivy = 0;
			}
			else
			{
				search_airlines.Text=("不限");
				ThisSearchModel.AirLineData.name="不限";
				ThisSearchModel.AirLineData.eName=null;
				ThisSearchModel.AirLineData.code=null;
				ThisSearchModel.AirLineData.orderBy=0;
			}
		}

		/// <summary>
		/// The hardware Back key clears the airline filter the same way the nav back button does,
		/// then still passes the key on to the base class.
		/// </summary>
		public override bool OnKeyDown(Keycode keyCode, KeyEvent e) 
		{
			if(keyCode==Keycode.Back){
				ThisSearchModel.AirLineData.name="不限";
				ThisSearchModel.AirLineData.eName=null;
				ThisSearchModel.AirLineData.code=null;
				ThisSearchModel.AirLineData.orderBy=0;
			}
			return base.OnKeyDown(keyCode, e);
		}

		/// <summary>
		/// newValue is the adult wheel index, so the child cap is 6 minus that index. For example,
		/// index 2 (3 adults) gives 0 to 4 children. The child wheel then resets to 0 so its
		/// selection cannot fall outside the new range.
		/// </summary>
		public void onChanged(WheelView wheel,int oldValue,int newValue)
		{
			NumberWheelAdapter adapter=new NumberWheelAdapter();
			switch(newValue)
			{
				case 0:adapter=new NumberWheelAdapter(0,6);
					break;
				case 1:adapter=new NumberWheelAdapter(0,5);
					break;
				case 2:adapter=new NumberWheelAdapter(0,4);
					break;
				case 3:adapter=new NumberWheelAdapter(0,3);
					break;
				case 4:adapter=new NumberWheelAdapter(0,2);
					break;
				case 5:adapter=new NumberWheelAdapter(0,1);
					break;
				case 6:adapter=new NumberWheelAdapter(0,0);
					break;
			}

			count_right.SetAdapter(adapter);
			count_right.SetCurrentItem(0);
		}

		/// <summary>
		/// The loading dialog is dismissed before the base teardown, so it does not outlive the
		/// activity.
		/// </summary>
		protected override void OnDestroy()
		{
			if(loadingMV!=null)
			{
				loadingMV.DismissDialog();
			}

			base.OnDestroy();
		}
		}
}
