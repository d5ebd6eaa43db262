// Stand-in for Xamarin.Forms.Platform.Android: WebViewRenderer, which gives a WebView's Source to a native WebView (created with the first element) and again when Source changes.
using System.ComponentModel;

namespace Xamarin.Forms.Platform.Android
{
	/// <summary>
	/// Loads a WebView's Source into a native WebView; unlike Xamarin.Forms, this stub enables no
	/// JavaScript and raises no Navigating or Navigated events.
	/// </summary>
	public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>, IWebViewDelegate
	{
		const string AssetBaseUrl = "file:///android_asset/";

		public WebViewRenderer (global::Android.Content.Context context) : base (context)
		{
		}

		protected virtual global::Android.Webkit.WebViewClient GetWebViewClient ()
		{
			return new global::Android.Webkit.WebViewClient ();
		}

		protected override void OnElementChanged (ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged (e);

			if (Control == null)
			{
				var webView = new global::Android.Webkit.WebView (Context);
				webView.SetWebViewClient (GetWebViewClient ());
				SetNativeControl (webView);
			}

			Load ();
		}

		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged (sender, e);

			if (e.PropertyName == WebView.SourceProperty.PropertyName)
			{
				Load ();
			}
		}

		void Load ()
		{
			Element?.Source?.Load (this);
		}

		public void LoadHtml (string html, string baseUrl)
		{
			Control.LoadDataWithBaseURL (baseUrl ?? AssetBaseUrl, html, "text/html", "UTF-8", null);
		}

		public void LoadUrl (string url)
		{
			Control.LoadUrl (url);
		}
	}
}
