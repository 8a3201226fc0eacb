// Stand-in for Android's android.webkit (WebView, WebSettings, WebViewClient): no renderer; the WebView keeps the
// URL or HTML it was given for the device to print, and tells its client the page started and finished.
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
	public partial class WebView : ViewGroup
	{
		WebViewClient client;

		public WebView (Context context) : base (context) { }
		public WebView (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public WebSettings Settings { get; } = new WebSettings ();
		// The URL given to LoadUrl (null after LoadDataWithBaseURL).
		public string Url { get; private set; }
		// The HTML given to LoadDataWithBaseURL (null after LoadUrl).
		public string Html { get; private set; }

		public void SetWebViewClient (WebViewClient client) { this.client = client; }

		public void LoadUrl (string url)
		{
			// A javascript: URL runs a script in the page shown; it loads no page.
			if (url != null && url.StartsWith ("javascript:"))
				return;
			Url = url;
			Html = null;
			NotifyLoaded (url);
		}

		public void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Url = null;
			Html = data;
			NotifyLoaded (baseUrl);
		}

		// The device taps a link in the page: the client may take it, or the WebView loads it.
		public void OpenLink (string url)
		{
			if (client == null || !client.ShouldOverrideUrlLoading (this, url))
				LoadUrl (url);
		}

		void NotifyLoaded (string url)
		{
			var c = client;
			if (c == null)
				return;
			Post (() => {
				c.OnPageStarted (this, url, null);
				c.OnPageFinished (this, url);
			});
		}
	}

	public partial class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool DomStorageEnabled { get; set; }
		public bool LoadWithOverviewMode { get; set; }
		public bool SaveFormData { get; set; }
		public bool SavePassword { get; set; }
		public bool UseWideViewPort { get; set; }
		public bool SupportZoom { get; private set; } = true;
		public void SetSupportZoom (bool support) { SupportZoom = support; }
	}

	public partial class WebViewClient : Java.Lang.Object
	{
		public WebViewClient () { }
		public virtual bool ShouldOverrideUrlLoading (WebView view, string url) { return false; }
		public virtual void OnPageStarted (WebView view, string url, Bitmap favicon) { }
		public virtual void OnPageFinished (WebView view, string url) { }
	}
}
