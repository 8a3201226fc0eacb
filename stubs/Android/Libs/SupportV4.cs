// Stand-in for the Android support library v4 (android.support.v4.app FragmentActivity/Fragment/FragmentManager/
// FragmentTransaction, android.support.v4.view ViewPager/PagerAdapter): a fragment's view is put in its container
// when the transaction commits; the pager shows one page at a time and tells its listener the page selected.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
	public partial class FragmentActivity : Android.App.Activity
	{
		FragmentManager fragmentManager;
		public FragmentManager SupportFragmentManager => fragmentManager ??= new FragmentManager (this);
	}

	public partial class Fragment : Java.Lang.Object
	{
		public Android.Views.View View { get; internal set; }
		public int Id { get; internal set; }
		public string Tag { get; internal set; }

		// The view put in the container when the fragment is added.
		internal virtual Android.Views.View CreateView (Context context) { return null; }
	}

	public partial class FragmentManager : Java.Lang.Object
	{
		readonly Android.App.Activity activity;
		readonly List<Fragment> fragments = new List<Fragment> ();

		internal FragmentManager (Android.App.Activity activity) { this.activity = activity; }

		public FragmentTransaction BeginTransaction () { return new FragmentTransaction (this); }

		public Fragment FindFragmentById (int id)
		{
			return fragments.FindLast (f => f.Id == id);
		}

		internal void Add (int containerViewId, Fragment fragment, string tag)
		{
			fragment.Id = containerViewId;
			fragment.Tag = tag;
			fragment.View = fragment.CreateView (activity);
			if (fragment.View != null)
				activity.FindViewById<ViewGroup> (containerViewId)?.AddView (fragment.View);
			fragments.Add (fragment);
		}
	}

	public partial class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<(int, Fragment, string)> adds = new List<(int, Fragment, string)> ();

		internal FragmentTransaction (FragmentManager manager) { this.manager = manager; }

		public FragmentTransaction Add (int containerViewId, Fragment fragment, string tag)
		{
			adds.Add ((containerViewId, fragment, tag));
			return this;
		}

		public int Commit ()
		{
			// The adds run at once, and a second Commit repeats them, whereas Android schedules
			// the commit for the main thread and throws on a second commit.
			foreach (var (id, fragment, tag) in adds)
				manager.Add (id, fragment, tag);
			return 0;
		}
	}
}

namespace Android.Support.V4.View
{
	using View = Android.Views.View;

	public abstract partial class PagerAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public virtual Java.Lang.Object InstantiateItem (ViewGroup container, int position) { return null; }
		public virtual void DestroyItem (ViewGroup container, int position, Java.Lang.Object @object) { }
		public abstract bool IsViewFromObject (View view, Java.Lang.Object @object);
	}

	public partial class ViewPager : ViewGroup
	{
		public interface IOnPageChangeListener
		{
			void OnPageScrollStateChanged (int state);
			void OnPageScrolled (int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected (int position);
		}

		PagerAdapter adapter;
		IOnPageChangeListener listener;
		int current;
		int shownPosition = -1;
		Java.Lang.Object shownItem;

		public ViewPager (Context context) : base (context) { }
		public ViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public PagerAdapter Adapter {
			get { return adapter; }
			set {
				HidePage ();
				adapter = value;
				current = 0;
				ShowPage ();
			}
		}

		public int CurrentItem {
			get { return current; }
			set { SetCurrentItem (value, true); }
		}

		public void SetOnPageChangeListener (IOnPageChangeListener listener) { this.listener = listener; }

		public void SetCurrentItem (int item, bool smoothScroll)
		{
			if (adapter == null || adapter.Count == 0)
				return;
			item = System.Math.Max (0, System.Math.Min (item, adapter.Count - 1));
			if (item == current && shownPosition == item)
				return;
			current = item;
			HidePage ();
			ShowPage ();
			// Only OnPageSelected is called and smoothScroll is ignored, whereas Android also
			// reports scroll progress and state.
			listener?.OnPageSelected (item);
		}

		// The page on screen: the adapter puts its view in this pager.
		void ShowPage ()
		{
			if (adapter == null || adapter.Count == 0)
				return;
			shownItem = adapter.InstantiateItem (this, current);
			shownPosition = current;
		}

		void HidePage ()
		{
			if (adapter != null && shownPosition >= 0)
				adapter.DestroyItem (this, shownPosition, shownItem);
			shownPosition = -1;
			shownItem = null;
		}
	}
}
