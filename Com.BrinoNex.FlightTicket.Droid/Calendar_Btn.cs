/*
 * Custom date tile that shows a title and a date split into month-day, year and weekday labels.
 * SetContent must run first: it inflates the one-way or round-trip layout, looks up the child
 * views into fields, fills them and adds the layout as a child, and every other method relies on
 * those fields. ChangeValue refills the same labels later. The three *_layout methods swap
 * background and text colours to show the pressed, normal and one-way states.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class Calendar_Btn : LinearLayout
    {
        /// <summary>
        /// Only the context is passed on and the attribute set is not read, so attributes on this
        /// element have no effect here.
        /// </summary>
        public Calendar_Btn(Context context, IAttributeSet attr) : base(context) { }

        public Activity _activity;
        private Android.Views.View _layout;
        private TextView lbl_title;
        private TextView lbl_date;
        private TextView lbl_year;
        private TextView lbl_week;
        private ImageView image_View2;
        private LinearLayout layCalendar;

        /// <summary>
        /// Any type other than OneWay, including the default ToAndFro, uses the round-trip layout.
        /// Each call inflates and adds another child, so repeated calls stack layouts.
        /// </summary>
        public void SetContent(Activity activity, string strtitle, string strdatetime, EnumCalendarType pCalendarType = EnumCalendarType.ToAndFro)
        {
            switch (pCalendarType)
            {
                case EnumCalendarType.OneWay:
                    _layout = activity.LayoutInflater.Inflate(Resource.Layout.Calendar_Src_OneWay, null);
                    break;
                default:
                    _layout = activity.LayoutInflater.Inflate(Resource.Layout.Calendar_Src, null);
                    break;
            }

            _layout.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);


            lbl_title = _layout.FindViewById<TextView>(Resource.Id.lbl_title);
            lbl_date = _layout.FindViewById<TextView>(Resource.Id.lbl_date);
            lbl_year = _layout.FindViewById<TextView>(Resource.Id.lbl_year);
            lbl_week = _layout.FindViewById<TextView>(Resource.Id.lbl_week);
            image_View2 = _layout.FindViewById<ImageView>(Resource.Id.image_View2);
            layCalendar = _layout.FindViewById<LinearLayout>(Resource.Id.layCalendar);

            lbl_title.Text = strtitle;
            // A null or empty date leaves the date labels as the layout defines them. A non-empty
            // string that Convert.ToDateTime cannot parse throws FormatException.
            if (!String.IsNullOrEmpty(strdatetime))
            {
                DateTime datetime = Convert.ToDateTime(strdatetime);
                // Month and day are zero-padded, so month 3, day 5 becomes "03月05日". The year
                // label gets a trailing slash, and the weekday is the current culture's
                // abbreviated day name with 週 replaced by 周.
                lbl_date.Text = datetime.ToString("MM") + "月" + datetime.ToString("dd") + "日";
                lbl_year.Text = datetime.Year + "/";
                lbl_week.Text = datetime.ToString("ddd").Replace("週", "周");
            }


            this.AddView(_layout);
        }

        /// <summary>
        /// A left value of 0 changes nothing and keeps whatever parameters layCalendar already has.
        /// Any other value replaces them with match-parent width, wrap-content height and that left
        /// margin.
        /// </summary>
        public void SetMarginLeft(int left)
        {
			var scrlayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            if (left != 0)
            {
                scrlayoutParams.LeftMargin = left;
                layCalendar.LayoutParameters = scrlayoutParams;
            }
        }

        /// <summary>
        /// Uses the same formatting as SetContent on the existing labels, so calling it before
        /// SetContent fails because the labels are still null.
        /// </summary>
        public void ChangeValue(string strtitle, string strdatetime)
        {

            lbl_title.Text = strtitle;
            if (!String.IsNullOrEmpty(strdatetime))
            {
                DateTime datetime = Convert.ToDateTime(strdatetime);
                lbl_date.Text = datetime.ToString("MM") + "月" + datetime.ToString("dd") + "日";
                lbl_year.Text = datetime.Year + "/";
                lbl_week.Text = datetime.ToString("ddd").Replace("週", "周");
            }

        }

        public void ImageVisibility(ViewStates VStates)
        {
            image_View2.Visibility = VStates;
        }


        /// <summary>
        /// Handlers are added, not replaced, so each call attaches one more handler to the inflated
        /// layout.
        /// </summary>
        public void SetClick(EventHandler funName)
        {
            _layout.Click += funName;
        }

        #region (public void ClickDown_layout()) 點擊中狀態
        /// <summary>
        /// Pressed look. It sets the same text colour as OneWay_layout and differs from it only in
        /// the background colour resource.
        /// </summary>
        public void ClickDown_layout()
        {
            _layout.SetBackgroundColor(this.Resources.GetColor(Resource.Color.bg_f8f8f8));
            lbl_date.SetTextColor(Color.ParseColor("#FF422F"));
			lbl_year.SetTextColor(Color.ParseColor("#FF422F"));
			lbl_week.SetTextColor(Color.ParseColor("#FF422F"));
        }
        #endregion

        #region (public void ClickUp_layout()) 預設狀態
        /// <summary>
        /// Restores the normal background and text colour after a press.
        /// </summary>
        public void ClickUp_layout()
        {
            _layout.SetBackgroundColor(this.Resources.GetColor(Resource.Color.translucent_border_bg));
			lbl_date.SetTextColor(Color.ParseColor("#666666"));
			lbl_year.SetTextColor(Color.ParseColor("#666666"));
			lbl_week.SetTextColor(Color.ParseColor("#666666"));

        }
        #endregion

        #region (public void OneWay_layout()) 單程狀態
        public void OneWay_layout()
        {
            _layout.SetBackgroundColor(this.Resources.GetColor(Resource.Color.translucent_bg));
			lbl_date.SetTextColor(Color.ParseColor("#FF422F"));
			lbl_year.SetTextColor(Color.ParseColor("#FF422F"));
			lbl_week.SetTextColor(Color.ParseColor("#FF422F"));
        }
        #endregion
    }
}
