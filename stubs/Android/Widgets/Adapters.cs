// Stand-in for Android's adapters (android.widget.Adapter/ListAdapter/SpinnerAdapter, BaseAdapter, ArrayAdapter):
// an adapter gives the views of its rows and tells the lists showing it when its data changed.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public interface IAdapter
	{
		int Count { get; }
		Java.Lang.Object GetItem (int position);
		long GetItemId (int position);
		View GetView (int position, View convertView, ViewGroup parent);
		int GetItemViewType (int position);
		int ViewTypeCount { get; }
	}

	public interface IListAdapter : IAdapter
	{
	}

	public interface ISpinnerAdapter : IAdapter
	{
	}

	public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		protected BaseAdapter () { }

		// Raised by NotifyDataSetChanged, for the lists showing this adapter.
		internal event Action DataSetChanged;

		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem (int position);
		public abstract long GetItemId (int position);
		public abstract View GetView (int position, View convertView, ViewGroup parent);
		public virtual int GetItemViewType (int position) { return 0; }
		public virtual int ViewTypeCount { get { return 1; } }

		public virtual void NotifyDataSetChanged () { DataSetChanged?.Invoke (); }
	}

	public abstract partial class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this [int position] { get; }

		public override Java.Lang.Object GetItem (int position)
		{
			object item = this [position];
			return item as Java.Lang.Object ?? (item == null ? null : new Java.Lang.Object { Value = item });
		}
	}

	public partial class ArrayAdapter : BaseAdapter
	{
		readonly Context context;
		readonly int resource;
		readonly int textViewResourceId;
		readonly object[] objects;

		protected ArrayAdapter (Context context, int resource, int textViewResourceId, object[] objects)
		{
			this.context = context;
			this.resource = resource;
			this.textViewResourceId = textViewResourceId;
			this.objects = objects ?? new object[0];
		}

		/// <summary>
		/// Only kept in this stub: no drop-down view is built from it, while Android's ArrayAdapter
		/// inflates this layout in getDropDownView.
		/// </summary>
		public int DropDownViewResource { get; private set; }

		public void SetDropDownViewResource (int resource) { DropDownViewResource = resource; }

		public override int Count => objects.Length;

		public override Java.Lang.Object GetItem (int position)
		{
			var item = objects[position];
			return item as Java.Lang.Object ?? new Java.Lang.Object { Value = item };
		}

		public override long GetItemId (int position) { return position; }

		// The row layout with the item's text in its TextView.
		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? ((LayoutInflater) context.GetSystemService (Context.LayoutInflaterService)).Inflate (resource, parent, false);
			var textView = textViewResourceId == 0 ? view as TextView : view.FindViewById<TextView> (textViewResourceId);
			// A null item gives empty text in this stub, unlike Android's ArrayAdapter, which
			// throws when it calls toString on it.
			textView.Text = objects[position]?.ToString ();
			return view;
		}
	}

	public partial class ArrayAdapter<T> : ArrayAdapter
	{
		public ArrayAdapter (Context context, int resource, int textViewResourceId, T[] objects)
			: base (context, resource, textViewResourceId, objects == null ? null : Array.ConvertAll (objects, o => (object) o))
		{
		}
	}
}
