/*
 * An activity, not the launcher, that loads band_calendar. On creation it sets up a member email
 * text box and a navigation bar, then shows two alerts. OnActivityResult copies the search model's
 * departure date and departure city into layCalendar1 and AirBtn. FunCheckInDate opens ActCalendar
 * for a result, and FunAirportClick opens ActAirlines.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using BelneTec.Components.DroidUtil;
using BelneTec.Components.MonoDroid.WheelControllers;
using BelneTec.Components.MonoDroid.CalendarControllers;

namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity(MainLauncher = false)]
	public class Test : BaseActivity
	{
		private Calendar_Btn layCalendar1;
		private Airport_Btn AirBtn;


		protected override async void OnCreate (Bundle bundle)
		{
            base.OnCreate(bundle);

			SetContentView (Resource.Layout.band_calendar);

			TextBoxMonthView v_txt_memberEmail = FindViewById<TextBoxMonthView>(Resource.Id.txt_memberEmail);
			// The activity, title and hint are assigned before SetTextBoxCellTypeEmail is called
			// on the box.
			v_txt_memberEmail._activity = this;
			v_txt_memberEmail._lbl_title_text = Resources.GetString (Resource.String.styletext_MemberEmailTitle);
			v_txt_memberEmail._txt_data_hint = Resources.GetString (Resource.String.styletext_MemberEmailHint);
			v_txt_memberEmail.SetTextBoxCellTypeEmail ();

			NavigationView NavView = FindViewById<NavigationView> (Resource.Id.navView);
			NavView._activity = this;
			NavView._lbl_title_text = "111";
			NavView._btn_right_text = "222";
			// SetNavData is called only after the activity and both texts are set.
			NavView.SetNavData ();

			// The right navigation button starts a phone call through
			// FlightTicketFun.CallBrinonexPhone.
			NavView.SetBtnRightCustomClick(new EventHandler(delegate(object sender, EventArgs e) {
				FlightTicketFun.CallBrinonexPhone(this);
			}));


			AlertEmploy mylert1 = new AlertEmploy (this);
			// Builds an alert with three texts and an empty fourth argument, then attaches an
			// empty handler to its left button.
			mylert1.AlertMegEven ("aa", "bb", "cc", "");
			mylert1.SetAlerBtnLeftCustomClick (delegate (object sender, Android.Content.DialogClickEventArgs e) {
				
			});



			// A second alert shown through the static helper.
			AlertEmploy.AlertMeg	(this,
				"11", "22", "33");

		}



		protected override void OnActivityResult (int requestCode, Result resultCode, Android.Content.Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);

			DateTime testA = ThisSearchModel.GoDepDate;
			// The departure label is refreshed from ThisSearchModel as a short date string.
			layCalendar1.ChangeValue ("出發日", ThisSearchModel.GoDepDate.ToShortDateString ());

			// The airport button is updated only when a departure city line exists. Blank code or
			// name values are then ignored inside ChangeValue.
			if (ThisSearchModel.GoCityLine != null) {
				AirBtn.ChangeValue (ThisSearchModel.GoCityLine.code, ThisSearchModel.GoCityLine.name);
			}
		}


		private void FunCheckInDate(object sender, EventArgs e)
		{
			Intent _Intent = new Intent();
			_Intent.SetClass(this, typeof(ActCalendar));

			// Tells ActCalendar that the check-in button was used, with today's short date string
			// as the start date.
			_Intent.PutExtra("clickbut", "checkin");
			_Intent.PutExtra("DateTimeStart", DateTime.Now.ToShortDateString());

			// Request code 0. OnActivityResult checks neither the request code nor the result
			// code.
			StartActivityForResult(_Intent, 0);

		}

		private void FunAirportClick(object sender, EventArgs e)
		{
			// Started without a request code, so this activity sends no result back to
			// OnActivityResult.
			this.StartActivity(typeof(ActAirlines));

		}




	}
}
