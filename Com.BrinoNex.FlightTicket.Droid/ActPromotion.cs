/*
 * Displays one promotion passed in as JSON and lets a logged-in member register for its draw.
 * OnCreate deserializes the promotion into Promote and fills the header, the dates, the banner and
 * one block of web views per description entry. It also wires the register button and the two
 * links that open ActPromotionMsg. CheckButtomText derives the button's text and enabled state
 * from the current time and the member's participation; it runs on create and again in
 * OnActivityResult when the login screen started by the button returns.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Com.BrinoNex.FlightTicket.ViewModels;
using Com.BrinoNex.FlightTicket.Model;
using Com.Nostra13.Universalimageloader.Core;
using Android.Graphics;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Android.Text;

namespace Com.BrinoNex.FlightTicket.Droid
{
    [Activity(Label = "ActPromotion", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ActPromotion : BaseActivity
    {
		Intent intent;
		/// <summary>
		/// Deserialized from the PromoteDetail extra in OnCreate; every later method reads it
		/// without a null check, so the activity must be started with that extra.
		/// </summary>
		PromoteModel Promote;
		Button btn_promotion;
		LoadingMonthView loadingMV;
		/// <summary>
		/// Value of the "Where" extra; when present, leaving the screen opens ActHome instead of
		/// going back.
		/// </summary>
		string strComeFrom;
		ImageLoader imageLoader;
		DisplayImageOptions options;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			SetContentView(Resource.Layout.Promotion);
 
			intent = this.Intent;
			string detail = intent.GetStringExtra("PromoteDetail");
			strComeFrom = intent.GetStringExtra ("Where");
			if (detail != null) {
				Promote = JsonConvert.DeserializeObject<PromoteModel> (detail);
			}

			var _Nav = FindViewById<NavigationView>(Resource.Id.main_nav_lay);
			_Nav._activity = this;
			_Nav._lbl_title_text = Promote.PromotionName;  //抬頭
			_Nav._btn_left_text = this.Resources.GetString(Resource.String.lbl_back); //左鍵

			_Nav.SetNavData();
			// With a non-empty Where extra the left button opens ActHome; otherwise it calls
			// Back().
			_Nav.SetBtnLeftCustomClick(delegate { 

				if(!string.IsNullOrEmpty(strComeFrom))
				{
					StartActivity(typeof(ActHome));
				}else{
					Back();
				}
			});

			var img = FindViewById<ImageView>(Resource.Id.promotion_picture);

			var tv_day = FindViewById<TextView>(Resource.Id.tv_day);
			btn_promotion = FindViewById<Button>(Resource.Id.btn_promotion);
			var ll_annotation = FindViewById<LinearLayout>(Resource.Id.ll_annotation);
			var ll_award = FindViewById<LinearLayout>(Resource.Id.ll_award);

			var dataPage = FindViewById<LinearLayout>(Resource.Id.dataPage);
			loadingMV = new LoadingMonthView(BaseContext);
			loadingMV._activity = this;
			loadingMV.SetLoading();
			loadingMV.SetStop();
			// Shows the gray drawable while loading, for an empty URL and on failure; images are
			// cached in memory and on disk and decoded as 32-bit ARGB.
			options = new DisplayImageOptions.Builder()
				.ShowStubImage(Resource.Drawable.gray)
				.ShowImageForEmptyUri(Resource.Drawable.gray)
				.ShowImageOnFail(Resource.Drawable.gray)
				.CacheInMemory(true)
				.CacheOnDisk(true)
				.ConsiderExifParams(true)
				.BitmapConfig(Bitmap.Config.Argb8888)
				.Build();

			ImageLoader imgLD = ImageLoader.Instance;
			imgLD.DisplayImage(Promote.BannerImageURL, img, options);
			// Builds a range such as "start - end" in yyyy/MM/dd; a missing start leaves an empty
			// string, so only " - end" appears when just the end date exists.
			tv_day.Text = Promote.PromotionStartTime.HasValue?Promote.PromotionStartTime.Value.ToString("yyyy/MM/dd"):"";
			
			if(Promote.PromotionEndTime!=null)
				tv_day.Text = tv_day.Text + " - "+ Promote.PromotionEndTime.Value.ToString("yyyy/MM/dd");
			// Each link is shown only when its text is present; Type 0 below hides the award link
			// regardless.
			ll_award.Visibility = string.IsNullOrEmpty(Promote.PrizeList)? ViewStates.Gone:ViewStates.Visible;
			ll_annotation.Visibility = string.IsNullOrEmpty(Promote.ImportantNote) ? ViewStates.Gone: ViewStates.Visible;

			// Type 0 has no register button and no award list; any other type gets its button text
			// and state from CheckButtomText.
			if(Promote.Type == 0)
			{
				btn_promotion.Visibility = ViewStates.Gone;
				ll_award.Visibility = ViewStates.Gone;
			}else{
				//判斷button text
				CheckButtomText ();
			}

			// Each description entry gets its own inflated layout with three web views, appended
			// to dataPage in list order; a view whose field is empty is hidden but still loaded.
			if (Promote.DescriptionList != null) {
				foreach (PromoteDescription item in Promote.DescriptionList) {
					View layout = LayoutInflater.Inflate (Resource.Layout.WebViewLayout, null);

					LinearLayout ll_embeded = layout.FindViewById<LinearLayout>(Resource.Id.ll_embeded);
					LinearLayout ll_htmlview = layout.FindViewById<LinearLayout>(Resource.Id.ll_htmlview);
					WebView htmlview = layout.FindViewById<WebView>(Resource.Id.htmlview);
					WebView iframe = layout.FindViewById<WebView>(Resource.Id.iframe);
					WebView modalview = layout.FindViewById<WebView>(Resource.Id.modalview);

					htmlview.Visibility = String.IsNullOrEmpty(item.Description)?ViewStates.Gone:ViewStates.Visible;
					htmlview.LoadDataWithBaseURL("", item.Description, "text/html", "utf-8", "");

					iframe.Visibility = String.IsNullOrEmpty(item.EmbededURL)?ViewStates.Gone:ViewStates.Visible;
					ll_embeded.Visibility = iframe.Visibility;

					// EmbededURL is placed inside a div and rendered as HTML, so its content is
					// treated as markup rather than navigated to as an address.
					string content = "<div id=\"foo\" style=\"border:0px; border-style:solid; border-color:#fff; word-wrap:break-word; width=" 
						+ 0 + "px;\">" + 
						item.EmbededURL+ 
						"</div>"; 

					iframe.LoadDataWithBaseURL("", content, "text/html", "utf-8", "");

					modalview.Visibility = String.IsNullOrEmpty(item.InnerURL)?ViewStates.Gone:ViewStates.Visible;
					ll_htmlview.Visibility = modalview.Visibility;
					// A plain WebViewClient keeps link navigation inside this view instead of
					// handing it to a browser; JavaScript is enabled for the inner page.
					modalview.SetWebViewClient(new WebViewClient());
					modalview.Settings.JavaScriptEnabled = true;
					modalview.Settings.DomStorageEnabled = true; // 有的网页需要开启这个属性才行  
					modalview.LoadUrl(item.InnerURL);

						dataPage.AddView (layout);
				}
			}
			// Without a logged-in member, this opens the login screen with request code 0, and
			// OnActivityResult refreshes the button afterwards. NoHistory keeps the login screen
			// out of the back stack once it is left.
			btn_promotion.Click += async(sender , e) => {
				if(BaseActivity.ThisMemberModel==null)
				{
					Intent loginIntent = new Intent(this,typeof(ActMemberLogin));
					loginIntent.PutExtra("from_act_name", "ActPromotion");
					loginIntent.SetFlags(ActivityFlags.NoHistory);
					this.StartActivityForResult(loginIntent,0);
				}else
				{            
					// The spinner runs during the request and is stopped in each of the three
					// outcome branches below.
					loadingMV.SetStart();
						int promotionId = Promote.PromotionID;
					var response = await LionPromoteRespository.PutPromotionAccuntNo(promotionId.ToString(),BaseActivity.ThisMemberModel.MemberData.MemberData.Account);
					if(response != null)
					{
                        if (response.IsSuccess)
						{

                            loadingMV.SetStop();
                            BelneTec.Components.DroidUtil.AlertEmploy AE = new BelneTec.Components.DroidUtil.AlertEmploy(this);
							// Data "1" shows the can_select_award message and any other value
							// shows the activity_over message. In both cases the button is greyed
							// and disabled at once, while its text changes only when the dialog's
							// left button is tapped.
							if(response.Data == "1"){
							AE.AlertMegEven("祝您中獎", this.Resources.GetString(Resource.String.can_select_award),
								this.Resources.GetString(Resource.String.lbl_confirm), "");
						AE.SetAlerBtnLeftCustomClick((x, o) => {

                                btn_promotion.Text = "您已取得抽獎資格";

							});
						}else{
							AE.AlertMegEven("", this.Resources.GetString(Resource.String.activity_over),
								this.Resources.GetString(Resource.String.lbl_confirm), "");
						AE.SetAlerBtnLeftCustomClick((x, o) => {

                                btn_promotion.Text = "活動已結束";

							});
						}
						btn_promotion.SetBackgroundColor(Color.ParseColor("#b7b7b7"));
						btn_promotion.SetTextColor(Color.ParseColor("#ffffff"));
						btn_promotion.Enabled = false;
                        }
                        else
                        {
                        loadingMV.SetStop();

						FlightTicketFun.ErrorMsg (this);
						}
					 }else
					{
                    loadingMV.SetStop();
                    FlightTicketFun.ErrorMsg (this);
					}
				}

			};
			ll_annotation.Click += (sender, e) => {
				Intent intent = new Intent();
				intent.SetClass(this, typeof(ActPromotionMsg));   
				intent.PutExtra("title","注意事項");
				intent.PutExtra("detail",Promote.ImportantNote);
				this.StartActivity (intent);
			};
			ll_award.Click += (sender, e) => {
				Intent intent = new Intent();
				intent.SetClass(this, typeof(ActPromotionMsg));   
				intent.PutExtra("title","中獎名單");
				intent.PutExtra("detail",Promote.PrizeList);
				this.StartActivity (intent);
			};							


        }

		/// <summary>
		/// Downloads the image synchronously on the calling thread and decodes it, and any
		/// exception returns null. GetBuffer can be longer than the data written, so only ms.Length
		/// bytes are decoded.
		/// </summary>
		public Bitmap GetBitmap(string url)
		{
			try{
				var request = (HttpWebRequest)HttpWebRequest.Create(url);
				using (var response = (HttpWebResponse)request.GetResponse())
				using (var receiveStream = response.GetResponseStream())
				using (var ms = new MemoryStream())
				{
					receiveStream.CopyTo(ms);
					return BitmapFactory.DecodeByteArray(ms.GetBuffer(), 0, (int)ms.Length);
				}
			}catch{
				return null;}
		}
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult (requestCode, resultCode, data);
			// Request code 0 is the login screen started by the register button. The button state
			// is recomputed now that a member may be logged in, then a member who has participated
			// gets the same fixed text the register dialog sets, in place of
			// ButtonStatus.HasParticipated.
			if (requestCode == 0) {			
				CheckButtomText ();
				string memberAccount=null;
				if (BaseActivity.ThisMemberModel != null) {
					if(BaseActivity.ThisMemberModel.MemberData!=null){
						if(BaseActivity.ThisMemberModel.MemberData.MemberData != null)
							memberAccount = BaseActivity.ThisMemberModel.MemberData.MemberData.Account;
					}
				}
				if (memberAccount != null) {
					if (Promote.IsParticipated) {
						btn_promotion.Enabled = false;
						btn_promotion.Text = "您已取得抽獎資格";
						btn_promotion.SetBackgroundColor(Color.ParseColor ("#b7b7b7"));
						btn_promotion.SetTextColor (Color.ParseColor ("#ffffff"));
					}
				}
			}
		}

		/// <summary>
		/// Later steps override earlier text. Before ValidStartTime the button is disabled with
		/// NotStart and the method returns. Within the valid window it reads CanParticipate, and a
		/// logged-in member who has participated then gets HasParticipated. Past ValidEndTime,
		/// Finished overrides everything, so a participated member viewing after the end sees
		/// Finished. Both valid times are read with .Value, so they must be set.
		/// </summary>
		public void CheckButtomText()
		{
			//尚未開始
			DateTime now = DateTime.Now;

			if(now.Subtract(Promote.ValidStartTime.Value).Ticks<0)
			{
				btn_promotion.Enabled = false;
				btn_promotion.Text = Promote.ButtonStatus.NotStart;
				btn_promotion.SetBackgroundColor(Color.ParseColor ("#b7b7b7"));
				btn_promotion.SetTextColor (Color.ParseColor ("#ffffff"));
				return;
			}else
			if(now.Subtract(Promote.ValidStartTime.Value).Ticks>=0)
			{//now > start time
				// Subtract(end) <= 0 means now is at or before the end, so the end instant itself
				// still counts as open.
				if(now.Subtract(this.Promote.ValidEndTime.Value).Ticks<=0)
				{
					btn_promotion.Text = Promote.ButtonStatus.CanParticipate;
				}
			}
			// Each level of the member model can be null, so the account is read only when the
			// whole chain exists.
			string memberAccount=null;
			if (BaseActivity.ThisMemberModel != null) {
				if(BaseActivity.ThisMemberModel.MemberData!=null){
					if(BaseActivity.ThisMemberModel.MemberData.MemberData != null)
						memberAccount = BaseActivity.ThisMemberModel.MemberData.MemberData.Account;
				}
			}
			if (memberAccount != null) {
				if (Promote.IsParticipated) {
					btn_promotion.Enabled = false;
					btn_promotion.Text = Promote.ButtonStatus.HasParticipated;
					btn_promotion.SetBackgroundColor(Color.ParseColor ("#b7b7b7"));
					btn_promotion.SetTextColor (Color.ParseColor ("#ffffff"));
				}
			}
			DateTime now2 = DateTime.Now;

			if (now2.Subtract (Promote.ValidEndTime.Value).Ticks > 0) {
				btn_promotion.Enabled = false;
				btn_promotion.Text = Promote.ButtonStatus.Finished;
				btn_promotion.SetBackgroundColor(Color.ParseColor ("#b7b7b7"));
				btn_promotion.SetTextColor (Color.ParseColor ("#ffffff"));
			}

		}

		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			// When the screen was opened with a "Where" extra, back opens ActHome and the event
			// is consumed; other keys keep their default handling.
			if (keyCode == Keycode.Back && strComeFrom != null) {
				Intent intent = new Intent (this, typeof(ActHome));
				this.StartActivity (intent);
				return true;
			}else{
				return base.OnKeyDown (keyCode, e);
			}
		}
	

    }
}
