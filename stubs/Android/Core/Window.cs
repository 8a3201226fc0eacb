// Stand-in for Android's android.view Window, WindowManager/Display, KeyEvent/Keycode and MotionEvent: the window
// holds the decor view whose child is the content; the display reports a fixed 480x800 screen at density 1.5.
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
	[Flags]
	public enum WindowManagerFlags
	{
		Fullscreen = 0x400,
		ForceNotFullscreen = 0x800,
	}

	public enum WindowFeatures
	{
		NoTitle = 1,
	}

	[Flags]
	public enum SoftInput
	{
		AdjustUnspecified = 0,
		AdjustResize = 0x10,
		AdjustPan = 0x20,
	}

	public partial class Window : Java.Lang.Object
	{
		readonly ViewGroup decor;

		internal Window (Context context)
		{
			decor = new ViewGroup (context);
		}

		public View DecorView { get { return decor; } }
		internal ViewGroup Decor { get { return decor; } }
		public WindowManagerFlags Flags { get; private set; }
		internal Android.Graphics.Drawables.Drawable Background { get; private set; }

		// The content root: the one child of the decor view.
		internal View Content { get { return decor.GetChildAt (0); } }

		internal void SetContent (View view)
		{
			decor.RemoveAllViews ();
			if (view != null)
				decor.AddView (view);
		}

		public void ClearFlags (WindowManagerFlags flags) { Flags &= ~flags; }
		/// <summary>
		/// This always returns true and stores no feature, and once content is set it throws
		/// InvalidOperationException, where Android throws AndroidRuntimeException.
		/// </summary>
		public bool RequestFeature (WindowFeatures featureId)
		{
			if (decor.ChildCount > 0)
				throw new InvalidOperationException ("requestFeature() must be called before adding content");
			return true;
		}
		public void SetBackgroundDrawableResource (int resId) { Background = new Android.Graphics.Drawables.Drawable (Android.Content.Res.ResourceTable.NameOf (resId)); }
	}

	public interface IWindowManager
	{
		Display DefaultDisplay { get; }
	}

	internal sealed class WindowManager : Java.Lang.Object, IWindowManager
	{
		internal static readonly WindowManager Instance = new WindowManager ();
		public Display DefaultDisplay { get; } = new Display ();
	}

	public partial class Display : Java.Lang.Object
	{
		internal Display () { }

		public void GetSize (Point outSize) { outSize.X = 480; outSize.Y = 800; }

		/// <summary>
		/// Only the width and density are set, so the other fields, such as HeightPixels, keep what
		/// the caller's object held; Android fills them all.
		/// </summary>
		public void GetMetrics (DisplayMetrics outMetrics)
		{
			outMetrics.WidthPixels = 480;
			outMetrics.Density = 1.5f;
		}
	}

	public enum Keycode
	{
		Back = 4,
	}

	public enum KeyEventActions
	{
		Down = 0,
		Up = 1,
	}

	public partial class KeyEvent : Java.Lang.Object
	{
		public KeyEvent (KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public enum MotionEventActions
	{
		Down = 0,
		Up = 1,
		Move = 2,
	}

	public partial class MotionEvent : Java.Lang.Object
	{
		public MotionEvent (MotionEventActions action, float x, float y) { Action = action; X = x; Y = y; }
		public MotionEventActions Action { get; }
		float X, Y;
		public float GetX () { return X; }
		public float GetY () { return Y; }
	}
}
