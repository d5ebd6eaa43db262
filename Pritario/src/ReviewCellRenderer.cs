/*
 * Cell renderer for WordPress reviews. CanRender returns 3 only when IsReview holds, the mirror of
 * ArticleCellRenderer. Render builds a fixed-height cell with the post icon beside a column
 * holding the title and body, the acceptability line from Pritario.GetAcceptability, and a "Read
 * Review..." label.
 */
using Xamarin.Forms;
using NordaLix.UI;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.UI.Theme;
using NordaLix.Utils;

namespace Pritario
{
    public class ReviewCellRenderer : IconCellRenderer
    {
        public ReviewCellRenderer() : base()
        {
            // Portrait 2:3 image aspect, four body lines, an image 100 wide and a cell 148 high;
            // Render reads all of these.
            ImageAspect = 2.0 / 3.0;
            BodyLines = 4;
            ImageWidth = 100;
            Height = 148;
        }

        public override long CanRender(Item item, long index)
        {
            return (item is WordpressPost && Pritario.IsReview((WordpressPost)item)) ? 3 : -1;
        }

        public override View Render(Item item, Parent parent, Page page, NordaLix.UI.Theme.Design design, long index)
        {
            var post = (WordpressPost)item;

            TextComponent text = new TextComponent(this, design)
            {
                Title = item.Title,
                Body = item.Body,
                TitleLines = TitleLines,
                BodyLines = BodyLines,
                Cell = true
            };

            // The wrap gets the cell height minus the top and bottom margins, while the outer cell
            // keeps the full Height. For example, margins of 8 and 8 give 148 − 16 = 132.
            var height = Height - design.CellMargin.Top - design.CellMargin.Bottom;

            ImageComponent icon = new ImageComponent(this, design)
            {
                Url = item.Icon,
                Width = ImageWidth,
                AspectRatio = ImageAspect,
                Corners = -1
            };

            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent,
                Spacing = 0,
                Children = {
                    text.View,
                    Pritario.GetAcceptability(post),
                    new Label { Text = "Read Review...", FontAttributes = FontAttributes.Italic }
                            }
            };

            WrapComponent wrap = new WrapComponent(this, design)
            {
                Image = icon.View,
                Body = new ViewComponent(this, design, stack).View,
                Height = height
            };

            return new CellComponent(this, design)
            {
                Child = wrap.View,
                Height = Height
            }.View;
        }
    }
}
