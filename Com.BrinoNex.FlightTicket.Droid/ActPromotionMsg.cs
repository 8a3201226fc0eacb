/*
 * Shows a titled HTML page for the caller: the "title" extra becomes the navigation bar title, the
 * "detail" extra is rendered in a WebView, and the left nav button calls Back().
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity(Label = "ActPromotionMsg", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class ActPromotionMsg : BaseActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.PromotionMsg);

			Intent intent = this.Intent;
			string title = intent.GetStringExtra("title");
			string detail = intent.GetStringExtra("detail");

			var _Nav = FindViewById<NavigationView>(Resource.Id.main_nav_lay);
			_Nav._activity = this;
			_Nav._lbl_title_text = title;  //抬頭
			_Nav._btn_left_text = this.Resources.GetString(Resource.String.lbl_back); //左鍵

			_Nav.SetNavData();
			_Nav.SetBtnLeftCustomClick(delegate { 
				Back();
			});

			var htmlview = FindViewById<WebView>(Resource.Id.htmlview);
			// Detail is rendered as markup, not loaded as a URL; ActPromotion passes the
			// promotion's important notes or prize list here.
			htmlview.LoadDataWithBaseURL("", detail, "text/html", "utf-8", "");

		}
	}
}
