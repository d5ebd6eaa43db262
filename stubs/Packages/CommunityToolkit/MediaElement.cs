// Stand-in for Xamarin.CommunityToolkit: Xamarin.CommunityToolkit.UI.Views.MediaElement, a view that plays its Source; nothing plays here.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
	public class MediaElement : View
	{
		public bool AutoPlay { get; set; }

		public bool KeepScreenOn { get; set; }

		public bool ShowsPlaybackControls { get; set; }

		public MediaSource Source { get; set; }

		public void Stop ()
		{
		}
	}
}
