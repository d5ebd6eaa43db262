// Stand-in for XFAndroidFullScreen: XFAndroidFullScreen.Controls.FullScreenEnabledWebView, a Xamarin.Forms WebView that may play video full screen.
namespace XFAndroidFullScreen.Controls
{
	public class FullScreenEnabledWebView : Xamarin.Forms.WebView
	{
	}
}
