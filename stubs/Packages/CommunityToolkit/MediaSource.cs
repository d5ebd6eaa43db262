// Stand-in for Xamarin.CommunityToolkit: Xamarin.CommunityToolkit.UI.Views.MediaSource, made from a Uri.
using System;

namespace Xamarin.CommunityToolkit.UI.Views
{
	/// <summary>
	/// In Xamarin.CommunityToolkit, MediaSource is abstract; this one holds a Uri directly.
	/// </summary>
	public class MediaSource
	{
		public MediaSource (Uri uri)
		{
			Uri = uri;
		}

		public Uri Uri { get; }

		public static implicit operator MediaSource (Uri uri)
		{
			return uri == null ? null : new MediaSource (uri);
		}

		public override string ToString ()
		{
			return Uri.ToString ();
		}
	}
}
