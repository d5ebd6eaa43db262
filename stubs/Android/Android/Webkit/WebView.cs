// Stand-in for Mono.Android: Android.Webkit.WebView; it loads nothing, it keeps the address (Url) or page (Data) it was given so a device can show it.
using System;
using Android.Content;

namespace Android.Webkit
{
	public class WebView : Android.Views.ViewGroup
	{
		readonly WebSettings settings = new WebSettings ();

		public WebView (Context context) : base (context)
		{
		}

		/// <summary>
		/// The address shown; a loaded page of data shows its base address.
		/// </summary>
		public virtual string Url { get; set; }

		/// <summary>
		/// Stand-in only: the page last given to LoadDataWithBaseURL; null after LoadUrl.
		/// </summary>
		public string Data { get; private set; }

		public virtual WebSettings Settings
		{
			get { return settings; }
		}

		public virtual void LoadUrl (string url)
		{
			Url = url;
			Data = null;
		}

		public virtual void LoadDataWithBaseURL (string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Url = baseUrl;
			Data = data;
		}

		public virtual void SetWebViewClient (WebViewClient client)
		{
		}

		public virtual void OnPause ()
		{
			Console.WriteLine ("pause: " + Url);
		}

		public virtual void OnResume ()
		{
			Console.WriteLine ("resume: " + Url);
		}
	}
}
