// Stand-in for Mono.Android: Android.App.Application.Context, the running app's context.
using Android.Content;

namespace Android.App
{
	public class Application
	{
		public static Context Context { get; internal set; }
	}
}
