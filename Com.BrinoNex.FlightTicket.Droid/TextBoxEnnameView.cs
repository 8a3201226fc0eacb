/*
 * A LinearLayout with a title label and two text fields, inflated from TextBoxEname. Callers fill
 * the public fields and set _activity, then call SetTextBoxData once, which copies the settings
 * onto the inflated views and adds them. GetValue1 and GetValue2 then read and write the live
 * fields. Before that call, FindViewById finds no EditText and those properties fail.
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
using Android.Graphics.Drawables;

namespace Com.BrinoNex.FlightTicket.Droid
{
	class TextBoxEnnameView : LinearLayout
	{
		public Android.App.Activity _activity;

		public string _lbl_title_text;
		/// <summary>
		/// A value of -1, or any value of zero or less, leaves the layout's width as it is; only
		/// positive values are applied.
		/// </summary>
		public int _lbl_title_width = -1;
		public int _lbl_title_minwidth = -1;
		public Drawable _lbl_title_bgdrawable;

		public string _txt_data1_hint;
		public string _txt_data1_text;
		/// <summary>
		/// Both fields default to this input type unless the caller replaces it before
		/// SetTextBoxData.
		/// </summary>
		public Android.Text.InputTypes _txt_data1_inputtype = Android.Text.InputTypes.TextVariationWebEditText;
		/// <summary>
		/// A positive limit installs a single length filter, which replaces any filters defined in
		/// the layout.
		/// </summary>
		public int _txt_data1_Maxlength = -1;

		public string _txt_data2_hint;
		public string _txt_data2_text;
		public Android.Text.InputTypes _txt_data2_inputtype = Android.Text.InputTypes.TextVariationWebEditText;
		public int _txt_data2_Maxlength = -1;

		public TextBoxEnnameView(Context context, IAttributeSet attr) : base(context) {

		}

		/// <summary>
		/// These properties act on the inflated EditText, not on _txt_data1_text, which is only
		/// copied in once by SetTextBoxData.
		/// </summary>
		public string GetValue1 {
			get {
				EditText etname = FindViewById<EditText> (Resource.Id.txt_data1);
				return(etname.Text);		
			} set {
				EditText etname = FindViewById<EditText> (Resource.Id.txt_data1);
				etname.Text = value; 
			}
		}

		public string GetValue2 {
			get {
				EditText etname = FindViewById<EditText> (Resource.Id.txt_data2);
				return(etname.Text);		
			} set {
				EditText etname = FindViewById<EditText> (Resource.Id.txt_data2);
				etname.Text = value; 
			}
		}

		public void SetTextBoxData() {
			View rootView = _activity.LayoutInflater.Inflate (Resource.Layout.TextBoxEname, null);
			rootView.LayoutParameters = new LayoutParams (LayoutParams.MatchParent, LayoutParams.MatchParent);

			TextView lbl_title = rootView.FindViewById<TextView> (Resource.Id.lbl_title);
			lbl_title.Text = _lbl_title_text;
			if (_lbl_title_width > 0)
				lbl_title.SetWidth (_lbl_title_width);
			if (_lbl_title_minwidth > 0)
				lbl_title.SetMinWidth (_lbl_title_minwidth);
			if (_lbl_title_bgdrawable != null)
				lbl_title.SetBackgroundDrawable (_lbl_title_bgdrawable);

			EditText et_data1 = rootView.FindViewById<EditText> (Resource.Id.txt_data1);
			et_data1.Hint = _txt_data1_hint;
			et_data1.Text = _txt_data1_text;
			et_data1.InputType = _txt_data1_inputtype;
			if (_txt_data1_Maxlength > 0)
				et_data1.SetFilters (new Android.Text.IInputFilter[]{ new Android.Text.InputFilterLengthFilter (_txt_data1_Maxlength)});

			EditText et_data2 = rootView.FindViewById<EditText> (Resource.Id.txt_data2);
			et_data2.Hint = _txt_data2_hint;
			et_data2.Text = _txt_data2_text;
			et_data2.InputType = _txt_data2_inputtype;
			if (_txt_data2_Maxlength > 0)
				et_data2.SetFilters (new Android.Text.IInputFilter[]{ new Android.Text.InputFilterLengthFilter (_txt_data2_Maxlength)});
			// The second field and the whole view give up focus after being built, so neither
			// starts out focused.
			et_data2.ClearFocus ();

			AddView (rootView);
			ClearFocus ();
		}
	}
}
