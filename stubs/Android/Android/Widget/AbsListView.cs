// Stand-in for Mono.Android: Android.Widget.AbsListView with its Scroll event; RaiseScroll lets a device scroll it as a finger would.
using System;
using Android.Content;

namespace Android.Widget
{
	public class AbsListView : Android.Views.ViewGroup
	{
		public AbsListView (Context context) : base (context)
		{
		}

		public event EventHandler<ScrollEventArgs> Scroll;

		/// <summary>
		/// Stand-in only: reports a scroll that shows items first to first + visible - 1 of total.
		/// </summary>
		public void RaiseScroll (int firstVisibleItem, int visibleItemCount, int totalItemCount)
		{
			Scroll?.Invoke (this, new ScrollEventArgs (this, firstVisibleItem, visibleItemCount, totalItemCount));
		}

		public class ScrollEventArgs : EventArgs
		{
			public ScrollEventArgs (AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
			{
				View = view;
				FirstVisibleItem = firstVisibleItem;
				VisibleItemCount = visibleItemCount;
				TotalItemCount = totalItemCount;
			}

			public AbsListView View { get; }
			public int FirstVisibleItem { get; }
			public int VisibleItemCount { get; }
			public int TotalItemCount { get; }
		}
	}
}
