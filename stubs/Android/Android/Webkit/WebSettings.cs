// Stand-in for Mono.Android: Android.Webkit.WebSettings (UserAgentString).
namespace Android.Webkit
{
	public class WebSettings
	{
		public virtual string UserAgentString { get; set; }
	}
}
