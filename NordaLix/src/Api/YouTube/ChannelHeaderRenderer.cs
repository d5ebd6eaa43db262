/*
 * Header renderer for a channel's video list that applies only when YouTube.ChannelBanner is set,
 * and shows a Playlists entry that opens the channel's playlists when tapped.
 */
using NordaLix.UI;
using Xamarin.Forms;
using NordaLix.UI.Theme;

namespace NordaLix.Api.YouTube
{
	public class ChannelHeaderRenderer : SimpleHeaderRenderer
	{
		public override long CanRender(Item item, long index)
		{
			return YouTube.ChannelBanner && item is YouTubeChannelVideos ? 2 : 0;
		}

		public override View GetContentView(Item item, Parent parent, Page page, Design design)
		{
			var body = new TextComponent(this, design){
				Title = "Playlists",
				Body = "",
				Hyperlink = GetHyperlink(design) == 1,
				Parent = parent,
				TitleFont = design.TitleFont,
				BodyFont = design.BodyFont,
				BodyLines = 0,
			};
			var recog = new TapGestureRecognizer();
			// Each tap builds a new YouTubeChannelPlaylists from the header item's Id and hands it
			// to the captured parent to open.
			recog.Tapped += (s, e) => {
				var items = new YouTubeChannelPlaylists(item.Id);
				parent.Open(items);
			};
			body.View.GestureRecognizers.Add(recog);
            var bodyview =  new WrapComponent(this, design){
				Body = body.View
			}.View;
			return new CellComponent(this, design){
				Child = bodyview
			}.View;
		}
	}
}
