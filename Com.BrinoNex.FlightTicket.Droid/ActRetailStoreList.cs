/*
 * Lists retail stores either for a named area or for the device's position, from a JSON
 * RetailModel in "ListArea". The optional "lat"/"lon" extras mark a nearby search. The header
 * shows the area label and store count. Tapping a row fetches that store's details and opens the
 * detail screen with the serialized model and a mode string. The list view's height is set to the
 * total of its measured rows, so every row is laid out at once.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using System.Linq;
using Newtonsoft.Json;
using Android.Content.PM;
using Com.BrinoNex.FlightTicket.Droid;

namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity (Label = "@string/app_name",ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ActRetailStoreList : BaseActivity
	{
		Intent intent;
		RetailModel RMdata;

		string getArea;
		string lat;
		string lon;
		LoadingMonthView loadingMV;

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.lay_retail_store_list);

			var v_Nav = FindViewById<NavigationView> (Resource.Id.View_Nav);

			v_Nav._activity 		= this;
			v_Nav._lbl_title_text 	= this.Resources.GetString (Resource.String.FlightTicket_Retail);
			v_Nav._btn_left_text 	= this.Resources.GetString (Resource.String.FlightTicket_B_Back);

			v_Nav.SetNavData ();

			v_Nav.SetBtnLeftCustomClick (delegate 
				{
					Back();
				});

			var tv_areaText = FindViewById<TextView> (Resource.Id.tv_areaText);
			var tv_totalCountText = FindViewById<TextView> (Resource.Id.tv_countText);
			var lv_listview = FindViewById<ListView>(Resource.Id.lv_listview);


			intent = Intent;
			getArea = intent.GetStringExtra ("ListArea");
			lat = intent.GetStringExtra ("lat");
			lon = intent.GetStringExtra ("lon");

			RMdata = JsonConvert.DeserializeObject<RetailModel>(getArea);
			var Type = intent.GetStringExtra ("type");

			string Name;
			string total;
			// "area" takes the label and total passed in; any other type is a nearby search,
			// labelled as the current location and counted from the list itself.
			if (Type == "area") {
				Name = intent.GetStringExtra ("Name");
				total = intent.GetStringExtra ("Total");
			} else {
				Name = "目前位置";
				total = RMdata.RetailList.Count ().ToString ();
			}

			tv_areaText.Text = Name;
			tv_totalCountText.Text = "共有" + total + "間門市";

			lv_listview.Adapter = new RetailStoreListAdaptor (this, RMdata,Type);

			lv_listview.ItemClick += ((object sender, AdapterView.ItemClickEventArgs e) => {
				// The tapped position indexes RetailList directly.
				GoRetailRun(e.Position,EnumRetailType.Retailarea);
			});

			var rowCount = RMdata.RetailList.Count;

			int totalHeight = 0;
			for (var i = 0; i < rowCount; i++) {
				View listItem = lv_listview.Adapter.GetView (i, null, lv_listview);
				listItem.Measure (0, 0);
				totalHeight += listItem.MeasuredHeight;
			}			

			ViewGroup.LayoutParams layoutParameteres = lv_listview.LayoutParameters;
			// Row heights plus one divider between each pair of rows: three rows of 120 px with 2
			// px dividers give 360 + 4 = 364.
			layoutParameteres.Height = totalHeight + (lv_listview.DividerHeight * (rowCount - 1));
			lv_listview.LayoutParameters = (layoutParameteres);

		}

		async void GoRetailRun(int Position,EnumRetailType type) 
		{
			loadingMV = new LoadingMonthView (BaseContext);
			loadingMV._activity = this;

			loadingMV.SetLoading ();
			loadingMV.SetStart ();


			LionRetailRepository manager = new LionRetailRepository ();
			intent = new Intent ();
			try {
				string RetailNo = RMdata.RetailList [Position].RetailNo;

				// With coordinates, the fetched record includes a distance and the mode is
				// "Nearby". Without them, empty coordinates are sent and "Area" makes the detail
				// screen fetch the distance itself.
				if (lat != null && lon != null) 
				{
					this.RMdata.RetailData = await manager.GetRetailinfo (RetailNo, lat, lon);
					intent.PutExtra ("AreaOrNearby", "Nearby");
				} else {
					this.RMdata.RetailData = await manager.GetRetailinfo (RetailNo,"","");

					intent.PutExtra ("AreaOrNearby", "Area");
				}

				// The whole model, list included, is serialized; the detail screen reads only
				// RetailData from it.
				intent.PutExtra ("StoreData", JsonConvert.SerializeObject (this.RMdata));

				intent.SetClass (this, typeof (ActRetailStoreDtail));
				loadingMV.SetStop();
				this.StartActivity (intent);

			} catch (Exception) {
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg (this);
			}
		}
		protected override void OnDestroy() 
		{
			// loadingMV exists only after a row has been tapped.
			if (loadingMV != null) {
				loadingMV.DismissDialog ();
			}
			base.OnDestroy();
		}
	}
}
