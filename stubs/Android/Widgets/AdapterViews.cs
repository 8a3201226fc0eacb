// Stand-in for Android's android.widget.AdapterView, AbsListView, ListView, AbsSpinner and Spinner: a list asks its
// adapter for each row's view (again after NotifyDataSetChanged) and keeps the rows as its children; the device
// picks a row (PerformItemClick) or scrolls to the end (ScrollToEnd), which raise the events the app listens to.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
	public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

	public abstract partial class AdapterView : ViewGroup
	{
		IAdapter adapter;
		protected bool rowsValid;

		protected AdapterView (Context context) : base (context) { }
		protected AdapterView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		public int SelectedItemPosition { get; protected set; } = -1;
		public int FirstVisiblePosition { get; protected set; }
		public int LastVisiblePosition { get; protected set; }

		public Java.Lang.Object SelectedItem =>
			adapter != null && SelectedItemPosition >= 0 && SelectedItemPosition < adapter.Count ? adapter.GetItem (SelectedItemPosition) : null;

		// Rows from the adapter, plus footers for a list.
		public virtual int Count => adapter?.Count ?? 0;

		public abstract void SetSelection (int position);

		// The adapter behind the typed Adapter properties of the subclasses.
		protected IAdapter RawAdapter {
			get { return adapter; }
			set {
				if (adapter is BaseAdapter old)
					old.DataSetChanged -= OnDataSetChanged;
				adapter = value;
				if (adapter is BaseAdapter b)
					b.DataSetChanged += OnDataSetChanged;
				OnDataSetChanged ();
			}
		}

		// Android lays out again after the current UI work: the rows are asked for then.
		void OnDataSetChanged ()
		{
			rowsValid = false;
			Post (() => Layout ());
		}

		// The device picks row `position`: a list reports the click; a spinner selects the row.
		public virtual void PerformItemClick (int position)
		{
			var rows = GetRows ();
			var view = position < rows.Count ? rows[position] : null;
			ItemClick?.Invoke (this, new ItemClickEventArgs (this, view, position, position));
		}

		protected void RaiseItemSelected (int position)
		{
			var rows = GetRows ();
			var view = position >= 0 && position < rows.Count ? rows[position] : null;
			ItemSelected?.Invoke (this, new ItemSelectedEventArgs (this, view, position, position));
		}

		// The rows' views as the device reads them (asked from the adapter when its data changed).
		public IReadOnlyList<View> GetRows ()
		{
			Layout ();
			var rows = new List<View> ();
			for (int i = 0; i < ChildCount; i++)
				rows.Add (GetChildAt (i));
			return rows;
		}

		protected virtual void Layout ()
		{
			if (rowsValid)
				return;
			rowsValid = true;
			RemoveAllViews ();
			int count = adapter?.Count ?? 0;
			for (int i = 0; i < count; i++)
				AddView (adapter.GetView (i, null, this));
			AddExtraRows ();
			FirstVisiblePosition = 0;
			LastVisiblePosition = Math.Max (0, Count - 1);
		}

		protected virtual void AddExtraRows () { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemSelectedEventArgs : EventArgs
		{
			public ItemSelectedEventArgs (AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}
	}

	public abstract partial class AbsListView : AdapterView
	{
		protected AbsListView (Context context) : base (context) { }
		protected AbsListView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;

		// The device drags the list up to its last row and lets go: the touch goes to OnTouchEvent, then the list
		// reports it came to rest with the last row visible.
		public void ScrollToEnd ()
		{
			Layout ();
			OnTouchEvent (new MotionEvent (MotionEventActions.Down, 0, 500));
			OnTouchEvent (new MotionEvent (MotionEventActions.Up, 0, 100));
			LastVisiblePosition = Math.Max (0, Count - 1);
			ScrollStateChanged?.Invoke (this, new ScrollStateChangedEventArgs (this, ScrollState.Idle));
		}

		public new partial class LayoutParams : ViewGroup.LayoutParams
		{
			public LayoutParams (int width, int height) : base (width, height) { }
		}

		public class ScrollStateChangedEventArgs : EventArgs
		{
			public ScrollStateChangedEventArgs (AbsListView view, ScrollState scrollState) { View = view; ScrollState = scrollState; }
			public AbsListView View { get; }
			public ScrollState ScrollState { get; }
		}
	}

	public partial class ListView : AbsListView
	{
		readonly List<View> footers = new List<View> ();

		public ListView (Context context) : base (context) { }
		public ListView (Context context, IAttributeSet attrs) : base (context, attrs) { }
		public ListView (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs) { }
		protected ListView (IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base (null) { }

		public IListAdapter Adapter {
			get { return (IListAdapter) RawAdapter; }
			set { RawAdapter = value; }
		}

		public int DividerHeight { get; set; }

		public override int Count => base.Count + footers.Count;

		public void AddFooterView (View v)
		{
			footers.Add (v);
			rowsValid = false;
		}

		public bool RemoveFooterView (View v)
		{
			rowsValid = false;
			return footers.Remove (v);
		}

		protected override void AddExtraRows ()
		{
			foreach (var f in footers)
				AddView (f);
		}

		public override void SetSelection (int position) { SetSelectionFromTop (position, 0); }

		public void SetSelectionFromTop (int position, int y)
		{
			FirstVisiblePosition = Math.Max (0, Math.Min (position, Count - 1));
		}
	}

	public abstract partial class AbsSpinner : AdapterView
	{
		int notifiedPosition = -1;

		protected AbsSpinner (Context context) : base (context) { }
		protected AbsSpinner (Context context, IAttributeSet attrs) : base (context, attrs) { }

		// A new adapter selects its first row; ItemSelected follows at the next layout, as on Android.
		public ISpinnerAdapter Adapter {
			get { return (ISpinnerAdapter) RawAdapter; }
			set {
				notifiedPosition = -1;
				SelectedItemPosition = value != null && value.Count > 0 ? 0 : -1;
				RawAdapter = value;
			}
		}

		public override void SetSelection (int position)
		{
			SelectedItemPosition = position;
			Post (CheckSelectionChanged);
		}

		// The device picks row `position` of the open drop-down.
		public override void PerformItemClick (int position)
		{
			SelectedItemPosition = position;
			CheckSelectionChanged ();
		}

		protected override void Layout ()
		{
			bool stale = !rowsValid;
			base.Layout ();
			if (stale)
				CheckSelectionChanged ();
		}

		void CheckSelectionChanged ()
		{
			if (SelectedItemPosition == notifiedPosition || SelectedItemPosition < 0)
				return;
			notifiedPosition = SelectedItemPosition;
			RaiseItemSelected (SelectedItemPosition);
		}
	}

	public partial class Spinner : AbsSpinner
	{
		public Spinner (Context context) : base (context) { }
		public Spinner (Context context, IAttributeSet attrs) : base (context, attrs) { }
	}
}
