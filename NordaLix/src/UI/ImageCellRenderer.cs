/*
 * Base class for cells that pair an image with a text column. Render asks the subclass for the
 * image view. It then builds the body from title, excerpt, owner, date, rating and price, each
 * shown only when the Display flags checked against the Design allow it. Both views go into a
 * WrapComponent inside a CellComponent, after which the FormatCell hook can adjust them.
 * ImageWidth is always scaled by TabletScale; Height is scaled only when an image aspect is set.
 */
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Api;
using NordaLix.Utils;
namespace NordaLix.UI
{
	public abstract class ImageCellRenderer : CellRenderer
	{
		public virtual double ImageAspect {
			get {
				return imageaspect;
			}
			set {
				imageaspect = value;
			}
		}
		public virtual float Corners { get; set; }
		public override float Height
		{
			get
			{
				// Only cells with a positive ImageAspect scale. For example, a height of 80 with
				// TabletScale 1.5 reads as 120, while an aspect of 0 reads as 80.
				return height * (ImageAspect > 0 ? TabletScale : 1);
			}
			set
			{
				height = value;
			}
		}
		public virtual float ImageWidth {
			get {
				// The getter multiplies on every read, so reading back after a set returns the
				// scaled width, not the stored one.
				return TabletScale * imagewidth;
			}
			set {
				imagewidth = value;
			}
		}
		public virtual Aspect ImageFill { get; set; } = Aspect.AspectFill;
		protected double imageaspect = AspectView.ASPECT_16BY9;
		protected float imagewidth;
		public virtual View GetBodyView (Item item, Design design)
		{
			var infos = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Spacing = 0
			};
			// The description appears only when its flag is set and the excerpt is not blank; it
			// is cut to BodyLines with a trailing ellipsis.
			if (design.CheckCell(Display, Design.SHOW_DESCRIPTION) && !StringUtils.Blank(item.Excerpt))
			{
				var body = Xamarin.UIUtils.LabelBody(item.Excerpt, design);
				body.MaxLines = BodyLines;
				body.LineBreakMode = LineBreakMode.TailTruncation;
				infos.Children.Add(body);
			}
			// Owner and date share one horizontal row. The row is added even when a missing owner
			// and a blank date leave it with no children.
			if (design.CheckCell(Display, Design.SHOW_OWNER) || design.CheckCell(Display, Design.SHOW_DATE))
			{
				var times = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				infos.Children.Add(times);
				if (design.CheckCell(Display, Design.SHOW_OWNER))
				{
					if (item.Owner != null && !StringUtils.Blank(item.Owner.Title))
					{
						var label = Xamarin.UIUtils.LabelBody(item.Owner.Title, design);
						label.HorizontalOptions = LayoutOptions.Start;
						label.MaxLines = 1;
						label.LineBreakMode = LineBreakMode.TailTruncation;
						label.LineHeight = -4;
						times.Children.Add(label);
					}
				}
				if (design.CheckCell(Display, Design.SHOW_DATE))
				{
					if (!DateUtils.Blank(item.Created))
					{
						var label = Xamarin.UIUtils.LabelBody(item.Created.ToString(design.ShortDateFromat), design);
						label.HorizontalTextAlignment = TextAlignment.End;
						// EndAndExpand pushes the date to the far end of the row, across from the
						// owner label.
						label.HorizontalOptions = LayoutOptions.EndAndExpand;
						label.MaxLines = 1;
						label.LineBreakMode = LineBreakMode.NoWrap;
						times.Children.Add(label);
					}
				}
			}
			// Rating and price share a second row. Stars are added whenever the rating flag is
			// set, but the price only when FormattedPrice is not blank.
			if (design.CheckCell(Display, Design.SHOW_RATING) || design.CheckCell(Display, Design.SHOW_PRICE))
			{
				var rateprices = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				infos.Children.Add(rateprices);

				if (design.CheckCell(Display, Design.SHOW_RATING))
				{
					var stars = Xamarin.UIUtils.LabelStar(item.Rating, design, item.MaxRating);
					stars.HorizontalOptions = LayoutOptions.Start;
					rateprices.Children.Add(stars);
				}

				if (design.CheckCell(Display, Design.SHOW_PRICE) && !StringUtils.Blank(item.FormattedPrice))
				{
					var label = Xamarin.UIUtils.LabelBody(item.FormattedPrice, design);
					label.HorizontalTextAlignment = TextAlignment.End;
					label.HorizontalOptions = LayoutOptions.EndAndExpand;
					rateprices.Children.Add(label);
				}

			}
			// The title and the info column are combined here, using the renderer's TitleLines and
			// BodyLines limits.
			TextComponent title = new TextComponent(this, design)
			{
				Title = item.Title,
				TitleLines = TitleLines,
				BodyLines = BodyLines,
				BodyView = infos,
				Cell = true
			};
			return title.View;
		}
		public abstract View GetImageView (Item item, Design design);
		/// <summary>
		/// Empty hook that Render calls last, after the cell height is fixed. Overrides therefore
		/// see the finished wrap and cell.
		/// </summary>
		public virtual void FormatCell(WrapComponent wrap, CellComponent cell, Item item, Design design)
		{

		}
		public override View Render(Item item, Parent parent, Page page, Design design, long index)
		{
			// The wrap height is the scaled cell height minus the top and bottom cell margins. For
			// example, 100 with margins of 8 and 8 gives 84. It stays 0 when Height is not
			// positive.
			var wrap = new WrapComponent(this, design)
			{
				Image = GetImageView(item, design),
				Body = GetBodyView(item, design),
				Height = Height > 0 ? Height - design.CellMargin.Top - design.CellMargin.Bottom : 0
			};
			wrap.Body.HorizontalOptions = LayoutOptions.FillAndExpand;
			var cell = new CellComponent(this, design)
			{
				Child = wrap.View
			};
			// The cell height is fixed only for a positive Height; otherwise the cell keeps its
			// own sizing.
			if (Height > 0)
			{
				cell.Height = Height;
			}
			FormatCell(wrap, cell, item, design);
			return cell.View;
		}
	}
}
