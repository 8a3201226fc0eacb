/*
 * Returns default offsets for the go and return dates, each one greater from 18:00 on the local
 * clock.
 */
using System;

namespace Com.BrinoNex.FlightTicket.ViewModels
{
    public class CalendarDefaultDate
    {
        public static int DefaultGoDate()
        {
            // Example: at 17:59 the methods return 3 and 5, and at 18:00 they return 4 and 6; the
            // gap between them stays 2.
            if (DateTime.Now.Hour >= 18)
            {
                return 4;
            }
            else
            {
                return 3;
            }
        }

        public static int DefaultReturnDate()
        {
            if (DateTime.Now.Hour >= 18)
            {
                return 6;
            }
            else
            {
                return 5;
            }
        }
    }
}
