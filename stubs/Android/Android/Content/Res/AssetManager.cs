// Stand-in for Mono.Android: Android.Content.Res.AssetManager; the app's bundled assets are the files in an "Assets" folder beside the program.
using System;
using System.IO;

namespace Android.Content.Res
{
	public class AssetManager
	{
		public Stream Open (string fileName)
		{
			return File.OpenRead (Path.Combine (AppContext.BaseDirectory, "Assets", fileName));
		}
	}
}
