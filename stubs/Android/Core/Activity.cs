// Stand-in for Android's android.app.Activity (with ActivityAttribute, Result, Application and Instrumentation): the
// lifecycle callbacks are run by the host (Host.cs) as the activity is started, covered, resumed and finished; the
// window holds the content made by SetContentView.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result
	{
		Canceled = 0,
		Ok = -1,
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed partial class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	public partial class Application : ContextWrapper
	{
		/// <summary>
		/// Gives the application itself, whereas on Android an Application's base context is the
		/// separate context object it wraps.
		/// </summary>
		public override Context BaseContext { get { return this; } }
	}

	public partial class Instrumentation : Java.Lang.Object
	{
		// Sends the key to the foreground window (dialog or activity) on the UI thread and waits until it is handled.
		public void SendKeyDownUpSync (Keycode key)
		{
			UiThread.Send (() => AndroidHost.DispatchKey (key));
		}
	}

	public partial class Activity : ContextWrapper
	{
		Window window;
		readonly Dictionary<int, Dialog> managedDialogs = new Dictionary<int, Dialog> ();

		// Kept by the host.
		internal Activity Caller;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal bool NoHistory;
		internal bool Resumed, Started, Destroyed;
		internal bool BackTracking;
		internal View FocusedView;

		public Intent Intent { get; set; }
		public bool IsFinishing { get; internal set; }

		public Window Window { get { return window ?? (window = new Window (this)); } }
		public IWindowManager WindowManager { get { return Android.Views.WindowManager.Instance; } }
		public LayoutInflater LayoutInflater { get { return new LayoutInflater (this); } }
		public View CurrentFocus { get { return FocusedView; } }

		public virtual void SetContentView (int layoutResID)
		{
			SetContentView (LayoutInflater.Inflate (layoutResID, null));
		}

		public virtual void SetContentView (View view)
		{
			Window.SetContent (view);
		}

		public View FindViewById (int id) { return Window.DecorView.FindViewById (id); }
		public T FindViewById<T> (int id) where T : View { return Window.DecorView.FindViewById<T> (id); }

		protected virtual void OnCreate (Bundle savedInstanceState) { }
		protected virtual void OnStart () { }
		protected virtual void OnRestart () { }
		protected virtual void OnResume () { }
		protected virtual void OnPause () { }
		protected virtual void OnStop () { }
		protected virtual void OnDestroy () { }
		protected virtual void OnActivityResult (int requestCode, Result resultCode, Intent data) { }
		protected virtual Dialog OnCreateDialog (int id) { return null; }

		/// <summary>
		/// savedInstanceState is always null here, whereas Android passes the saved Bundle when an
		/// activity is recreated.
		/// </summary>
		internal void PerformCreate () { OnCreate (null); }
		internal void PerformStart () { Started = true; OnStart (); }
		internal void PerformRestart () { OnRestart (); }
		internal void PerformResume () { Resumed = true; OnResume (); }
		internal void PerformPause () { Resumed = false; OnPause (); }
		internal void PerformStop () { Started = false; OnStop (); }
		internal void PerformDestroy () { Destroyed = true; OnDestroy (); }
		internal void PerformActivityResult (int requestCode, Result resultCode, Intent data) { OnActivityResult (requestCode, resultCode, data); }

		// Back: tracked on key down, handled as OnBackPressed on key up (as Android's default key handling does).
		public virtual bool OnKeyDown (Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back) {
				BackTracking = true;
				return true;
			}
			return false;
		}

		public virtual bool OnKeyUp (Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back && BackTracking) {
				BackTracking = false;
				OnBackPressed ();
				return true;
			}
			return false;
		}

		public virtual void OnBackPressed ()
		{
			Finish ();
		}

		public virtual void Finish ()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			AndroidHost.Post (() => AndroidHost.FinishActivity (this));
		}

		public void SetResult (Result resultCode) { SetResult (resultCode, null); }

		public void SetResult (Result resultCode, Intent data)
		{
			ResultCode = resultCode;
			ResultData = data;
		}

		public void StartActivityForResult (Intent intent, int requestCode)
		{
			AndroidHost.StartActivity (this, intent, requestCode);
		}

		public void StartActivityForResult (Type activityType, int requestCode)
		{
			StartActivityForResult (new Intent (this, activityType), requestCode);
		}

		/// <summary>
		/// nonRoot is ignored and the result is always true; on Android, passing false moves the
		/// task only when this activity is the task's root, and the call returns false otherwise.
		/// </summary>
		public bool MoveTaskToBack (bool nonRoot)
		{
			AndroidHost.Post (AndroidHost.MoveToBack);
			return true;
		}

		public void RunOnUiThread (Action action)
		{
			if (UiThread.IsUiThread)
				action ();
			else
				UiThread.Post (action);
		}

		/// <summary>
		/// A dialog created once is reused on later calls without any OnPrepareDialog step, which
		/// Android runs before each showing.
		/// </summary>
		public void ShowDialog (int id)
		{
			if (!managedDialogs.TryGetValue (id, out var dialog)) {
				dialog = OnCreateDialog (id);
				if (dialog == null)
					return;
				managedDialogs [id] = dialog;
			}
			dialog.Show ();
		}
	}
}
