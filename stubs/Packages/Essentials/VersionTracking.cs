// Stand-in for Xamarin.Essentials: VersionTracking.CurrentVersion, the app's android:versionName, read from the AndroidManifest.xml copied beside the program.
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
	public static class VersionTracking
	{
		public static string CurrentVersion
		{
			get
			{
				XNamespace android = "http://schemas.android.com/apk/res/android";

				return (string) XDocument.Load (Path.Combine (AppContext.BaseDirectory, "AndroidManifest.xml")).Root.Attribute (android + "versionName");
			}
		}
	}
}
