/*
 * Builds a labelled text field by inflating one of seven layout variants into this LinearLayout,
 * using the public fields as settings. Each Set... method inflates its layout and copies the title
 * text, optional width, minimum width and background onto lbl_Title. It then fills the EditText's
 * hint and text, optionally limits the length, appends the inflated view and clears focus. The
 * fields are read only while a Set... method runs, so changing them afterwards does not touch the
 * shown views. After that, GetValue reads or writes the EditText found by id in the added layout.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Com.BrinoNex.FlightTicket.Droid
{
    /// <summary>
    /// Labelled text box; set the public fields, then call exactly one Set... method to inflate a
    /// layout variant.
    /// </summary>
    class TextBoxMonthView : LinearLayout
    {
        /// <summary>
        /// 顯示UI 可用參數
        /// </summary>
        public  Activity _activity;
        /// <summary>
        /// Title text that every Set... method copies into lbl_Title.
        /// </summary>
        public string _lbl_title_text;
        /// <summary>
        /// Passed to TextView.SetWidth, which takes pixels, only when above zero; the constructor's
        /// -1 keeps the width from the layout.
        /// </summary>
        public int _lbl_title_width;
        /// <summary>
        /// Applied through SetMinWidth only when above zero, so the title can still grow past it
        /// but not shrink below it.
        /// </summary>
        public int _lbl_title_minwidth;
        /// <summary>
        /// A null value leaves the background the layout file gives the title.
        /// </summary>
        public Drawable _lbl_title_bgdrawable;
        /// <summary>
        /// 輸入UI 可用參數
        /// </summary>
        public string _txt_data_hint;
        /// <summary>
        /// Initial text, read once by the Set... method; later changes must go through GetValue.
        /// </summary>
        public string _txt_data_text;
        /// <summary>
        /// Read only by SetTextBoxData; the constructor gives it a default if the caller never
        /// assigns one.
        /// </summary>
        public InputTypes _txt_data_inputtype;
        /// <summary>
        /// Zero or a negative value adds no length filter.
        /// </summary>
        public int _txt_data_Maxlength;
        /// <summary>
        /// lebel 提示文字
        /// </summary>
        public string _lbl_title_textnotes;

        /// <summary>
        /// -1 means "not set" for the width, minimum width and maximum length; only values above
        /// zero are applied.
        /// </summary>
        public TextBoxMonthView(Context context, IAttributeSet attr) : base(context) {
            // Only the context is passed to the base, so attributes from XML are not applied to
            // this view.
            _txt_data_inputtype = InputTypes.TextVariationWebEditText;
            // With -1 no length filter is added, so any filters declared in the layout stay in
            // force.
            _txt_data_Maxlength = -1;
            _lbl_title_width = -1;
            _lbl_title_minwidth = -1;
        }

        /// <summary>
        /// Looks up the EditText each time, so it only works after one of the Set... methods has
        /// added a layout.
        /// </summary>
        public string GetValue
        {
            get
            {
                // FindViewById searches this view's children, so it reaches the txt_View inside
                // the appended layout; if several layouts were added, the first match is returned.
                EditText txt_View = base.FindViewById<EditText>(Resource.Id.txt_View);
                return txt_View.Text;

            }
            set
            {
                // Writing goes to the same EditText that reading uses.
                EditText txt_View = base.FindViewById<EditText>(Resource.Id.txt_View);
                txt_View.Text = value;
            }
        }

        /// <summary>
        /// 開始設定
        /// </summary>
        public void SetTextBoxData()
        {
            // Inflating with a null parent drops the root's layout params from XML, which is why
            // the next line supplies match-parent params.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // Only this variant looks up lbl_notes; in the other variants _lbl_title_textnotes has
            // no effect.
            TextView lbl_notes = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_notes);
            // The note text is set first so that the emptiness test below can read it back from
            // the label.
            lbl_notes.Text = _lbl_title_textnotes;

            lbl_Title.Text = _lbl_title_text;
            // For example, a width of 200 fixes the title at 200 pixels; the default -1 or a 0
            // skips the call.
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            // The drawable object is set on this label directly, so passing one instance to
            // several views makes them share it.
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            // The notes label is hidden when there is no note text.
            if (string.IsNullOrEmpty(lbl_notes.Text))
                lbl_notes.Visibility = ViewStates.Gone;

            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            // The hint is visible only while the text is empty.
            txt_View.Hint = _txt_data_hint;
            txt_View.Text = _txt_data_text;
            // Only this variant applies _txt_data_inputtype; the others keep their layout's input
            // type.
            txt_View.InputType = _txt_data_inputtype;
            // A positive _txt_data_Maxlength replaces any filters from the layout with a single
            // length filter.
            if (_txt_data_Maxlength > 0)
            {
                // For example, a maximum of 10 gives one LengthFilter(10), and input beyond ten
                // characters is cut off.
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                txt_View.SetFilters(FilterArray.ToArray());
            }
            // Focus is cleared on the EditText before it is attached and on this container after
            // attaching.
            txt_View.ClearFocus();

            // The layout is appended, so a second Set... call on the same view adds a second row,
            // and GetValue then finds whichever txt_View comes first.
            this.AddView(_layoutadd);

            this.ClearFocus();
        }


        /// <summary>
        /// 長方型    TEXTBOX 密碼
        /// </summary>
        public void SetTextBoxTypePassword()
        {
            // Rectangular password variant; input type comes from the layout.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView_typepassword, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // Title settings follow the same rules as in SetTextBoxData, but this variant has no
            // notes label.
            lbl_Title.Text = _lbl_title_text;
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            txt_View.Hint = _txt_data_hint;
            txt_View.Text = _txt_data_text;
            // The length limit works the same here; the input type is left as the layout defines
            // it.
            if (_txt_data_Maxlength > 0)
            {
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                txt_View.SetFilters(FilterArray.ToArray());
            }
            txt_View.ClearFocus();

            // Appended as in SetTextBoxData; focus is again cleared afterwards.
            this.AddView(_layoutadd);

            this.ClearFocus();
        }

        /// <summary>
        /// 長方型    TEXTBOX 帳號
        /// </summary>
        public void SetTextBoxTypeEmail()
        {
            // Rectangular account variant; input type comes from the layout.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView_typeemail, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // The title text, width, minimum width and background are applied as in the other
            // variants.
            lbl_Title.Text = _lbl_title_text;
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            txt_View.Hint = _txt_data_hint;
            // The text is set with the layout's own input type still in force.
            txt_View.Text = _txt_data_text;
            if (_txt_data_Maxlength > 0)
            {
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                txt_View.SetFilters(FilterArray.ToArray());
            }
            // Clearing focus here matches every other variant before the view is attached.
            txt_View.ClearFocus();

            this.AddView(_layoutadd);

            this.ClearFocus();
        }

        /// <summary>
        /// 長方型    TEXTBOX 密碼加入密碼類型
        /// </summary>
        public void SetTextBoxTypeEmailPassWord()
        {
            // Rectangular account variant with the password input type set afterwards.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView_typeemailpassword, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // The title settings are the same as in the rectangular account variant.
            lbl_Title.Text = _lbl_title_text;
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            // The same EditText id is used in every layout, which lets GetValue work whichever
            // variant was chosen.
            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            txt_View.Hint = _txt_data_hint;
            txt_View.Text = _txt_data_text;
            // The length filter is installed before the input type changes below.
            if (_txt_data_Maxlength > 0)
            {
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                txt_View.SetFilters(FilterArray.ToArray());
            }
            // Set after the text so the password input type applies to the filled-in value.
            txt_View.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
            txt_View.ClearFocus();

            this.AddView(_layoutadd);
            // Unlike the other variants, there is no blank line between these two calls; the order
            // is the same.
            this.ClearFocus();
        }

        /// <summary>
        /// 直式    TEXTBOX 密碼
        /// </summary>
        public void SetTextBoxCellTypePassword()
        {
            // Vertical password variant.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView_cell_typepassword, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // The vertical variants apply the title fields exactly as the rectangular ones do.
            lbl_Title.Text = _lbl_title_text;
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            txt_View.Hint = _txt_data_hint;
            // The hint, text and length limit follow the same rules as the other variants.
            txt_View.Text = _txt_data_text;
            if (_txt_data_Maxlength > 0)
            {
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                txt_View.SetFilters(FilterArray.ToArray());
            }
            txt_View.ClearFocus();

            // The vertical layout is appended with match-parent params like the others.
            this.AddView(_layoutadd);

            this.ClearFocus();
        }

        /// <summary>
        /// 直式    TEXTBOX 帳號
        /// </summary>
        public void SetTextBoxCellTypeEmail()
        {
            // Vertical account variant.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView_cell_typeemail, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // Only the layout file separates this variant from SetTextBoxTypeEmail.
            lbl_Title.Text = _lbl_title_text;
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            txt_View.Hint = _txt_data_hint;
            // The text is read from _txt_data_text at this moment only.
            txt_View.Text = _txt_data_text;
            if (_txt_data_Maxlength > 0)
            {
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                txt_View.SetFilters(FilterArray.ToArray());
            }
            txt_View.ClearFocus();

            // A second call would add another row here as well.
            this.AddView(_layoutadd);

            this.ClearFocus();
        }

        /// <summary>
        /// 直式    TEXTBOX 手機
        /// </summary>
        public void SetTextBoxCellTypePhone()
        {
            // Vertical phone variant.
            var _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.TextBoxMonthView_cell_typeemail_phone, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            TextView lbl_Title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_Title);
            // The title fields are applied as in every other variant.
            lbl_Title.Text = _lbl_title_text;
            if (_lbl_title_width > 0)
            {
                lbl_Title.SetWidth(_lbl_title_width);
            }
            if (_lbl_title_minwidth > 0)
            {
                lbl_Title.SetMinWidth(_lbl_title_minwidth);
            }
            if (_lbl_title_bgdrawable != null)
            {
                lbl_Title.SetBackgroundDrawable(_lbl_title_bgdrawable);
            }

            // The code sets no input type, so any keyboard limit to digits has to come from the
            // layout.
            EditText txt_View = _layoutadd.FindViewById<EditText>(Resource.Id.txt_View);
            txt_View.Hint = _txt_data_hint;
            txt_View.Text = _txt_data_text;
            if (_txt_data_Maxlength > 0)
            {
                var FilterArray = new System.Collections.Generic.List<IInputFilter>();
                FilterArray.Add(new InputFilterLengthFilter(_txt_data_Maxlength));
                // For a phone field, a positive maximum length is the only check the code adds; no
                // format is enforced.
                txt_View.SetFilters(FilterArray.ToArray());
            }
            txt_View.ClearFocus();

            this.AddView(_layoutadd);

            // Called last, after the view is attached, as in every other variant.
            this.ClearFocus();
        }
    }
}
