// Stand-in for Mono.Android: Android.Content.PM.ConfigChanges, the flags an [Activity] names in ConfigurationChanges.
using System;

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenLayout = 256,
		UiMode = 512,
		ScreenSize = 1024,
		SmallestScreenSize = 2048
	}
}
