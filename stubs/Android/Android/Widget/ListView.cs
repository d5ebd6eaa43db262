// Stand-in for Mono.Android: Android.Widget.ListView (DividerHeight).
using Android.Content;

namespace Android.Widget
{
	public class ListView : AbsListView
	{
		public ListView (Context context) : base (context)
		{
		}

		public virtual int DividerHeight { get; set; }
	}
}
