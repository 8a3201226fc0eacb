// Stand-in for the Android system around the app (activity manager, window manager, launcher, key input):
// the in-process host that the device program (stubs/Device) and the tests drive.
//
// Host API (namespace Android.App, static class AndroidHost); every member may be called from any thread:
//   Type   LauncherActivity(Assembly app)        the class with [Activity(MainLauncher = true)]
//   Type   FindActivity(Assembly app, string name)  an activity class by simple or full name
//   void   Start(Type activity)                  starts it as the launcher does (new task, no caller)
//   bool   WaitIdle(TimeSpan timeout)            until the UI queue is empty and no async void method or task
//                                                started by UI code is outstanding; false on timeout
//   void   RunOnUiThread(Action) / T RunOnUiThread<T>(Func<T>)   run on the UI thread and wait
//   Activity Foreground                          the resumed activity on top (null when the app was left)
//   IReadOnlyList<Activity> Activities           the back stack, bottom first
//   View   ContentView(Activity)                 the activity's content root (what SetContentView set)
//   IReadOnlyList<Dialog> Dialogs                shown dialogs of the foreground activity, topmost last;
//          DialogTitle/DialogMessage/DialogButtons(dialog), DialogContent(dialog), TapDialogButton(dialog, text),
//          SetPickerDate(dialog, date) for a DatePickerDialog
//   IReadOnlyList<string> Toasts                 texts of the toasts shown, in order
//   IReadOnlyList<string> Links                  what implicit intents opened: the Uri of an ActionView intent
//                                                (tel:, http:, market:), else the intent's action
//   double[] Location                           the device's location {latitude, longitude} (for LocationManager), or null
//   int    LocationListeners                     listeners registered for location updates and not removed
//   void   Back()                                the back key, as Instrumentation.SendKeyDownUpSync(Keycode.Back)
//   bool   AppLeft                               the app moved to the back (MoveTaskToBack) or its last activity finished
//   IReadOnlyList<Exception> Errors              exceptions that escaped UI work (a crash on Android)
//   string IdName(int id)                        the Resource.Id name of a view id (null if none)
//   IReadOnlyList<View> Children(View)           a view group's children (empty for a plain view)
//   void   Reset()                               finishes every activity and clears dialogs, toasts, links, errors, listeners
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.Res;
using Android.Views;

namespace Android.App
{
	public static class AndroidHost
	{
		static readonly object gate = new object ();
		static readonly List<Activity> stack = new List<Activity> ();
		static readonly List<Dialog> dialogs = new List<Dialog> ();
		static readonly List<string> toasts = new List<string> ();
		static readonly List<string> links = new List<string> ();
		static Application application;

		internal static Application Application {
			get { lock (gate) return application ?? (application = new Application ()); }
		}

		public static double[] Location { get; set; }

		public static int LocationListeners { get { lock (Android.Locations.LocationManager.Listeners) return Android.Locations.LocationManager.Listeners.Count; } }

		public static bool AppLeft { get; private set; }

		public static bool IsUiThread { get { return UiThread.IsUiThread; } }

		// ---- starting

		public static Type LauncherActivity (Assembly app)
		{
			var types = app.GetTypes ().Where (t => t.GetCustomAttribute<ActivityAttribute> ()?.MainLauncher == true).ToArray ();
			if (types.Length != 1)
				throw new InvalidOperationException ($"{app.GetName ().Name} has {types.Length} activities with MainLauncher = true");
			return types [0];
		}

		public static Type FindActivity (Assembly app, string name)
		{
			return app.GetTypes ().FirstOrDefault (t => typeof (Activity).IsAssignableFrom (t) && (t.FullName == name || t.Name == name))
				?? throw new InvalidOperationException ($"No activity {name} in {app.GetName ().Name}");
		}

		public static void Start (Type activity)
		{
			AppLeft = false;
			ResourceTable.Reset ();
			Post (() => Launch (null, new Intent (Application, activity), -1));
		}

		// ---- UI thread

		public static bool WaitIdle (TimeSpan timeout) { return UiThread.WaitIdle (timeout); }

		public static void RunOnUiThread (Action action) { UiThread.Send (action); }

