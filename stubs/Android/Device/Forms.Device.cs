// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init platform setup: hands it to the text device (platform services, idiom, system styles, dialogs, assemblies).
namespace Xamarin.Forms
{
	public static partial class Forms
	{
		static partial void InitPlatform (global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
		{
			global::AndroidDevice.TextDevice.InitPlatform (activity);
		}
	}
}
