// Stand-in for the phone and its user: starts the app on the Android stand-in's host (Android.App.AndroidHost),
// acts on it by commands and prints the screen once the UI is idle. Used by Program.cs and by the app tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Device
{
	public sealed class Session
	{
		public const string AppAssembly = "Com.BrinoNex.FlightTicket.Droid";

		// How long a command may keep the UI busy.
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds (30);

		// The user's pause after typing (searches that wait for a pause in typing start on a timer, which the host cannot see).
		public TimeSpan TypePause { get; set; } = TimeSpan.FromSeconds (1.5);

		int toastsShown, linksShown, errorsShown;

		// Points the client library's Domain fields at the booking server (every field = url, PromotionDomain = url + "api/").
		// Must run before any API class of the client library is used.
		public static void ConfigureApi (string url)
		{
			if (!url.EndsWith ("/"))
				url += "/";
			foreach (var f in typeof (Com.BrinoNex.FlightTicket.Model.Domain).GetFields (BindingFlags.Public | BindingFlags.Static)) {
				if (f.FieldType == typeof (string) && !f.IsLiteral && !f.IsInitOnly)
					f.SetValue (null, f.Name == "PromotionDomain" ? url + "api/" : url);
			}
		}

		// The app's private files folder: SpecialFolder.Personal (which the app's FileIO classes use) is $HOME/Documents
		// on .NET for Linux, and "" (the current folder) when that folder is missing.
		public static void UseDataFolder (string folder)
		{
			Directory.CreateDirectory (Path.Combine (folder, "Documents"));
			Environment.SetEnvironmentVariable ("HOME", Path.GetFullPath (folder));
		}

		// Starts the app's launcher activity, or the named one (as a launcher's explicit intent would); location = {lat, lon} or null.
		// Activities left by an earlier session in the process are finished first.
		public Session (string activity = null, double [] location = null, string appAssembly = AppAssembly)
		{
			// The phone's language: Traditional Chinese (Taiwan), as the app's texts and date formats expect.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo ("zh-TW");
			AndroidHost.Reset ();
			AndroidHost.Location = location;
			var app = Assembly.Load (appAssembly);
			AndroidHost.Start (activity == null ? AndroidHost.LauncherActivity (app) : AndroidHost.FindActivity (app, activity));
			WaitIdle ();
		}

		public bool WaitIdle ()
		{
			return AndroidHost.WaitIdle (Timeout);
		}

		// Runs one command line and returns the screen after it (or the reason it could not run).
		public string Run (string line)
		{
			var parts = (line ?? "").Trim ().Split (new [] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0)
				return "";
			string cmd = parts [0], rest = parts.Length > 1 ? parts [1].Trim () : "";
			string problem = null;
			bool busy = false;
			try {
				switch (cmd) {
				case "show":
					break;
				case "tap":
					problem = Tap (rest);
					break;
				case "type":
					problem = TypeText (rest);
					// A user pauses after typing: searches that wait for a pause in typing (a timer) run now.
					if (problem == null) {
						busy = !WaitIdle ();
						Thread.Sleep (TypePause);
					}
					break;
				case "pick":
					problem = Pick (rest);
					break;
				case "scroll":
					problem = Scroll (rest);
					break;
				case "button":
					problem = Button (rest);
					break;
				case "back":
					AndroidHost.Back ();
					break;
				default:
					problem = "unknown command " + cmd + " (show, tap ID|TEXT, type ID TEXT, pick ID N, scroll ID, button TEXT, back, quit)";
					break;
				}
			} catch (Exception e) {
				problem = "error: " + (e.InnerException ?? e).Message;
			}
			busy |= !WaitIdle ();
			var sb = new StringBuilder ();
			if (problem != null)
				sb.AppendLine ("! " + problem);
			if (busy)
				sb.AppendLine ($"! the UI is still busy after {Timeout.TotalSeconds} s");
			sb.Append (Screen ());
			return sb.ToString ();
		}

		// ---- the screen

		public string Screen ()
		{
			return AndroidHost.RunOnUiThread (() => {
				var sb = new StringBuilder ();
				var activity = AndroidHost.Foreground;
				if (activity == null) {
					sb.AppendLine ("(the app is not on the screen)");
				} else {
					sb.AppendLine ("== " + activity.GetType ().Name + " ==");
					var content = AndroidHost.ContentView (activity);
					if (content != null)
						Print (content, 1, sb);
					foreach (var d in AndroidHost.Dialogs) {
						sb.AppendLine ("-- dialog" + Quote (" ", AndroidHost.DialogTitle (d)) + Quote (" ", AndroidHost.DialogMessage (d)));
						var dc = AndroidHost.DialogContent (d);
						if (dc != null)
							Print (dc, 2, sb);
						var buttons = AndroidHost.DialogButtons (d);
						if (buttons.Count > 0)
							sb.AppendLine ("   buttons: " + string.Join (" ", buttons.Select (b => "[" + b + "]")));
					}
				}
				var toasts = AndroidHost.Toasts;
				for (; toastsShown < toasts.Count; toastsShown++)
					sb.AppendLine ("toast: " + toasts [toastsShown]);
				var links = AndroidHost.Links;
				for (; linksShown < links.Count; linksShown++)
					sb.AppendLine ("opened: " + links [linksShown]);
				var errors = AndroidHost.Errors;
				for (; errorsShown < errors.Count; errorsShown++)
					sb.AppendLine ("crash: " + errors [errorsShown].GetType ().Name + ": " + errors [errorsShown].Message);
				return sb.ToString ();
			});
		}

		static string Quote (string prefix, string s)
		{
			return string.IsNullOrEmpty (s) ? "" : prefix + "\"" + s.Replace ("\n", "\\n") + "\"";
		}

		// What a view shows as text (null if nothing).
		static string TextOf (View v)
		{
			switch (v) {
			case CompoundButton cb:
				return (cb.Checked ? "[x] " : "[ ] ") + cb.Text;
			case EditText et:
				return "[" + et.Text + "]" + (string.IsNullOrEmpty (et.Text) && !string.IsNullOrEmpty (et.Hint) ? " (" + et.Hint + ")" : "");
			case TextView tv:
				return string.IsNullOrEmpty (tv.Text) ? null : tv.Text;
			case ImageView iv:
				return iv.ImageUrl;
			case Android.Webkit.WebView wv:
				return wv.Url ?? StripTags (wv.Html);
			case Android.Gms.Maps.MapView mv:
				return mv.Text;
			case AbsSpinner sp:
				return sp.SelectedItemPosition >= 0 ? RowText (sp.GetRows ().ElementAtOrDefault (sp.SelectedItemPosition)) + $" ({sp.Count} rows)" : $"({sp.Count} rows)";
			}
			// The app's own controls with a current item (the wheel).
			var current = v.GetType ().GetMethod ("GetCurrentItem", Type.EmptyTypes);
			if (current != null)
				return "item " + current.Invoke (v, null);
			return null;
		}

		// What an image without a loaded URL (TextOf gives that) shows: its image resource's name.
		static string ImageOf (View v)
		{
			return v is ImageView iv ? iv.ImageName : null;
		}

		static string StripTags (string html)
		{
			if (html == null)
				return null;
			var s = System.Text.RegularExpressions.Regex.Replace (html, "<[^>]*>", " ");
			s = System.Text.RegularExpressions.Regex.Replace (System.Net.WebUtility.HtmlDecode (s), @"\s+", " ").Trim ();
			return s.Length > 300 ? s.Substring (0, 300) + "..." : s;
		}

		static void Print (View v, int depth, StringBuilder sb)
		{
			if (v.Visibility != ViewStates.Visible)
				return;
			var id = AndroidHost.IdName (v.Id);
			var text = TextOf (v) ?? ImageOf (v);
			bool line = id != null || text != null;
			if (line)
				sb.AppendLine (new string (' ', depth * 2) + (id != null ? "#" + id + " " : "") + v.GetType ().Name + Quote (" ", text));
			int inner = line ? depth + 1 : depth;
			if (v is AbsSpinner)
				return;
			if (v is AdapterView list) {
				var rows = list.GetRows ();
				for (int i = 0; i < rows.Count; i++)
					sb.AppendLine (new string (' ', inner * 2) + "row " + i + ": " + RowText (rows [i]));
				return;
			}
			foreach (var child in AndroidHost.Children (v))
				Print (child, inner, sb);
		}

		// The texts of the visible views in a list row, joined.
		static string RowText (View row)
		{
			var texts = new List<string> ();
			void Walk (View v)
			{
				if (v == null || v.Visibility != ViewStates.Visible)
					return;
				var t = TextOf (v);
				if (!string.IsNullOrEmpty (t))
					texts.Add (t);
				// A row's image shows by its name (a mark in a row is an image).
				if (v is ImageView iv && iv.ImageName != null)
					texts.Add ("(" + iv.ImageName + ")");
				if (!(v is AbsSpinner))
					foreach (var c in AndroidHost.Children (v))
						Walk (c);
			}
			Walk (row);
			return string.Join (" | ", texts);
		}

		// ---- finding views

		// Visible views of the topmost dialog's content, then of the activity's content, in order.
		static IEnumerable<View> VisibleViews ()
		{
			var roots = new List<View> ();
			foreach (var d in AndroidHost.Dialogs.Reverse ()) {
				var c = AndroidHost.DialogContent (d);
				if (c != null)
					roots.Add (c);
			}
			var activity = AndroidHost.Foreground;
			if (activity != null && AndroidHost.ContentView (activity) != null)
				roots.Add (AndroidHost.ContentView (activity));
			IEnumerable<View> Walk (View v)
			{
				if (v.Visibility != ViewStates.Visible)
					yield break;
				yield return v;
				foreach (var c in AndroidHost.Children (v))
					foreach (var x in Walk (c))
						yield return x;
			}
			return roots.SelectMany (Walk).ToList ();
		}

		// By id name, else by the text it shows, else by its tag (e.g. a calendar day's yyyyMMdd; of the cells
		// tagged with one date, the clickable one in its own month before the greyed ones of the neighbouring months).
		static View Find (string key)
		{
			var views = VisibleViews ();
			return views.FirstOrDefault (v => AndroidHost.IdName (v.Id) == key)
				?? views.FirstOrDefault (v => v is TextView tv && tv.Text == key)
				?? views.FirstOrDefault (v => v is TextView tv && tv.Text != null && tv.Text.Contains (key))
				?? views.FirstOrDefault (v => v.Tag?.ToString () == key && v.Clickable)
				?? views.FirstOrDefault (v => v.Tag?.ToString () == key);
		}

		// A tap reaches the view if it handles clicks, else the first of its views that does (a tap lands on what
		// fills it), else the nearest enclosing one; in a list row without one, the list's item click.
		string Tap (string key)
		{
			return AndroidHost.RunOnUiThread (() => {
				var view = Find (key);
				if (view == null)
					return "no view " + key + " on the screen";
				if (!view.Enabled)
					return key + " is disabled";
				if (Click (view) || Descendants (view).Any (Click))
					return null;
				for (View v = view.Parent, child = view; v != null; child = v, v = v.Parent) {
					if (v is AdapterView list) {
						int row = list.GetRows ().ToList ().IndexOf (child);
						if (row >= 0) {
							list.PerformItemClick (row);
							return null;
						}
					}
					if (Click (v))
						return null;
				}
				return key + " does nothing when tapped";
			});
		}

		// A touch clicks only a clickable view: one set unclickable after its handler was added stays inert.
		static bool Click (View v)
		{
			return v.Enabled && (v.Clickable || v is CompoundButton) && (v.PerformClick () || v is CompoundButton);
		}

		static IEnumerable<View> Descendants (View v)
		{
			foreach (var c in AndroidHost.Children (v)) {
				if (c.Visibility != ViewStates.Visible || c is AdapterView)
					continue;
				yield return c;
				foreach (var d in Descendants (c))
					yield return d;
			}
		}

		string TypeText (string args)
		{
			var p = args.Split (new [] { ' ' }, 2);
			string key = p [0], text = p.Length > 1 ? p [1] : "";
			return AndroidHost.RunOnUiThread (() => {
				var picker = AndroidHost.Dialogs.LastOrDefault () as DatePickerDialog;
				if (key == "date" && picker != null) {
					AndroidHost.SetPickerDate (picker, DateTime.ParseExact (text, "yyyy-MM-dd", CultureInfo.InvariantCulture));
					return null;
				}
				var view = Find (key);
				// A compound control (a labelled text box) takes the text into its field.
				if (view != null && !(view is TextView))
					view = Descendants (view).OfType<EditText> ().FirstOrDefault () ?? view;
				if (!(view is TextView tv))
					return "no text field " + key + " on the screen";
				view.RequestFocus ();
				tv.Text = text;
				return null;
			});
		}

		string Pick (string args)
		{
			var p = args.Split (' ');
			if (p.Length != 2 || !int.TryParse (p [1], out int n))
				return "usage: pick ID N";
			return AndroidHost.RunOnUiThread (() => {
				var view = Find (p [0]);
				switch (view) {
				case null:
					return "no view " + p [0] + " on the screen";
				case AdapterView list:
					if (n < 0 || n >= list.Count)
						return p [0] + " has no row " + n;
					list.PerformItemClick (n);
					return null;
				case Android.Support.V4.View.ViewPager pager:
					pager.SetCurrentItem (n, false);
					return null;
				}
				// The app's own controls with a current item (the wheel).
				var set = view.GetType ().GetMethod ("SetCurrentItem", new [] { typeof (int) });
				if (set == null)
					return p [0] + " is not a list, spinner, pager or wheel";
				set.Invoke (view, new object [] { n });
				return null;
			});
		}

		// The user drags a list up to its last row.
		string Scroll (string key)
		{
			return AndroidHost.RunOnUiThread (() => {
				if (!(Find (key) is AbsListView list))
					return "no list " + key + " on the screen";
				list.ScrollToEnd ();
				return null;
			});
		}

		string Button (string text)
		{
			var dialog = AndroidHost.Dialogs.LastOrDefault ();
			if (dialog == null)
				return "no dialog on the screen";
			if (!AndroidHost.DialogButtons (dialog).Contains (text))
				return "the dialog has no button " + text;
			AndroidHost.TapDialogButton (dialog, text);
			return null;
		}
	}
}
