// Stand-in for Mono.Android: Android.Content.PM.ConfigChanges, the flags an [Activity] names in ConfigurationChanges.
using System;

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenSize = 1024
	}
}
