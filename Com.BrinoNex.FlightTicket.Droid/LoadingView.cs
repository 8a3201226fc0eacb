/*
 * An ImageView that plays a list of drawables as an animation. run, on a caller's background
 * thread, advances index every 20 ms and asks for a redraw. OnDraw then shows the frame at index.
 * The loop ends once the view detaches from its window.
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

namespace Com.BrinoNex.FlightTicket.Droid {
	class LoadingView : ImageView {
		private bool isStop;
		private int[] imageIds;

		private int index = 0;
		/// <summary>
		/// Stays 1 when the ids are null or empty, so the modulo in run never divides by zero.
		/// </summary>
		private int length = 1;    

		public LoadingView(Context context) : base(context)
		{
			
		}

		public LoadingView(Context context, IAttributeSet attr) : base(context)
		{

		}
		public void setImageIds(int[] imageId) {
			imageIds = imageId; 
			if(imageIds!=null && imageIds.Length>0){
				length = imageIds.Length;
			}
		}

		protected override void OnDetachedFromWindow() {
			base.OnDetachedFromWindow();
			// Setting this flag ends the while loop in run.
			this.isStop = true;
		}

		protected override void OnDraw(Canvas canvas) {
			base.OnDraw(canvas);

			if (imageIds != null && imageIds.Length > 0) {
				SetImageResource (imageIds [index]);
			}
		}

		public void run() {

			while (!this.isStop) {
				// With 45 frames, index goes from 44 back to 0.
				this.index = (this.index + 1) % this.length;
				// PostInvalidate is the invalidate call that works from a non-UI thread.
				this.PostInvalidate();
				try {
					System.Threading.Thread.Sleep(20);
				} catch (InterruptedException e) {
					e.PrintStackTrace ();
				}
			}
		}
	}

}
