/*
 * Holds the state of a number wheel: an adapter of items, the current item index and whether
 * indices outside the adapter's range wrap around. SetCurrentItem is the only method that changes
 * the index: it checks the index against the adapter's count, wraps or drops it, and then notifies
 * the listeners added through AddChangingListener with the old and new index. GetCurrentItemText
 * reads the current index back through the adapter.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace BelneTec.Components.MonoDroid.WheelControllers
{
	/// <summary>
	/// 數字滾輪：保存 adapter、目前項目、是否循環與上下/中間圖片；
	/// 目前項目改變時通知 AddChangingListener 加入的 listener。
	/// </summary>
	public class WheelView : View
	{
		/// <summary>
		/// 文字位移 (高密度螢幕用)
		/// </summary>
		public int _intS;
		/// <summary>
		/// 中間選取框的圖片
		/// </summary>
		public int _CenterDrawable;

		int topDrawable;
		int downDrawable;
		bool isCyclic;
		/// <summary>
		/// Starts at 0 and is left as it is by SetAdapter, so after a smaller adapter is set,
		/// GetCurrentItemText can give null until SetCurrentItem moves it into range.
		/// </summary>
		int currentItem;
		NumberWheelAdapter adapter;
		List<OnWheelChangedListener> changingListeners = new List<OnWheelChangedListener> ();

		public WheelView (Context context)
			: base (context)
		{
		}

		public WheelView (Context context, IAttributeSet attrs)
			: base (context, attrs)
		{
		}

		public void SetTopDraw (int resId)
		{
			topDrawable = resId;
		}

		public void SetDownDrawable (int resId)
		{
			downDrawable = resId;
		}

		public void SetCyclic (bool isCyclic)
		{
			this.isCyclic = isCyclic;
		}

		public void SetAdapter (NumberWheelAdapter adapter)
		{
			this.adapter = adapter;
		}

		public NumberWheelAdapter GetAdapter ()
		{
			return adapter;
		}

		public void AddChangingListener (OnWheelChangedListener listener)
		{
			changingListeners.Add (listener);
		}

		public int GetCurrentItem ()
		{
			return currentItem;
		}

		/// <summary>
		/// 目前項目的文字
		/// </summary>
		public string GetCurrentItemText ()
		{
			return adapter == null ? null : adapter.GetItem (currentItem);
		}

		/// <summary>
		/// 超出範圍時：循環滾輪繞回，否則不變。項目改變時通知 listener。
		/// </summary>
		public void SetCurrentItem (int index)
		{
			// With no adapter, or with an adapter whose max is below its min, every index is
			// ignored and no listener is called.
			if (adapter == null || adapter.GetItemsCount () <= 0)
				return;
			int count = adapter.GetItemsCount ();
			if (index < 0 || index >= count) {
				if (!isCyclic)
					return;
				// Maps any integer into 0..count-1, negatives included; with count 10, -1 gives
				// ((-1 % 10) + 10) % 10 = 9 and 12 gives (2 + 10) % 10 = 2.
				index = ((index % count) + count) % count;
			}
			if (index == currentItem)
				return;
			int old = currentItem;
			currentItem = index;
			// Listeners run in the order they were added, and one added twice is called twice.
			foreach (var listener in changingListeners)
				listener.onChanged (this, old, currentItem);
		}
	}
}
