// Stand-in for Mono.Android: Android.Content.Context, with the members the project calls (Assets, PackageManager, StartActivity).
using System;

namespace Android.Content
{
	public partial class Context
	{
		Android.Content.Res.AssetManager assets;
		Android.Content.PM.PackageManager packageManager;

		public virtual Android.Content.Res.AssetManager Assets
		{
			get { return assets ?? (assets = new Android.Content.Res.AssetManager ()); }
		}

		public virtual Android.Content.PM.PackageManager PackageManager
		{
			get { return packageManager ?? (packageManager = new Android.Content.PM.PackageManager ()); }
		}

		/// <summary>
		/// Nothing outside the app is started here: the request is printed instead.
		/// </summary>
		public virtual void StartActivity (Intent intent)
		{
			Console.WriteLine ("start: " + intent.Action + (intent.Data != null ? " " + intent.Data : ""));
		}
	}
}
