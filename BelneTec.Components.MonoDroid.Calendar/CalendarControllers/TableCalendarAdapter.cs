/*
 * Adapter over a list of months starting with the current one, each entry being DateTime.Today
 * moved forward by whole months. The position serves as both item and id.
 */
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
	public partial class TableCalendarAdapter : BaseAdapter
	{
        private List<DateTime> displayMonths { get; set; }
        public TableCalendarAdapter()
        {
            this.displayMonths = new List<DateTime>();
            // Runs 24 minus the current month number times, so the list always ends with November
            // of next year; starting in March gives 21 months, March through the following
            // November.
            for (int i = 0; i < 12 - DateTime.Today.Month + 12; i++)
            {
                DateTime displayMonth = DateTime.Today.AddMonths(i);
                this.displayMonths.Add(displayMonth);
            }
        }

        public override int Count
        {
            get
            {
                // The constructor always creates the list, so in practice this returns its count.
                if (this.displayMonths != null)
                {
                    return this.displayMonths.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            // Returns the position itself, converted to a Java object.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
	}
}
