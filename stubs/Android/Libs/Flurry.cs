// Stand-in for BelneTec's Flurry analytics wrapper: records the sessions and events it is given; sends nothing.
using System.Collections.Generic;
using Android.Content;

namespace BelneTec.Components.MonoDroid.Flurry
{
	public static class FlurryAgent
	{
		static readonly List<string> events = new List<string> ();

		// What was logged, in order.
		public static IReadOnlyList<string> Events { get { lock (events) return events.ToArray (); } }

		static void Record (string e) { lock (events) events.Add (e); }

		public static void OnStartSession (Context context, string apiKey) { Record ("start " + context.GetType ().Name); }
		public static void OnEndSession (Context context) { Record ("end " + context.GetType ().Name); }
		public static void OnPageView () { Record ("page view"); }
		public static void LogEvent (string eventId) { Record (eventId); }
	}
}
