// Stand-in for Android's android.view.ViewGroup (with LayoutParams, MarginLayoutParams): an ordered list of child views.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
	public enum DescendantFocusability
	{
		BeforeDescendants = 0x20000,
		AfterDescendants = 0x40000,
		BlockDescendants = 0x60000,
	}

	public partial class ViewGroup : View
	{
		readonly List<View> children = new List<View> ();

		public ViewGroup (Context context) : base (context) { }
		public ViewGroup (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ViewGroup (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle) { }
		protected ViewGroup (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }

		public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

		public int ChildCount { get { return children.Count; } }

		public View GetChildAt (int index)
		{
			return index >= 0 && index < children.Count ? children [index] : null;
		}

		public virtual void AddView (View child) { AddView (child, -1); }

		public virtual void AddView (View child, int index)
		{
			if (child.Parent != null)
				throw new InvalidOperationException ("The specified child already has a parent. You must call removeView() on the child's parent first.");
			// An index past the end is appended here, whereas Android appends only for a negative
			// index and throws IndexOutOfBoundsException for one past the end.
			if (index < 0 || index > children.Count)
				children.Add (child);
			else
				children.Insert (index, child);
			child.Parent = this;
			if (IsAttached)
				child.DispatchAttached (true);
		}

		public virtual void AddView (View child, LayoutParams @params)
		{
			child.LayoutParameters = @params;
			AddView (child);
		}

		public virtual void RemoveView (View view)
		{
			if (children.Remove (view)) {
				view.Parent = null;
				view.DispatchAttached (false);
			}
		}

		public virtual void RemoveAllViews ()
		{
			foreach (var v in children.ToArray ())
				RemoveView (v);
		}

		// The children in order (for the device's screen and tests).
		internal IReadOnlyList<View> Children { get { return children; } }

		internal override View FindViewTraversal (int id)
		{
			if (id != 0 && Id == id)
				return this;
			foreach (var child in children.ToArray ()) {
				var v = child.FindViewTraversal (id);
				if (v != null)
					return v;
			}
			return null;
		}

		internal override void DispatchAttached (bool attached)
		{
			if (IsAttached == attached)
				return;
			base.DispatchAttached (attached);
			foreach (var child in children.ToArray ())
				child.DispatchAttached (attached);
		}

		public partial class LayoutParams : Java.Lang.Object
		{
			public const int FillParent = -1;
			public const int MatchParent = -1;
			public const int WrapContent = -2;

			public LayoutParams (int width, int height) { Width = width; Height = height; }
			public LayoutParams (LayoutParams source) : this (source.Width, source.Height) { }

			public int Width { get; set; }
			public int Height { get; set; }
		}

		public partial class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams (int width, int height) : base (width, height) { }
			/// <summary>
			/// Margins are never copied, even from a MarginLayoutParams source, while Android has a
			/// separate MarginLayoutParams overload that copies them.
			/// </summary>
			public MarginLayoutParams (LayoutParams source) : base (source) { }

			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }

			public void SetMargins (int left, int top, int right, int bottom)
			{
				LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom;
			}
		}
	}
}
