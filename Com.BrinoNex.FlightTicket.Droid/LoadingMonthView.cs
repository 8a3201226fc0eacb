/*
 * Shows a frame-by-frame loading animation inside a non-cancelable dialog. SetLoading inflates
 * lay_loading_2 and gives its LoadingView 45 frame drawables. It then starts a background thread
 * running the view's frame loop and builds an untitled dialog that holds this view. _activity must
 * be set before SetLoading. After that, SetStart shows the dialog, SetStop hides it and
 * DismissDialog dismisses it. The animation thread ends once the LoadingView is detached from its
 * window.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using static Android.Graphics.BitmapFactory;
using Android.Graphics.Drawables;

using Android.App;

using Java.Lang;

namespace Com.BrinoNex.FlightTicket.Droid
{
    class LoadingMonthView : LinearLayout
    {
        /// <summary>
        /// Must be assigned before SetLoading, which uses it both to inflate the layout and to own
        /// the dialog.
        /// </summary>
        public Activity _activity;
        /// <summary>
        /// Runs main_imageview.run, which loops until the LoadingView is detached from its window.
        /// </summary>
        public System.Threading.Thread animationThread;

        public LoadingView main_imageview ;

        public Dialog dialog;
        public bool isCheck;

        public bool isCancel;
        public System.Threading.CancellationTokenSource canceltoken;


        public LoadingMonthView(Context context)
            : base(context)
        {

        }

        /// <summary>
        /// attr is ignored, and only the context reaches the base constructor.
        /// </summary>
        public LoadingMonthView(Context context, IAttributeSet attr)
            : base(context)
        {
       
        }


        public void SetLoading()
        {
            var layoutview = _activity.LayoutInflater.Inflate(Resource.Layout.lay_loading_2, null);

            layoutview.LayoutParameters = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);


            main_imageview = layoutview.FindViewById<LoadingView>(Resource.Id.main_imageview);
            // The frames must be set before the thread starts, so that run divides by the real
            // frame count.
            this.initLoadingImages(main_imageview);
            // The loop sleeps between frames on its own thread. LoadingView redraws through
            // PostInvalidate, so no drawing happens on this thread.
            animationThread = new System.Threading.Thread(new System.Threading.ThreadStart(main_imageview.run));
            animationThread.Start();

			dialog = new Dialog(_activity);

			dialog.Window.SetBackgroundDrawableResource(Resource.Drawable.bgspan_loading_300x300);
			// Android requires window features to be requested before any content is added, so
			// this call comes before AddContentView.
			dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			// The dialog shows this view; the inflated loading layout is added into this view at
			// the end of SetLoading.
			dialog.AddContentView(this, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent));
            // The back key and outside taps do not close the dialog; only SetStop or DismissDialog
            // does.
            dialog.SetCancelable(false);

            dialog.KeyPress += delegate (object sender, DialogKeyEventArgs e) {
                if (isCheck) {

                }

            };



            this.AddView(layoutview);

        }

        public void SetStart()
        {
            // SetLoading must have run first, because it creates the dialog.
            dialog.Show();

        }


        public void SetStop()
        {
            // Does nothing if SetLoading has not run yet.
            if (dialog != null)
            {
				// Hide keeps the dialog, so SetStart can show it again. DismissDialog removes it.
				dialog.Hide();
            }

        }


        public void DismissDialog()
        {
            if (dialog != null)
            {
				dialog.Dismiss();
            }

        }


        /**
         * 初始化loading图片帧
         */
        private void initLoadingImages(LoadingView main_imageview)
        {

            // There are 45 frames, in play order. LoadingView wraps from the last frame back to
            // the first.
            int[] imageIds = new int[] {
     			    Resource.Drawable.loading0000,
					Resource.Drawable.loading0001,
					Resource.Drawable.loading0002,
					Resource.Drawable.loading0003,
					Resource.Drawable.loading0004,
					Resource.Drawable.loading0005,
					Resource.Drawable.loading0006,
					Resource.Drawable.loading0007,
					Resource.Drawable.loading0008,
					Resource.Drawable.loading0009,
					Resource.Drawable.loading0010,
					Resource.Drawable.loading0011,
					Resource.Drawable.loading0012,
					Resource.Drawable.loading0013,
					Resource.Drawable.loading0014,
					Resource.Drawable.loading0015,
					Resource.Drawable.loading0016,
					Resource.Drawable.loading0017,
					Resource.Drawable.loading0018,
					Resource.Drawable.loading0019,
					Resource.Drawable.loading0020,
					Resource.Drawable.loading0021,
					Resource.Drawable.loading0022,
					Resource.Drawable.loading0023,
					Resource.Drawable.loading0024,
					Resource.Drawable.loading0025,
					Resource.Drawable.loading0026,
					Resource.Drawable.loading0027,
					Resource.Drawable.loading0028,
					Resource.Drawable.loading0029,
					Resource.Drawable.loading0030,
					Resource.Drawable.loading0031,
					Resource.Drawable.loading0032,
					Resource.Drawable.loading0033,
					Resource.Drawable.loading0034,
					Resource.Drawable.loading0035,
					Resource.Drawable.loading0036,
					Resource.Drawable.loading0037,
					Resource.Drawable.loading0038,
					Resource.Drawable.loading0039,
					Resource.Drawable.loading0040,
					Resource.Drawable.loading0041,
					Resource.Drawable.loading0042,
					Resource.Drawable.loading0043,
					Resource.Drawable.loading0044
			};


            // This sets the LoadingView frame count to 45.
            main_imageview.setImageIds(imageIds);

        }

    }
}
