/*
 * Renders an error message with a tap-to-retry prompt in place of page content. Tapping anywhere
 * on the stack calls parent.Refresh with the same item and design. It passes the renderer given to
 * the constructor, so the retry runs through that renderer and not through this one.
 */
using NordaLix.Api;
using NordaLix.UI.Theme;
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class RetryRenderer: PageRenderer
	{
		public Renderer Renderer;
		public string Error = "An Error Occured";

		public RetryRenderer(Renderer renderer)
        {
			Renderer = renderer;
        }

        public override View Render(Item item, Parent parent, Page page, Design design, long index)
        {
			Label label = new Label()
			{
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Text = Error + "\nTap To Retry",
				TextColor = design.BodyColor,
				FontSize = design.BodyFont.FontSize,
				LineHeight = 1.3,
				
			};
			StackLayout stack = new StackLayout()
			{
				BackgroundColor = Color.Transparent,
				Children =
				{
					label,
				},
			};

			TapGestureRecognizer tap = new TapGestureRecognizer();

			// The handler captures item, parent and design from this Render call.
			tap.Tapped += (s, e) =>
			{
				parent.Refresh(item, design, Renderer);
			};
			stack.GestureRecognizers.Add(tap);

			return stack;
		}
	}
}
