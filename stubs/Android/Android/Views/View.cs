// Stand-in for Mono.Android: Android.Views.View (its Context, Touch event, scroll position, scroll bars, SetBackgroundColor and window focus).
using System;
using Android.Content;

namespace Android.Views
{
	public class View
	{
		public View (Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public event EventHandler<TouchEventArgs> Touch;

		/// <summary>
		/// Always 0 in this stub, as is ScrollY; on Android both follow the view's scroll offset.
		/// </summary>
		public int ScrollX { get; }

		public int ScrollY { get; }


		public virtual bool HorizontalScrollBarEnabled { get; set; } = true;

		public virtual bool VerticalScrollBarEnabled { get; set; } = true;

		public virtual void SetBackgroundColor (Android.Graphics.Color color)
		{
		}

		public virtual void OnWindowFocusChanged (bool hasWindowFocus)
		{
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs (bool handled, MotionEvent e)
			{
				Handled = handled;
				Event = e;
			}

			public bool Handled { get; set; }

			public MotionEvent Event { get; }
		}
	}
}
