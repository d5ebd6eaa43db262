/*
 * Defines square-icon cell renderers for app listings. SquareIconCellRenderer fixes a square image
 * 90 wide, and PublishCellRenderer claims Android apps and iTunes software items under an app
 * publisher, rounding icon corners in proportion to the image width.
 */
using System;

using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.UI.Theme;
using NordaLix.Api.Android;
using NordaLix.Api.iTunes;
using NordaLix.Utils;

namespace NordaLix.UI
{
	public class PublishCellRenderer : SquareIconCellRenderer
	{
		public PublishCellRenderer() : base()
		{
			Display = 3;
			BodyLines = 3;
		}

		/// <summary>
		/// Returns 4 for an AndroidApp, or for an iTunesItem whose Parent is an AppPublisher and
		/// whose kind is software or Mac software, and returns 0 otherwise.
		/// </summary>
		public override long CanRender(Item item, long index)
		{
			if (item is AndroidApp || 
			    (item is iTunesItem && 
				    (item.Parent is AppPublisher &&
						(iTunes.VALUE_KIND_SOFTWARE.Equals(((iTunesItem)item).GetKind()) || 
						 iTunes.VALUE_KIND_SOFTWARE_MAC.Equals(((iTunesItem)item).GetKind()))))
			)
				return 4;

			return 0;
		}

		public float corners;
		/// <summary>
		/// For a square or zero aspect, the radius is 19% of ImageWidth, so the default width of 90
		/// gives 17.1. Any other aspect uses the stored corners value.
		/// </summary>
		public override float Corners 
		{
			get
			{
				if (this.ImageAspect != AspectView.ASPECT_SQUARE && this.ImageAspect != 0)
					return this.corners;

				return ImageWidth * 0.19f;
			}
			set { this.corners = value; }
		}
	}

	public class SquareIconCellRenderer : IconCellRenderer
    {
        public SquareIconCellRenderer()
        {
			ImageAspect = AspectView.ASPECT_SQUARE;
			ImageWidth = 90;
        }
    }

}
