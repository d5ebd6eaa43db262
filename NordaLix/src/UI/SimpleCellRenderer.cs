/*
 * Draws an item as a horizontal row: a square icon of ImageSize on each side, then the title in
 * the design's cell title font. Text-only items are refused with -1, and the rest are claimed at
 * Priority.
 */
using NordaLix.Api;
using Xamarin.Forms;
using NordaLix.UI.Theme;
namespace NordaLix.UI
{
	public class SimpleCellRenderer : TextCellRenderer
	{
		public long ImageSize = 25;
		public override long CanRender (Item item, long index)
		{
			if (item.TextOnly) return -1;
			return Priority;
		}
		public override View Render(Item item, Parent parent, Page page, Design design, long index)
		{
			var stack = new StackLayout();
			stack.Padding = 10;
			stack.BackgroundColor = Color.Transparent;
			stack.Orientation = StackOrientation.Horizontal;
			stack.HorizontalOptions = LayoutOptions.StartAndExpand;
			// The icon is loaded through NordaLix.GetImage from item.Icon and centred vertically,
			// so it lines up with the title.
			stack.Children.Add(new Image
			{
				Source = NordaLix.GetImage(item.Icon),
				WidthRequest = ImageSize,
				HeightRequest = ImageSize,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			});
			// The horizontal margin of 5 keeps the title apart from the icon.
			stack.Children.Add(new Label
			{
				Text = item.Title,
				Margin = new Thickness(5, 0),
				TextColor = design.TitleColor,
				Font = design.CellTitleFont,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand
			});
			return stack;
		}
	}
}
