/*
 * Builds a header as a swipeable carousel whose items and item template come from subclasses, with
 * full-screen viewing turned on. The carousel sits inside a clipping 16:9 AspectFrame. The colors
 * used for the carousel background and for full-screen mode can be overridden; they default to
 * gray and black.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Api;
namespace NordaLix.UI
{
	public abstract class SwipeHeaderRenderer : SimpleHeaderRenderer
	{
		public virtual Color SwipeBackgroundColor { get; set; } = Color.Gray;
		public virtual Color FullScreenBackgroundColor { get; set; } = Color.Black;
		public abstract List<Object> GetDataItems(Item item, Design design);
		public abstract DataTemplate GetDataTemplate(Item item, Design design);
		public override View GetHeaderView(Item item, Parent parent, Page page, Design design)
		{
			// Both abstract methods are called once per header build. The carousel is given a
			// fixed height request of 234 and the parent's Navigation.
			AdvancedCarouselView view = new AdvancedCarouselView
			{
				ItemTemplate = GetDataTemplate(item, design),
				ItemsSource = GetDataItems(item, design),
				IsSwipeEnabled = true,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.Fill,
				HeightRequest = 234,
				Parent = parent.Navigation,
				FullScreenEnabled = true,
				BackgroundColor = SwipeBackgroundColor,
				FullScreenBackgroundColor = FullScreenBackgroundColor
			};
			AspectFrame frame = new AspectFrame
			{
				AspectRatio = AspectView.ASPECT_16BY9,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Start,
				CornerRadius = 0,
				Padding = 0, Margin = 0,
				HasShadow = false,
				BackgroundColor = Color.Transparent,
				BorderColor = Color.Transparent,
				IsClippedToBounds = true,
				Content = view
			};
			// Init runs only after every property, Content included, has been assigned.
			frame.Init();
			return frame;
		}
	}
}
