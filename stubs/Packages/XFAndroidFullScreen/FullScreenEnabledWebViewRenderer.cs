// Stand-in for XFAndroidFullScreen: XFAndroidFullScreen.Droid.Renderers.FullScreenEnabledWebViewRenderer, the Android renderer of FullScreenEnabledWebView.
using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace XFAndroidFullScreen.Droid.Renderers
{
	public class FullScreenEnabledWebViewRenderer : WebViewRenderer
	{
		public FullScreenEnabledWebViewRenderer (Context context) : base (context)
		{
		}
	}
}
