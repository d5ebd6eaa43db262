/*
 * Header renderer for app publisher items that draws a fixed-width column: body text, then buttons
 * in pairs, then the excerpt. The constructor turns StaticHeader off, so Render yields nothing.
 * HeaderRenderer.RenderAdditional instead places this header above the content view.
 */
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Api;

namespace NordaLix.UI
{
	public class PublisherHeaderRenderer:HeaderRenderer
	{
		public int Width
		{
			get;set;
		} = 320;

		public int Margin
        {
			get; set;
        } = 10;

		public PublisherHeaderRenderer()
        {
			StaticHeader = false;
        }
		/// <summary>
		/// Returns -1 to decline any item that is not an AppPublisher, and otherwise returns the
		/// shared Priority.
		/// </summary>
		public override long CanRender(Item item, long index)
		{
			if (!(item is Api.iTunes.AppPublisher))
            {
				return -1;
            }
			return Priority;
		}

        public override View GetHeaderView(Item item, Parent parent, Page page, Design design)
        {
			StackLayout topStack = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.Transparent,
				
				
			};
			// The inner column is fixed at Width (320 by default) and is centred by the outer
			// stack.
			StackLayout container = new StackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = Width,
				BackgroundColor = Color.Transparent,
			};
			topStack.Children.Add(container);

			// The body label is added only when the body is not blank, so the column may hold only
			// buttons or only an excerpt.
			if (!Utils.StringUtils.Blank(item.Body))
            {
				Label body = new Label()
				{
					Text = item.Body,
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.Start,
					BackgroundColor = Color.Transparent,
					TextColor = design.TitleColor,
					Margin = new Thickness(10, 10, 10, 10)
				};
				container.Children.Add(body);
			}

			if (item is Api.iTunes.AppPublisher appPublisher)
            {
				int buttonWidth = (Width - Margin)/2;

				StackLayout last = null;

				// Buttons are laid out two to a horizontal row. The first of a pair opens a new
				// row with a right margin and start alignment. The second joins that row with a
				// left margin and end alignment, then clears last so the next button starts a
				// fresh row. For example, with three buttons the third sits alone in a second row.
				foreach (var button in appPublisher.Buttons)
                {
					Button widget = Xamarin.UIUtils.Button(button.Key, design);
					widget.WidthRequest = 120;
					widget.Margin = last == null? new Thickness(0, 0, Margin, 0) : new Thickness(Margin, 0, 0, 0);
					widget.HorizontalOptions = last == null ? LayoutOptions.StartAndExpand : LayoutOptions.EndAndExpand;
					widget.Clicked += button.Value;

					// Each new row gets a top and bottom margin of Margin, which is 10 by default.
					if(last == null)
                    {
						last = new StackLayout()
						{
							Orientation = StackOrientation.Horizontal,
							HorizontalOptions = LayoutOptions.Center,
							VerticalOptions = LayoutOptions.Start,
							Margin = new Thickness(0, Margin, Margin, Margin),
						};
						container.Children.Add(last);
						last.Children.Add(widget);
					}	
					else
                    {
						last.Children.Add(widget);
						last = null;	
                    }
				}
			}

			if (!Utils.StringUtils.Blank(item.Excerpt))
			{
				Label excerpt = new Label()
				{
					Text = item.Excerpt,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.Start,
					BackgroundColor = Color.Transparent,
					TextColor = design.TitleColor,
					Margin = new Thickness(5, 5, 5,0)
				};
				container.Children.Add(excerpt);
			}


			return topStack;

		}
	}
}
