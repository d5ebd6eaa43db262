// Stand-in for Mono.Android: Android.Views.Window with its layout Attributes, WindowManagerLayoutParams and WindowManagerFlags.
using System;

namespace Android.Views
{
	public class Window
	{
		public virtual WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams ();
	}

	public class WindowManagerLayoutParams
	{
		public WindowManagerFlags Flags { get; set; }
	}

	[Flags]
	public enum WindowManagerFlags
	{
		Fullscreen = 1024
	}
}
