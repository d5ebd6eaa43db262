/*
 * A Frame whose measured size is reshaped by an AspectView that it creates in its constructor and
 * to which it forwards AspectRatio. Callers set SetWidth, SetHeight and AspectRatio and then call
 * Init, which turns them into percentage or fixed size requests. OnMeasure then lets the
 * AspectView adjust the size that the base Frame measured.
 */
using Xamarin.Forms;

namespace NordaLix.UI
{
	public class AspectFrame : Frame
	{
		public AspectView AspectView;

		public double SetWidth
		{
			get; set;
		}

		public double AspectRatio
		{
			get
			{
				return AspectView.AspectRatio;
			}
			set
			{
				AspectView.AspectRatio = value;
			}
		}

		public double SetHeight
		{
			get; set;
		} = -1;

		public AspectFrame()
		{
			AspectView = new AspectView(this);
		}

		public void Init()
		{
			if (AspectRatio > 0)
			{
				AspectView.AspectRatio = AspectRatio;
			}

			// With the defaults (SetWidth 0, SetHeight -1) the first branch applies and the view
			// spans the full width. Without a ratio, the content also stretches vertically. A
			// positive SetWidth, such as 200, sets both the width request and its minimum to 200.
			if (SetWidth == 0 && SetHeight < 0)
			{
				AspectView.PercentageWidth = 100;
				if (AspectRatio == 0)
				{
					Content.VerticalOptions = LayoutOptions.FillAndExpand;
				}
			}
			else if (SetWidth < 0 && SetHeight == 0)
			{
				AspectView.PercentageHeight = 100;
				if (AspectRatio == 0)
				{
					Content.HorizontalOptions = LayoutOptions.FillAndExpand;
				}
			}
			else if (SetWidth > 0)
			{
				WidthRequest = SetWidth;
				MinimumWidthRequest = SetWidth;
				AspectView.PercentageWidth = 100;
			}
			else if (SetHeight > 0)
			{
				HeightRequest = SetHeight;
				MinimumHeightRequest = SetHeight;
				AspectView.PercentageHeight = 100;
			}
		}

		protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
		{
			return AspectView.OnMeasure(widthConstraint, heightConstraint, base.OnMeasure(widthConstraint, heightConstraint));
		}
	}
}