		public static T RunOnUiThread<T> (Func<T> func) { return UiThread.Send (func); }

		internal static void Post (Action action) { UiThread.Post (action); }

		public static IReadOnlyList<Exception> Errors {
			get { lock (UiThread.Errors) return UiThread.Errors.ToArray (); }
		}

		// ---- what is on screen

		public static Activity Foreground {
			get {
				lock (gate) {
					if (AppLeft || stack.Count == 0)
						return null;
					var top = stack [stack.Count - 1];
					return top.Resumed ? top : null;
				}
			}
		}

		public static IReadOnlyList<Activity> Activities { get { lock (gate) return stack.ToArray (); } }

		public static View ContentView (Activity activity) { return activity.Window.Content; }

		public static IReadOnlyList<Dialog> Dialogs {
			get {
				var fg = Foreground;
				lock (gate) return dialogs.Where (d => d.Owner == null ? fg != null : d.Owner == fg).ToArray ();
			}
		}

		public static string DialogTitle (Dialog dialog) { return dialog.TitleText; }
		public static string DialogMessage (Dialog dialog) { return dialog.MessageText; }
		public static IReadOnlyList<string> DialogButtons (Dialog dialog) { return dialog.ButtonTexts; }
		public static View DialogContent (Dialog dialog) { return dialog.Window.Decor.ChildCount > 0 ? dialog.Window.DecorView : null; }

		// Taps the dialog's button with that text on the UI thread (the handler runs, then the dialog closes).
		public static void TapDialogButton (Dialog dialog, string text) { UiThread.Send (() => dialog.ClickButton (text)); }

		public static void SetPickerDate (Dialog dialog, DateTime date) { UiThread.Send (() => ((DatePickerDialog) dialog).Date = date); }

		public static IReadOnlyList<string> Toasts { get { lock (gate) return toasts.ToArray (); } }
		public static IReadOnlyList<string> Links { get { lock (gate) return links.ToArray (); } }

		internal static void RecordToast (string text) { lock (gate) toasts.Add (text); }

		public static string IdName (int id)
		{
			if (id == 0 || id == View.NoId)
				return null;
			return ResourceTable.TryNameOf (id, out var kind, out var name) && kind == "id" ? name : null;
		}

		public static IReadOnlyList<View> Children (View view)
		{
			return view is ViewGroup g ? g.Children.ToArray () : Array.Empty<View> ();
		}

		internal static void DialogShown (Dialog dialog) { lock (gate) { dialogs.Remove (dialog); dialogs.Add (dialog); } }
		internal static void DialogClosed (Dialog dialog) { lock (gate) dialogs.Remove (dialog); }

		// ---- keys

		public static void Back () { new Instrumentation ().SendKeyDownUpSync (Keycode.Back); }

		// On the UI thread: to the topmost shown dialog, else to the foreground activity.
		internal static void DispatchKey (Keycode key)
		{
			var dialog = Dialogs.LastOrDefault ();
			if (dialog != null) {
				dialog.DispatchKey (key);
				return;
			}
			var activity = Foreground;
			if (activity == null)
				return;
			activity.BackTracking = false;
			int dialogsShown = Dialogs.Count;
			if (!activity.OnKeyDown (key, new KeyEvent (KeyEventActions.Down, key)) && key == Keycode.Back)
				activity.BackTracking = true;
			// A dialog shown on key down takes the focus: the activity's key up comes canceled (no OnBackPressed).
			if (Dialogs.Count > dialogsShown)
				activity.BackTracking = false;
			activity.OnKeyUp (key, new KeyEvent (KeyEventActions.Up, key));
		}

		// ---- activity stack (all on the UI thread)

		internal static void StartActivity (Context from, Intent intent, int requestCode)
		{
			if (intent.Component == null) {
				// An implicit intent opens another app: the device shows what it opened. A link with
				// no scheme (e.g. an empty Uri) has no app to handle it.
				if (intent.Action == Intent.ActionView && intent.Data != null && !intent.Data.ToString ().Contains (':'))
					throw new ActivityNotFoundException ("No Activity found to handle " + intent.Action + " " + intent.Data);
				lock (gate) links.Add (intent.Data?.ToString () ?? intent.Action);
				return;
			}
			Post (() => Launch (from as Activity, intent, requestCode));
		}

