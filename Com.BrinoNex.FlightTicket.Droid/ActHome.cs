/*
 * Serves as the app's home screen: OnCreate finds the views, sets up the shared image loader and
 * loading dialog, and hooks up the tile click handlers. OnStart loads promotions and banners and
 * then either builds the auto-scrolling banner pager with its indicator dots or shows a static
 * image instead. OnResume and OnStop start and stop the pager's scrolling. Some tiles open an
 * activity directly. The others first fetch data while the shared loadingMV is shown, pass the
 * data as a JSON string extra in the shared intent field, and report any failure through
 * FlightTicketFun.ErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Timers;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;

using Com.Nostra13.Universalimageloader.Core;
using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Cache;
using Com.Nostra13.Universalimageloader.Cache.Disc.Impl;
using Com.Nostra13.Universalimageloader.Cache.Memory.Impl;
using Com.Nostra13.Universalimageloader.Core.Listener;

using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using BelneTec.Components.DroidUtil;
using Newtonsoft.Json;


namespace Com.BrinoNex.FlightTicket.Droid
{
	[Activity(Label = "@string/app_name", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class ActHome : BaseActivity
	{
		/// <summary>
		/// Reused by GoRetailRun, LayoutUse_Click and GoMoreRun; each assigns a fresh Intent before
		/// filling it, so no extras carry over between launches.
		/// </summary>
		private Intent intent;

		/// <summary>
		/// 商店
		/// </summary>
		private LinearLayout LayoutStore;

		/// <summary>
		/// One dialog instance shared by every loading handler: SetStart before awaiting, SetStop
		/// on both the success and the failure path. It is dismissed in OnDestroy.
		/// </summary>
		private LoadingMonthView loadingMV;

		#region vp
		private AutoScrollViewPager autoVP;
		private LinearLayout layout_banner;
		/// <summary>
		/// Filled in OnStart for the banner adapter and overwritten in LayoutUse_Click, so the
		/// adapter and the member screen may see different fetches.
		/// </summary>
		private List<PromoteModel> PromoteData;
		/// <summary>
		/// Fallback image, shown only when no banner data comes back.
		/// </summary>
		private ImageView img_index;

		#endregion


		protected async override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// Create your application here
			SetContentView(Resource.Layout.Layout1);

			var LayoutTicket = FindViewById<LinearLayout>(Resource.Id.LayoutTicket);
			LayoutStore = FindViewById<LinearLayout>(Resource.Id.LayoutStore);
			var LayoutTrip = FindViewById<LinearLayout>(Resource.Id.LayoutTrip);
			var LayoutUse = FindViewById<LinearLayout>(Resource.Id.LayoutUse);
			var LayoutMore = FindViewById<LinearLayout>(Resource.Id.LayoutMore);
			var LayoutService = FindViewById<LinearLayout>(Resource.Id.LayoutService);
			#region vp
			layout_banner = FindViewById<LinearLayout>(Resource.Id.layout_banner);
			autoVP = FindViewById<AutoScrollViewPager>(Resource.Id.view_pager);
			img_index = FindViewById<ImageView>(Resource.Id.img_index);
			#endregion

			// When the base class flag is false, an alert is shown. Setup below still continues
			// while it is open.
			if (!IsBackGroudWork)
			{
				var Alert = new BelneTec.Components.DroidUtil.AlertEmploy(this);
				Alert.AlertMegEven(this.Resources.GetString(Resource.String.Title), this.Resources.GetString(Resource.String.save_pic), "確認", "");
			}

			var image = Com.Nostra13.Universalimageloader.Core.ImageLoader.Instance;

			// The loadfail drawable covers loading, empty URIs and failures alike. Rgb565 stores 2
			// bytes per pixel instead of 4, halving bitmap memory at the cost of alpha.
			var options = new Com.Nostra13.Universalimageloader.Core.DisplayImageOptions.Builder()
				.ShowStubImage(Resource.Drawable.loadfail)
				.ShowImageForEmptyUri(Resource.Drawable.loadfail)
				.ShowImageOnFail(Resource.Drawable.loadfail).CacheInMemory(true).CacheOnDisk(true)
				.BitmapConfig(Android.Graphics.Bitmap.Config.Rgb565).Build();

			var config = new Com.Nostra13.Universalimageloader.Core.ImageLoaderConfiguration.Builder(this.ApplicationContext)
				.DefaultDisplayImageOptions(options)
				.MemoryCacheExtraOptions(480, 800) // max width, max height，即保存的每个缓存文件的最大长宽
				.DiskCacheSize(200 * 1024 * 1024)
				.DenyCacheImageMultipleSizesInMemory()
				.DiscCache(new UnlimitedDiscCache(this.CacheDir)) // 自定义缓存路径
				.MemoryCacheSize(50 * 1024 * 1024) // 内存缓存的最大值
				.MemoryCache(new WeakMemoryCache()) // 缓存方式
				.Build();
			image.Init(config);

			// Created once per activity and tied back to it through _activity. The
			// SetLoading/SetStop pair leaves it prepared but not showing until a click handler
			// calls SetStart.
			loadingMV = new LoadingMonthView(BaseContext);

			loadingMV._activity = this;
			loadingMV.SetLoading();
			loadingMV.SetStop();

			LayoutTicket.Click += LayoutTicket_Click;
			LayoutStore.Click += LayoutStore_Click;
			LayoutTrip.Click += LayoutTrip_Click;
			LayoutUse.Click += LayoutUse_Click;
			LayoutMore.Click += LayoutMore_Click;
			LayoutService.Click += LayoutService_Click;
		}

		/// <summary>
		/// Runs on every return to the foreground, so banners and promotions are re-fetched each
		/// time, and the indicator strip must be cleared before it is rebuilt.
		/// </summary>
		protected async override void OnStart()
		{
			base.OnStart();

			#region vp
			string OrderType = "3";		//1:起飛地 2:目的地 3:全部
			PromoteData = await LionPromoteRespository.GetValidPromotions(System.DateTime.Now, EnumProductNumber.飛機票服務平台_行動應用, "");
			List<BannerModel> BannerData = await LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.飛機票服務平台_行動應用,OrderType);

			// A null or empty list falls through to the static image branch.
			if (BannerData != null && BannerData.Count != 0)
			{
				// Stays empty when there is a single banner, so the page listener then gets no
				// indicator views to update.
				List<ImageView> views = new List<ImageView>();
				if (BannerData.Count > 1)
				{
					layout_banner.RemoveAllViews();
					layout_banner.Visibility = ViewStates.Visible;
					// For 3 banners this adds three dots tagged 0, 1 and 2. Dot 0 shows the open
					// icon and the other two the closed icon.
					for (int i = 0; i < BannerData.Count; i++)
					{
						ImageView view = new ImageView(this);
						view.Tag = i;
						if (i == 0)
						{
							view.SetImageResource(Resource.Drawable.ic_banner_open);
						}
						else
						{
							view.SetImageResource(Resource.Drawable.ic_banner_close);
						}
						view.SetScaleType(ImageView.ScaleType.FitXy);
						views.Add(view);
						layout_banner.AddView(view);
					}
				}
				else
				{
					layout_banner.RemoveAllViews();
					layout_banner.Visibility = ViewStates.Gone;
				}
				// OrderIndex is a string compared as an int, so "2" sorts before "10". A value
				// that is not a number makes int.Parse throw FormatException.
				var SortBanner = BannerData.OrderBy(p => int.Parse(p.OrderIndex)).ToList();

				img_index.Visibility = ViewStates.Gone;
				autoVP.Visibility = ViewStates.Visible;
				// The adapter receives the sorted banners together with the promotion list fetched
				// just above.
				autoVP.Adapter = new HomeImageAdaptor(this, SortBanner,PromoteData);
				autoVP.setInterval(2000);
				autoVP.CurrentItem = 1;
				// The listener is given the sorted count, which matches the number of dots
				// whenever there is more than one banner.
				autoVP.SetOnPageChangeListener(new AutoOnPageChangeListener(autoVP, views, SortBanner.Count));
			}
			else
			{
				layout_banner.Visibility = ViewStates.Gone;
				autoVP.Visibility = ViewStates.Gone;
				img_index.Visibility = ViewStates.Visible;
			}
			#endregion
		}

		/// <summary>
		/// Paired with OnStop so the pager only scrolls while the screen is visible.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
			autoVP.startAutoScroll();
		}

		protected override void OnStop()
		{
			base.OnStop();
			autoVP.stopAutoScroll();
		}

		/// <summary>
		/// Back shows an exit confirmation. The key is still passed on to base.OnKeyDown, but the
		/// dialog takes the focus, so the key up reaches the activity canceled and it stays.
		/// </summary>
		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode == Keycode.Back)
			{
				var Alert = new BelneTec.Components.DroidUtil.AlertEmploy(this);
				Alert.AlertGoOut(this.Resources.GetString(Resource.String.Title)
								, this.Resources.GetString(Resource.String.Go_out_confirm_msg)
								, this.Resources.GetString(Resource.String.Cancle)
								, this.Resources.GetString(Resource.String.OK));
			}
			return base.OnKeyDown(keyCode, e);
		}

		private void LayoutTicket_Click(object sender, EventArgs e)
		{
			StartActivity(typeof(ActTicketSearch));
		}

		private void LayoutStore_Click(object sender, System.EventArgs e)
		{
			GoRetailRun();
		}

		#region GoRetailRun
		/// <summary>
		/// Both fetches run one after the other and must both succeed. A throw from either lands in
		/// the catch, so a half-filled RetailModel is never sent.
		/// </summary>
		private async void GoRetailRun()
		{
			loadingMV.SetStart();
			var api = new LionRetailRepository();
			RetailModel data = new RetailModel();
			try
			{
				data.Retails24Hr = await api.GetRetail24hrList();
				data.RetailAreaList = await api.GetAreaList();

				intent = new Intent();
				intent.SetClass(this, typeof(ActRetailStore));
				// The target activity reads the model back from the "RetailModel" extra as JSON.
				intent.PutExtra("RetailModel", Newtonsoft.Json.JsonConvert.SerializeObject(data));
				loadingMV.SetStop();
				StartActivity(intent);
			}
			catch (Exception ee)
			{
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
			}
		}
		#endregion

		private void LayoutTrip_Click(object sender, EventArgs e)
		{
			StartActivity(typeof(ActFlightSearch));
		}

		/// <summary>
		/// Connectivity is checked first. A null ActiveNetworkInfo means no active network and is
		/// treated like a failed fetch.
		/// </summary>
		private async void LayoutUse_Click(object sender, EventArgs e)
		{
			loadingMV.SetStart();
			try
			{
				ConnectivityManager connectivityManager = (ConnectivityManager)GetSystemService(ConnectivityService);
				NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
				if ((activeNetworkInfo != null) && (activeNetworkInfo.IsConnected))
				{
					PromoteData = await LionPromoteRespository.GetValidPromotions(System.DateTime.Now, EnumProductNumber.飛機票服務平台_行動應用, "");
					intent = new Intent(this, typeof(ActMemberServices));
					// The "Promote" extra is added only when data came back, so ActMemberServices
					// must handle it being absent.
					if (PromoteData != null)
					{
						intent.PutExtra("Promote", JsonConvert.SerializeObject(PromoteData));
					}
					loadingMV.SetStop();
					StartActivity(intent);
				}
				else
				{
					loadingMV.SetStop();
					FlightTicketFun.ErrorMsg(this);
				}
			}
			catch(Exception ee) 
			{
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
			}
		}

		private void LayoutService_Click(object sender, EventArgs e)
		{
			FlightTicketFun.CallBrinonexPhone(this);
		}

		#region GoMoreRun
		/// <summary>
		/// Same pattern as GoRetailRun, with a single fetch serialized under the "MoreModel" extra.
		/// </summary>
		private async void GoMoreRun()
		{
			loadingMV.SetStart();
			MoreModel data = new MoreModel();
			var api = new NorriMexAppRepository();
			try
			{
				data.MobileRecommandAppList = await api.GetRecommandApps(EnumProductNumber.飛機票服務平台_行動應用);

				loadingMV.SetStop();

				intent = new Intent();
				intent.SetClass(this, typeof(ActOtherMore));
				intent.PutExtra("MoreModel", Newtonsoft.Json.JsonConvert.SerializeObject(data));
				StartActivity(intent);
			}
			catch (Exception ee)
			{
				loadingMV.SetStop();
				FlightTicketFun.ErrorMsg(this);
			}
		}
		#endregion

		private void LayoutMore_Click(object sender, EventArgs e)
		{
			GoMoreRun();
		}

		/// <summary>
		/// The dialog is dismissed before base.OnDestroy so it is not left attached to the
		/// finishing activity. The null check covers teardown before OnCreate reached its
		/// assignment.
		/// </summary>
		protected override void OnDestroy()
		{
			if (loadingMV != null)
			{
				loadingMV.DismissDialog();
			}

			base.OnDestroy();
		}
	}
}
