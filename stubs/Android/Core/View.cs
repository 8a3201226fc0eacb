// Stand-in for Android's android.view.View: keeps id, visibility, enabled/clickable, tag, layout parameters and its
// parent; raises Click/FocusChange/KeyPress when the device acts on it; no measuring or drawing beyond fixed sizes.
//
// Contract between the layout inflater (Core/LayoutInflater.cs) and the view classes:
// - The inflater creates each element's view by reflection through its (Context, IAttributeSet) constructor:
//   tag "X" -> Android.Widget.X, Android.Views.X or Android.Webkit.X; tag "a.b.C" -> the class of that full name.
// - IAttributeSet.GetAttributeValue(View.AndroidNs, "name") gives the raw XML value of android:name, except that a
//   "@string/x" value is given as the string itself. GetAttributeResourceValue(View.AndroidNs, "name", 0) gives
//   the id of a "@kind/x" reference (e.g. android:id="@+id/x" -> Resource.Id.x).
// - View(Context, IAttributeSet) reads android:id and android:visibility ("visible" | "invisible" | "gone").
//   Subclasses read their own attributes in their (Context, IAttributeSet) constructor (TextView: android:text,
//   android:hint). Custom views that pass only the Context to their base still get their id and visibility:
//   the inflater sets Id and Visibility after construction when the view did not.
// - The inflater adds the children of an element to the ViewGroup it made through AddView(View), in order,
//   and calls OnFinishInflate() on each view once its children are added.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public enum ViewStates
	{
		Visible = 0,
		Invisible = 4,
		Gone = 8,
	}

	public partial class View : Java.Lang.Object
	{
		internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
		public const int NoId = -1;

		readonly Context context;
		readonly IBinder windowToken = new Binder ();

		public View (Context context) { this.context = context; }

		public View (Context context, IAttributeSet attrs) : this (context)
		{
			ApplyViewAttributes (attrs);
		}

		public View (Context context, IAttributeSet attrs, int defStyle) : this (context, attrs) { }

		protected View (IntPtr javaReference, JniHandleOwnership transfer) { }

		// android:id and android:visibility of a layout element.
		internal void ApplyViewAttributes (IAttributeSet attrs)
		{
			if (attrs == null)
				return;
			int id = attrs.GetAttributeResourceValue (AndroidNs, "id", 0);
			if (id != 0 && Id == 0)
				Id = id;
			var visibility = attrs.GetAttributeValue (AndroidNs, "visibility");
			if (visibility == "gone")
				Visibility = ViewStates.Gone;
			else if (visibility == "invisible")
				Visibility = ViewStates.Invisible;
		}

		public Context Context { get { return context; } }
		public Resources Resources { get { return (context ?? AndroidHost.Application).Resources; } }

		public virtual int Id { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Clickable { get; set; }
		public virtual Java.Lang.Object Tag { get; set; }
		public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
		public ViewGroup Parent { get; internal set; }
		public IBinder WindowToken { get { return windowToken; } }
		public bool IsFocused { get; private set; }

		// No layout pass: the sizes are fixed (nothing is drawn).
		public int Top { get; set; }
		public int Bottom { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int ScrollX { get; set; }
		public int ScrollY { get; set; }
		public int MeasuredHeight { get; private set; }

		// A view measures as its layout parameters' height, else a row's height.
		public void Measure (int widthMeasureSpec, int heightMeasureSpec)
		{
			var lp = LayoutParameters;
			MeasuredHeight = lp != null && lp.Height > 0 ? lp.Height : 48;
		}

		// The background set last (a colour, drawable or drawable resource), for the device and tests.
		public object Background { get; private set; }
		public virtual void SetBackgroundColor (Color color) { Background = color; }
		public virtual void SetBackgroundDrawable (Drawable d) { Background = d; }
		public virtual void SetBackgroundResource (int resid) { Background = new Drawable (ResourceTable.NameOf (resid)); }

		EventHandler click;
		// Adding a handler makes the view clickable, as setOnClickListener does.
		public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<KeyEventArgs> KeyPress;

		public virtual bool PerformClick ()
		{
			var handler = click;
			if (handler == null)
				return false;
			handler (this, EventArgs.Empty);
			return true;
		}

		// True when the view has Click handlers (the device lists such views as tappable).
		internal bool HasClickHandler { get { return click != null; } }

		public bool RequestFocus ()
		{
			if (!IsFocused) {
				var activity = context as Activity;
				activity?.FocusedView?.ClearFocus ();
				IsFocused = true;
				if (activity != null)
					activity.FocusedView = this;
				OnFocusChanged (true);
			}
			return true;
		}

		public virtual void ClearFocus ()
		{
			if (!IsFocused)
				return;
			IsFocused = false;
			if (context is Activity activity && activity.FocusedView == this)
				activity.FocusedView = null;
			OnFocusChanged (false);
		}

		void OnFocusChanged (bool hasFocus)
		{
			FocusChange?.Invoke (this, new FocusChangeEventArgs (hasFocus));
		}

		internal bool DispatchKey (Keycode keyCode, KeyEvent e)
		{
			var handler = KeyPress;
			if (handler == null)
				return false;
			var args = new KeyEventArgs (keyCode, e);
			handler (this, args);
			return args.Handled;
		}

		public View FindViewById (int id)
		{
			return FindViewTraversal (id);
		}

		public T FindViewById<T> (int id) where T : View
		{
			return (T) FindViewTraversal (id);
		}

		internal virtual View FindViewTraversal (int id)
		{
			return id != 0 && Id == id ? this : null;
		}

		public virtual bool OnTouchEvent (MotionEvent e) { return false; }
		protected virtual void OnDraw (Canvas canvas) { }
		protected virtual void OnDetachedFromWindow () { }
		protected virtual void OnAttachedToWindow () { }
		protected virtual void OnScrollChanged (int l, int t, int oldl, int oldt) { }
		protected virtual void OnFinishInflate () { }

		internal void FinishInflate () { OnFinishInflate (); }

		// Attached: the view is in the content of an activity or a showing dialog.
		internal bool IsAttached { get; private set; }

		internal virtual void DispatchAttached (bool attached)
		{
			if (IsAttached == attached)
				return;
			IsAttached = attached;
			if (attached)
				OnAttachedToWindow ();
			else
				OnDetachedFromWindow ();
		}

		public void Invalidate ()
		{
			if (IsAttached)
				OnDraw (new Canvas ());
		}

		// Thread-safe: the view is drawn again (OnDraw) on the UI thread.
		public void PostInvalidate ()
		{
			AndroidHost.Post (Invalidate);
		}

		public bool Post (Action action)
		{
			AndroidHost.Post (action);
			return true;
		}

		public partial class KeyEventArgs : EventArgs
		{
			public KeyEventArgs (Keycode keyCode, KeyEvent e) { KeyCode = keyCode; Event = e; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
			public bool Handled { get; set; } = true;
		}

		public partial class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs (bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}
	}
}
