// Stand-in for Xamarin.Forms.Platform.Android: Xamarin.Forms.Forms (Context and Init); the platform services are added by the Device/ part of this partial class.
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public static partial class Forms
	{
		public static global::Android.Content.Context Context { get; private set; }

		public static void Init (global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
		{
			Context = activity;
			InitPlatform (activity, bundle);
			Registrar.RegisterAll (new[] { typeof (ExportRendererAttribute) });
		}

		/// <summary>
		/// Installs Device.PlatformServices and the other platform parts; Registrar.RegisterAll needs them.
		/// </summary>
		static partial void InitPlatform (global::Android.Content.Context activity, global::Android.OS.Bundle bundle);
	}
}
