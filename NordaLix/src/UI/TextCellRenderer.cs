/*
 * Plain-text cell that draws only the item's title, in the design's title font, inside a frame
 * from UIUtils.Blank padded by 10. The constructor's defaults are one title line, one body line
 * and title-only display. Subclasses such as SimpleCellRenderer inherit them.
 */
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Api;
namespace NordaLix.UI
{
	public class TextCellRenderer : CellRenderer
	{
		public TextCellRenderer()
		{
			TitleLines = 1;
			BodyLines = 1;
			Display = Design.SHOW_TITLE;
		}
		public override View Render(Item item, Parent parent, Page page, Design design, long index)
		{
			Frame frame = Xamarin.UIUtils.Blank();
			frame.Padding = 10;
			frame.HorizontalOptions = LayoutOptions.StartAndExpand;
			frame.Content = new Label
			{
				Text = item.Title,
				TextColor = design.TitleColor,
				Font = design.TitleFont,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};
			return frame;
		}
	}
}
