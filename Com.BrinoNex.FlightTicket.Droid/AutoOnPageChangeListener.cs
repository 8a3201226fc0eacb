/*
 * Keeps a looping ViewPager inside its real pages and updates the indicator dots. The pager has
 * count real pages plus an extra page at each end. When the end page at 0 or count+1 is selected,
 * it jumps to the matching real page without animation. It then marks the dot for that page as
 * current and all other dots as empty.
 */
using Android.Runtime;
using Android.Support.V4.View;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class AutoOnPageChangeListener : Java.Lang.Object, ViewPager.IOnPageChangeListener
    {
        AutoScrollViewPager autoVP;
        int count;
        List<ImageView> image_List;

        public AutoOnPageChangeListener(AutoScrollViewPager autoVP, List<ImageView> image_List, int count)
        {
            this.autoVP = autoVP;
            this.count = count;
            this.image_List = image_List;
        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {

        }

        public void OnPageSelected(int position)
        {
            if (image_List != null)
            {
                int currentPosition = position;
                // With count 3, position 0 maps to 3 and position 4 maps to 1. Positions 1 to 3
                // are kept as they are.
                if (position == 0)
                {
                    currentPosition = count;
                }
                else if (position == (count + 1))
                {
                    currentPosition = 1;
                }

                // Passing false skips the animation, so the jump from the end page to its twin
                // looks seamless.
                if (position != currentPosition)
                {
                    autoVP.SetCurrentItem(currentPosition, false);
                }

                foreach (ImageView dot in image_List)
                {
                    // Each dot's Tag must be a boxed int dot index starting at zero, which is why
                    // one is subtracted from the page position.
                    if ((int)dot.Tag == currentPosition - 1)
                    {
                        dot.SetImageResource(Resource.Drawable.com_huiyuanxitong_shouyedibu_yidian_dangqian);
                    }
                    else
                    {
                        dot.SetImageResource(Resource.Drawable.com_huiyuanxitong_shouyedibu_kongxindian);
                    }
                }
            }
        }
    }
}