		static Activity Top { get { lock (gate) return stack.Count > 0 ? stack [stack.Count - 1] : null; } }

		static void Launch (Activity caller, Intent intent, int requestCode)
		{
			var type = intent.Component;
			if ((intent.Flags & ActivityFlags.ClearTop) != 0) {
				Activity target;
				lock (gate) target = stack.LastOrDefault (a => a.GetType () == type && !a.IsFinishing);
				if (target != null) {
					while (true) {
						var top = Top;
						Destroy (top);
						if (top == target)
							break;
					}
				}
			}
			var prev = Top;
			if (prev != null && prev.Resumed)
				prev.PerformPause ();
			var activity = (Activity) Activator.CreateInstance (type);
			activity.Intent = intent;
			activity.Caller = caller;
			activity.RequestCode = requestCode;
			activity.NoHistory = type.GetCustomAttribute<ActivityAttribute> ()?.NoHistory == true || (intent.Flags & ActivityFlags.NoHistory) != 0;
			lock (gate) stack.Add (activity);
			AppLeft = false;
			activity.Window.Decor.DispatchAttached (true);
			activity.PerformCreate ();
			if (!activity.IsFinishing) {
				activity.PerformStart ();
				activity.PerformResume ();
				FocusFirstField (activity);
			}
			if (prev != null && stack.Contains (prev)) {
				if (prev.Started)
					prev.PerformStop ();
				if (prev.NoHistory)
					Destroy (prev);
			}
		}

		// As the window gets focus in touch mode, the first text field takes the focus.
		static void FocusFirstField (Activity activity)
		{
			if (activity.FocusedView != null || activity.Window.Content == null)
				return;
			View First (View v)
			{
				if (v.Visibility != ViewStates.Visible)
					return null;
				if (v is Android.Widget.EditText && v.Enabled)
					return v;
				return Children (v).Select (First).FirstOrDefault (x => x != null);
			}
			First (activity.Window.Content)?.RequestFocus ();
		}

		internal static void FinishActivity (Activity activity)
		{
			if (!stack.Contains (activity))
				return;
			bool wasTop = activity == Top;
			if (activity.Resumed)
				activity.PerformPause ();
			lock (gate) stack.Remove (activity);
			if (wasTop && !AppLeft) {
				var next = Top;
				if (next != null) {
					next.PerformRestart ();
					next.PerformStart ();
					if (activity.RequestCode >= 0 && activity.Caller == next)
						next.PerformActivityResult (activity.RequestCode, activity.ResultCode, activity.ResultData);
					next.PerformResume ();
				}
			}
			Destroy (activity);
			lock (gate) {
				if (stack.Count == 0)
					AppLeft = true;
			}
		}

		// Stops and destroys an activity and closes its dialogs.
		static void Destroy (Activity activity)
		{
			activity.IsFinishing = true;
			if (activity.Resumed)
				activity.PerformPause ();
			if (activity.Started)
				activity.PerformStop ();
			lock (gate) stack.Remove (activity);
			if (!activity.Destroyed)
				activity.PerformDestroy ();
			foreach (var d in dialogs.Where (d => d.Owner == activity).ToArray ())
				d.Dismiss ();
			activity.Window.Decor.DispatchAttached (false);
		}

		internal static void MoveToBack ()
		{
			var top = Top;
			if (top != null) {
				if (top.Resumed)
					top.PerformPause ();
				if (top.Started)
					top.PerformStop ();
			}
			AppLeft = true;
		}

		public static void Reset ()
		{
			UiThread.Send (() => {
				foreach (var a in Activities.Reverse ())
					Destroy (a);
				lock (gate) {
					dialogs.Clear ();
					toasts.Clear ();
					links.Clear ();
				}
				lock (UiThread.Errors) UiThread.Errors.Clear ();
				lock (Android.Locations.LocationManager.Listeners) Android.Locations.LocationManager.Listeners.Clear ();
				AppLeft = false;
			});
		}
	}
}
