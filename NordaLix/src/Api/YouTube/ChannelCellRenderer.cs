/*
 * Icon cell renderer that claims YouTube channel, channel-video and channel-playlist items with
 * priority 2 and a 100-wide image.
 */
using System.Net.Http;
using System.Xml.Serialization;
using Xamarin.Forms;
using NordaLix.UI;

namespace NordaLix.Api.YouTube
{
	public class ChannelCellRenderer : IconCellRenderer
	{
		public ChannelCellRenderer() : base()
		{
			ImageWidth = 100;
			ImageAspect = 1;
			Priority = 2;
			Display = 3;
		}

		public override long CanRender(Item item, long index){
			if(item is YouTubeChannel || item is YouTubeChannelVideos || item is YouTubeChannelPlaylists){
				// Returning 0 declines items whose parent is a MasterItem.
				if(item.Parent != null && item.Parent is MasterItem) return 0;
				return Priority;
			}
			return 0;
		}
	}
}
