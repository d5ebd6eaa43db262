/*
 * Renders app entries as square-icon cells. It claims Android apps, and iTunes software, iPad
 * software or Mac software items whose parent is missing or not a StaticItem, with a score of 3.
 * Every other item gets 0.
 */
using System;
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Api;
using NordaLix.Api.iTunes;
using NordaLix.Api.Android;
namespace NordaLix.UI
{
	public class AppCellRenderer : SquareIconCellRenderer
	{
		public float corners;
		public override float Corners {
			get {
				// A square or unset aspect overrides the stored value: an icon width of 100 gives
				// corners of 19. Any other aspect returns the field set through the setter.
				if (ImageAspect == AspectView.ASPECT_SQUARE || ImageAspect == 0) return ImageWidth * 0.19f;
				return corners;
			}
			set {
				corners = value;
			}
		}
		public AppCellRenderer ()
		{
		}
		public override long CanRender(Item item, long index)
		{
			if (item is AndroidApp) return 3;
			if (item.Parent == null || !(item.Parent is StaticItem))
			{
				// iTunesGenre is excluded before the iTunesItem check, so genres never reach the
				// Entity comparison.
				if (!(item is iTunesGenre) && item is iTunesItem)
				{
					var itunesItem = (iTunesItem) item;
					if ("software".Equals(itunesItem.Entity) || "iPadSoftware".Equals(itunesItem.Entity) || "macSoftware".Equals(itunesItem.Entity))
						return 3;
				}
			}
			return 0;
		}
	}
}
