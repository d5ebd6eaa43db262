// Stand-in for Mono.Android: Android.Webkit.WebViewClient, the handler a WebView is given.
namespace Android.Webkit
{
	public class WebViewClient
	{
	}
}
