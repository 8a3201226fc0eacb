/*
 * A LinearLayout that holds a male/female radio pair inflated from PopRadioSex. Callers set
 * _activity, and optionally an initial value through the GetValue setter, before calling
 * SetTextBoxData, which builds the buttons and adds them. Reading GetValue afterwards reports the
 * live button state as "M" or "F".
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.PM;
using Android.Util;
using Android.Graphics;

namespace Com.BrinoNex.FlightTicket.Droid
{
	class RadioSexView : LinearLayout
	{
		public Android.App.Activity _activity;

		public string _mValue;

		public RadioSexView(Context context, IAttributeSet attr) : base(context) {
		}

		/// <summary>
		/// The getter ignores _mValue and returns "F" whenever the male button is not checked; the
		/// setter only stores the starting choice that SetTextBoxData reads.
		/// </summary>
		public string GetValue {
			get{
				RadioButton rb_m = FindViewById<RadioButton> (Resource.Id.radio_m);
				RadioButton rb_f = FindViewById<RadioButton> (Resource.Id.radio_f);
				if (rb_m.Checked)
					return "M";
				else
					return "F";
			} 
			set {_mValue = value; }
		}

		public void SetTextBoxData() {
			View rootview = _activity.LayoutInflater.Inflate (Resource.Layout.PopRadioSex, null);
			rootview.LayoutParameters = new LayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent);

			RadioButton radio_m = rootview.FindViewById<RadioButton> (Resource.Id.radio_m);
			RadioButton radio_f = rootview.FindViewById<RadioButton> (Resource.Id.radio_f);
			// Each click handler sets both buttons, so exactly one stays checked.
			radio_m.Click += delegate {
				radio_m.Checked = true;
				radio_f.Checked = false;
			};
			radio_f.Click += delegate {
				radio_m.Checked = false;
				radio_f.Checked = true;
			};

			// With no stored value, both buttons keep their states from the layout. Any value
			// other than "M" selects female.
			if (_mValue != null) {
				if (_mValue == "M") {
					radio_m.Checked = true;
					radio_f.Checked = false;
				} else {
					radio_m.Checked = false;
					radio_f.Checked = true;
				}
			}

			AddView (rootview);
			ClearFocus ();
		}
	}
}
