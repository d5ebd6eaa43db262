// Stand-in for Mono.Android: Android.Widget.ListView (DividerHeight, SetSelection).
using Android.Content;

namespace Android.Widget
{
	public class ListView : AbsListView
	{
		public ListView (Context context) : base (context)
		{
		}

		public virtual int DividerHeight { get; set; }

		/// <summary>
		/// Stand-in only: the text device shows every row, so there is no first row to move to.
		/// </summary>
		public virtual void SetSelection (int position)
		{
		}
	}
}
