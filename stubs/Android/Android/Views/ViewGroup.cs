// Stand-in for Mono.Android: Android.Views.ViewGroup, a View that holds others (the base of the renderers and lists).
using Android.Content;

namespace Android.Views
{
	public class ViewGroup : View
	{
		public ViewGroup (Context context) : base (context)
		{
		}
	}
}
