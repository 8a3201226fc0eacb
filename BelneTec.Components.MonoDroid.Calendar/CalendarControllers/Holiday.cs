/*
 * Plain data pairing a holiday's name with its date.
 */
using System;

namespace BelneTec.Components.MonoDroid.CalendarControllers
{
	public class Holiday
	{
        public string Name { get; set; }
        public DateTime Date { get; set; }
		public Holiday ()
        {

		}
	}
}
