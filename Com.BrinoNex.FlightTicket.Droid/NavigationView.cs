/*
 * Title bar with a title and up to three buttons (left, middle, right), configured through public
 * fields that the caller sets before calling SetNavData. SetNavData inflates the bar layout,
 * copies each field into its widget, hides a button that has neither text nor a background
 * drawable, and adds the layout as a child. The Chang* and SetBtn*CustomClick methods act on the
 * widgets SetNavData looked up, so they only work after it has run.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Com.BrinoNex.FlightTicket.Droid
{
    class NavigationView : LinearLayout
    {
        public Activity _activity;

        public string _lbl_title_text;
        public string _btn_right_text;
        public string _btn_mid_text;
        public string _btn_left_text;
        public ViewStates _btn_left_visible;
        public ViewStates _btn_mid_visible;
        public ViewStates _btn_right_visible;
        public Drawable _btn_left_bgdrawable;
        public Drawable _btn_mid_bgdrawable;
        public Drawable _btn_right_bgdrawable;

        TextView lbl_title;
        Button btn_mid;
        Button btn_right;
        Android.Views.View _layoutadd;
        LinearLayout btn_left;
        TextView txt_left_text;
        Intent intent = new Intent();

        /// <summary>
        /// Starts with empty button texts and Gone visibilities and ignores the attribute set.
        /// SetNavData does not read the visibility fields; it derives visibility from text and
        /// drawable instead.
        /// </summary>
        public NavigationView(Context context, IAttributeSet attr) : base(context)
        {
            _btn_left_text = String.Empty;
            _btn_left_visible = ViewStates.Gone;
            _btn_mid_text = String.Empty;
            _btn_mid_visible = ViewStates.Gone;
            _btn_right_text = String.Empty;
            _btn_right_visible = ViewStates.Gone;
        }

        /// <summary>
        /// _activity must be set before this call, because the layout is inflated from its
        /// LayoutInflater.
        /// </summary>
        public void SetNavData()
        {
            _layoutadd = _activity.LayoutInflater.Inflate(Resource.Layout.Navigationview, null);
            _layoutadd.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            lbl_title = _layoutadd.FindViewById<TextView>(Resource.Id.lbl_title);
            lbl_title.Text = _lbl_title_text;

            btn_left = _layoutadd.FindViewById<LinearLayout>(Resource.Id.btn_left);
            txt_left_text = _layoutadd.FindViewById<TextView>(Resource.Id.txt_left_text);
            txt_left_text.SetText(_btn_left_text, TextView.BufferType.Normal);
            // The button is visible when there is text or a drawable. Empty text with no drawable
            // gives Gone, and a drawable alone also makes it visible through the block below.
            btn_left.Visibility = (String.IsNullOrEmpty(_btn_left_text) && _btn_left_bgdrawable == null) ? ViewStates.Gone : ViewStates.Visible;
            if (_btn_left_bgdrawable != null)
            {
                btn_left.SetBackgroundDrawable(_btn_left_bgdrawable);
                btn_left.Visibility = ViewStates.Visible;
            }
            // Left text longer than three characters widens the left button to 250 pixels by
            // changing its existing layout parameters. The change takes effect when the view is
            // laid out after being added.
            if (!String.IsNullOrEmpty(_btn_left_text) && _btn_left_text.Length > 3)
            {
                var scrlayoutParams = btn_left.LayoutParameters;
                scrlayoutParams.Width = 250;
            }

            btn_mid = _layoutadd.FindViewById<Button>(Resource.Id.btn_mid);
            btn_mid.Text = _btn_mid_text;
            btn_mid.Visibility = (String.IsNullOrEmpty(_btn_mid_text) && _btn_mid_bgdrawable == null) ? ViewStates.Gone : ViewStates.Visible;
            if (_btn_mid_bgdrawable != null)
            {
                btn_mid.SetBackgroundDrawable(_btn_mid_bgdrawable);
                btn_mid.Visibility = ViewStates.Visible;
            }

            btn_right = _layoutadd.FindViewById<Button>(Resource.Id.btn_right);
            btn_right.Text = _btn_right_text;
            btn_right.Visibility = (String.IsNullOrEmpty(_btn_right_text) && _btn_right_bgdrawable == null) ? ViewStates.Gone : ViewStates.Visible;
            if (_btn_right_bgdrawable != null)
            {
                btn_right.SetBackgroundDrawable(_btn_right_bgdrawable);
                btn_right.Visibility = ViewStates.Visible;
            }

            // Each call adds another inflated bar, so calling it twice shows two bars and the
            // later methods then act on the second one.
            this.AddView(_layoutadd);

            this.ClearFocus();
        }


        /// <summary>
        /// Re-reads _btn_right_text after a caller changes it and applies the same text-or-drawable
        /// visibility rule.
        /// </summary>
        public void ChangRightText()
        {
            btn_right.Text = _btn_right_text;
            btn_right.Visibility = (String.IsNullOrEmpty(_btn_right_text) && _btn_right_bgdrawable == null) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Updates only the left label text; the 250-pixel widening from SetNavData is neither
        /// reapplied nor undone.
        /// </summary>
        public void ChangLeftText()
        {
            txt_left_text.Text = _btn_left_text;
            btn_left.Visibility = (String.IsNullOrEmpty(_btn_left_text) && _btn_left_bgdrawable == null) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Makes the right button visible even when the drawable field is null.
        /// </summary>
        public void ChangRightDrawable()
        {
            btn_right.SetBackgroundDrawable(_btn_right_bgdrawable);
            btn_right.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Each of these adds a handler and leaves earlier ones attached, so repeated calls fire
        /// several handlers per tap.
        /// </summary>
        public void SetBtnLeftCustomClick(EventHandler E)
        {
            btn_left.Click += E;
        }
        public void SetBtnMidCustomClick(EventHandler E)
        {
            btn_mid.Click += E;
        }
        public void SetBtnRightCustomClick(EventHandler E)
        {
            btn_right.Click += E;
        }
    }
}
