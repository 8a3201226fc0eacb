/*
 * Stretches or shrinks every scroll animation by a settable multiplier. StartScroll scales the
 * requested duration before handing it to the base Scroller.
 */
using System;
using Java;
using Android;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Com.Nostra13.Universalimageloader.Core;
using Android.Runtime;
using Android.Widget;
using static Android.Resource;
using Android.OS;
using Android.Views.Animations;
using Android.Support.V4.View;
using System.Timers;
using Newtonsoft.Json;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class CustomDurationScroller : Android.Widget.Scroller
    {
        /// <summary>
        /// A value of 1 leaves every duration unchanged until setScrollDurationFactor is called.
        /// </summary>
        private double scrollFactor = 1;

        #region Constructor

        public CustomDurationScroller(IntPtr javaReference, Android.Runtime.JniHandleOwnership ownership) : base(javaReference, ownership)
        {
        }

        public CustomDurationScroller(Context context) : base(context)
        {
        }

        public CustomDurationScroller(Context context, IInterpolator interpolator) : base(context, interpolator)
        {
        }
        #endregion

        public void setScrollDurationFactor(double scrollFactor)
        {
            this.scrollFactor = scrollFactor;
        }

        public override void StartScroll(int startX, int startY, int dx, int dy, int duration)
        {
            // For example, 250 ms with a factor of 4 becomes 1000 ms. The cast truncates, so 250 ×
            // 0.3 = 75.0 stays 75, and any fraction below a millisecond is dropped.
            base.StartScroll(startX, startY, dx, dy, (int)(duration * scrollFactor));
        }
    }
}
