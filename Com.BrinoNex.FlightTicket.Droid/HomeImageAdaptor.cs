/*
 * Feeds a looping banner carousel by building banner.Count+2 ImageViews up front. Page 0 shows the
 * last banner and the final page shows the first, so a page-change listener can jump from these
 * end copies to the real pages. InstantiateItem loads each image with Universal Image Loader and
 * adds the prebuilt view, and DestroyItem removes it and clears its bitmap. Tapping a page maps
 * its Tag back to a banner index. It then either opens the banner's URL in an external viewer,
 * after checking that today's banner list still contains it, or fetches valid promotions and opens
 * ActPromotion with the match.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Com.Nostra13.Universalimageloader.Core;
using BelneTec.Components.DroidUtil;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Graphics.Drawables.Shapes;

namespace Com.BrinoNex.FlightTicket.Droid
{
    public class HomeImageAdaptor : PagerAdapter
    {
        Activity act;
        List<ViewModels.BannerModel> banner;
        /// <summary>
        /// Holds one view per adapter position, and the list index equals the view's Tag.
        /// </summary>
        List<ImageView> ListImage;

        /// <summary>
        /// A single loading indicator is shared by every page's click handler.
        /// </summary>
        LoadingMonthView loadingMV;
        ImageLoader imageLoader;
        DisplayImageOptions options;

        public HomeImageAdaptor(Activity act, List<ViewModels.BannerModel> banner, List<ViewModels.PromoteModel> PromoteData)
        {
            this.act = act;
            this.banner = banner;
            ListImage = new List<ImageView>();
            loadingMV = new LoadingMonthView(this.act);
            loadingMV._activity = this.act;
            loadingMV.SetLoading();
            loadingMV.SetStop();
            // For example, 3 banners give 5 views at positions 0 to 4.
            int imgCount = this.banner.Count + 2;
            imageLoader = ImageLoader.Instance;
            options = new DisplayImageOptions.Builder()
                .ShowStubImage(Resource.Drawable.notv) // 設定圖片下載期間的預設顯示
                .ShowImageForEmptyUri(Resource.Drawable.notv) //設定圖片Uri矢效時的預設顯示
                .ShowImageOnFail(Resource.Drawable.notv) //設定圖片下載失敗時等誤情況的預設顯示
                .CacheInMemory(true) //設定下載的圖片是否緩存在內存中
                .CacheOnDisk(true) //設定下載的圖片是否緩存在SDCard中
                .ConsiderExifParams(true) //設定是否考慮JPEG圖片EXIF參數(旋轉,翻轉)
                .BitmapConfig(Bitmap.Config.Argb8888)//設定圖片解碼配置
                .Build();
            for (int i = 0; i < imgCount; i++)
            {
                var imageView = new ImageView(this.act);
                LinearLayout.LayoutParams mParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                imageView.LayoutParameters = mParams;
                imageView.SetScaleType(ImageView.ScaleType.FitXy);
                // Tag holds the adapter position, which the click handler casts back with (int) to
                // find the banner.
                imageView.Tag = i;


                imageView.Click += async (object sender, EventArgs e) =>
                {
                    ImageView im = (ImageView)sender;
                    // With 3 banners, Tag 0 maps to index 2, Tag 4 to index 0 and Tag 2 to index
                    // 1. At least one banner is required, or Tag 0 would give index -1.
                    int bannerIndex = 0;
                    if ((int)im.Tag == 0)
                    {
                        bannerIndex = this.banner.Count - 1;                       
                    }
                    else if ((int)im.Tag == ListImage.Count - 1)
                    {
                        bannerIndex = 0;
                    }
                    else
                    {
                        bannerIndex = (int)im.Tag - 1;
                    }
                    loadingMV.SetStart();

                    string memid = null;
                    // memid stays null when no member is signed in, and it is passed to
                    // GetValidPromotions as it is.
                    if (BaseActivity.ThisMemberModel != null && BaseActivity.ThisMemberModel.MemberData != null && BaseActivity.ThisMemberModel.MemberData.MemberData != null)
                    {
                        memid = BaseActivity.ThisMemberModel.MemberData.MemberData.Account;
                    }
                    // A banner whose Type equals the enum default opens its OpenURL. This happens
                    // only if today's banner list comes back and still contains the same BannerID;
                    // otherwise the network error is shown.
                    if (this.banner[bannerIndex].Type == default(Model.BannerType))
                    {
                        var bannermodel = await ViewModels.LionPromoteRespository.GetBanner(DateTime.Today, EnumProductNumber.空機票, "");

                        // A null list and a missing BannerID both lead to the network error below.
                        var getBanner = bannermodel?.FirstOrDefault(p => p.BannerID == this.banner[bannerIndex].BannerID);
                        if (getBanner != null)
                        {
                            loadingMV.SetStop();
                            // The indicator is already stopped here, so a bad URL or an activity
                            // that cannot start is only written to the console.
                            try
                            {
                                Android.Net.Uri uri = Android.Net.Uri.Parse(this.banner[bannerIndex].OpenURL);
                                Intent intent = new Intent(Intent.ActionView,uri);
                                act.StartActivity(intent);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }

                        }
                        else
                        {
                            loadingMV.SetStop();
                            AlertEmploy.AlertMeg(this.act, "", this.act.Resources.GetString(Resource.String.NetWorkError),
                                this.act.Resources.GetString(Resource.String.OK));
                        }
                    }
                    else
                    {
                        try
                        {
                            // This replaces the constructor's PromoteData, which the lambda
                            // captures, with a fresh fetch on each tap.
                            PromoteData = await ViewModels.LionPromoteRespository.GetValidPromotions(DateTime.Now, EnumProductNumber.空機票, memid);
                            if (PromoteData == null)
                            {
                                loadingMV.SetStop();
                                AlertEmploy.AlertMeg(this.act, "", this.act.Resources.GetString(Resource.String.NetWorkError),
                                this.act.Resources.GetString(Resource.String.OK));
                                return;
                            }                           

                            // If the list is non-empty, a non-numeric PromotionID throws here and
                            // is handled by the catch below.
                            var promote = PromoteData.FirstOrDefault(p => p.PromotionID == int.Parse(this.banner[bannerIndex].PromotionID));
                            if (promote != null)
                            {                               
                                loadingMV.SetStop();
                                Intent intent = new Intent(this.act, typeof(ActPromotion));
                                // The promotion travels as a JSON string under "PromoteDetail", so
                                // the receiving activity has to deserialize it.
                                intent.PutExtra("PromoteDetail", JsonConvert.SerializeObject(promote));
                                this.act.StartActivity(intent);
                            }
                            else
                            {
                                loadingMV.SetStop();
                                AlertEmploy.AlertMeg(this.act, "", this.act.Resources.GetString(Resource.String.NetWorkError),
                                    this.act.Resources.GetString(Resource.String.OK));
                            }
                        }
                        catch (Exception)
                        {
                            loadingMV.SetStop();
                            FlightTicketFun.ErrorMsg(this.act);
                        }
                    }
                };


                // Key events are only logged to the console, and this handler does not change the
                // pager.
                imageView.KeyPress += (object sender, View.KeyEventArgs e) =>
                {
                    if (e.Event.Action == KeyEventActions.Down)
                    {
                        System.Console.WriteLine("down");
                    }
                    if (e.Event.Action == KeyEventActions.Up)
                    {
                        System.Console.WriteLine("up");
                    }
                };

                ListImage.Add(imageView);
            }
        }

        /// <summary>
        /// Uses the same position-to-banner mapping as the click handler. For example, with 3
        /// banners, position 0 shows banner 2 and position 4 shows banner 0.
        /// </summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (position == 0)
            {
                imageLoader.DisplayImage(banner[banner.Count -1].BannerImageURL, ListImage[position], options);
            }
            else if (position == (ListImage.Count - 1))
            {
                imageLoader.DisplayImage(banner[0].BannerImageURL, ListImage[position], options);
            }
            else
            {
                imageLoader.DisplayImage(banner[position-1].BannerImageURL, ListImage[position], options);
            }

            // The prebuilt view for this position is added again each time it is instantiated. It
            // is never created new here.
            container.AddView(ListImage[position]);
            return ListImage[position];
        }

        public override int Count
        {
            get
            {
                // The two extra views at the ends are included in the count the ViewPager sees.
                return banner.Count + 2;
            }
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var removeImageView = ListImage[position];
            container.RemoveView(removeImageView);
            // The bitmap is cleared to release the image, but the view stays in ListImage. The
            // next InstantiateItem reloads it through DisplayImage.
            removeImageView.SetImageBitmap(null);            
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // A plain reference comparison works because InstantiateItem returns the view itself
            // as the key object.
            return view == @object;
        }
    }
}
