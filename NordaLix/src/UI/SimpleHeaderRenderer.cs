/*
 * Default header renderer for single items. For raw YouTube items the header is a video; otherwise
 * it is an embedded web view, and failing that a 16:9 image. The content is a card whose title,
 * owner, date, rating, price and body are each switched on by the design's page flags. HeaderItem
 * instances supply their own content view instead. Web embeds use the static WebViewMode and are
 * stored in NordaLix.CurrentWebView, so each newly built embed replaces the previous one there.
 */
using System;
using System.Threading.Tasks;
using NordaLix.UI.Theme;
using Xamarin.Forms;
using NordaLix.Api;
using NordaLix.Xamarin;
using NordaLix.Utils;
using NordaLix.Api.YouTube;

namespace NordaLix.UI
{
	public class SimpleHeaderRenderer:HeaderRenderer
	{
		public static int WebViewMode = AdvancedWebView.DOMAIN;

		/// <summary>
		/// Loads the embed markup as inline HTML, wrapped with the body background color in hex.
		/// GetHeaderView uses this overload on Android.
		/// </summary>
		public static AspectFrame GetEmbed(string embed, Design design)
		{

			AdvancedWebView webView = new AdvancedWebView()
			{
				Source = new HtmlWebViewSource()
				{
					Html = HtmlUtils.Wrap(embed, Xamarin.UIUtils.ToHex(design.BodyBackgroundColor)),
				},
				BackgroundColor = Color.Transparent,
				AllowScroll = false,
				Mode = WebViewMode,
			};
			NordaLix.CurrentWebView = webView;

			return Xamarin.UIUtils.AspectFrame(webView);
		}

		/// <summary>
		/// Loads the embed URL directly and also keeps it in Original. GetHeaderView uses this
		/// overload on platforms other than Android.
		/// </summary>
		public static AspectFrame GetEmbed(string url, string embed, Design design)
		{

			AdvancedWebView webView = new AdvancedWebView()
			{
				Source = url,
				BackgroundColor = Color.Transparent,
				AllowScroll = false,
				Mode = WebViewMode,
				Original = url
			};
			
			NordaLix.CurrentWebView = webView;

			return Xamarin.UIUtils.AspectFrame(webView);
		}

		public VideoComponent Video;
		/// <summary>
		/// Captures Video before awaiting, so a later GetHeaderView that replaces the field cannot
		/// redirect this load. After LoadOptional, the source becomes the stream URL, or the file
		/// URL when there is no stream. With neither URL the source stays unset. The result is
		/// always true.
		/// </summary>
		public async Task<bool> SetSource(Item item)
        {
			VideoComponent video = Video;
			await item.LoadOptional();

			if (item.StreamUrl != null)
			{
				video.Source = new System.Uri( item.StreamUrl );
			}
			else if (item.FileUrl != null)
			{
				video.Source = new System.Uri(item.FileUrl);
			}

			return true;
        }

        public override View GetHeaderView(Api.Item item, Parent parent, Page page, Design design)
        {
			// Only single items that carry raw data and are YouTube videos get the video player.
			// Other raw items fall through to the embed and image checks.
			if(item.IsSingle && item.HasRaw)
            {
				if(item is YouTubeVideo)
                {
					Video = new VideoComponent(this, design)
					{
						AspectRatio = AspectView.ASPECT_16BY9,
						Width = 0,
						Thumbnail = item.Image,
						Navigation = parent.Navigation,
					};
					// The video view is returned at once, and its source is filled in once loading
					// finishes.
					SetSource(item);
					return Video.View;
				}
			}


			// Any non-blank EmbedUrl takes precedence over the image.
			if (item.IsSingle && !StringUtils.Blank(item.EmbedUrl))
            {
				if (!PlatformUtilsInterface.IsAndroid())
				{
					return GetEmbed(item.EmbedUrl, item.Embed, design);
				}
				else
                {
					return GetEmbed(item.Embed, design);
				}
			}
			else if(item.IsSingle && !StringUtils.Blank(item.Image))
            {
				ImageComponent imageComponent = new ImageComponent(this, design)
				{
					Url = item.Image,
					AspectRatio = AspectView.ASPECT_16BY9,
					Width = 0,
					Corners = 0,
				};

				return imageComponent.View;
            }

			// Items that are not single, or single items with nothing to show, get no header.
			return null;
        }

		/// <summary>
		/// A value of -1 means unset, and GetHyperlink then falls back to the design's own
		/// Hyperlink value.
		/// </summary>
		public long Hyperlink = -1;

		public long GetHyperlink(Design design)
        {
			if(Hyperlink != -1)
            {
				return Hyperlink;
            }
			return design.Hyperlink;
        }

        public override View GetContentView(Item item, Parent parent, Page page, Design design)
        {
			// Header items build their own content. Any other item that is not single gets null.
			if(item is HeaderItem headerItem)
            {
				return headerItem.GetHeaderView();
            }
			else if (item.IsSingle)
			{

				StackLayout stack = new StackLayout();
				// Each block below is gated by design.CheckPage for this renderer's Display
				// against one SHOW_ flag.
				if(design.CheckPage(Display, Design.SHOW_TITLE))
                {
					Label title = new Label()
					{
						Text = TextComponent.GetTitle(item.Title, design),
						TextColor = design.TitleColor,
						Font = design.TitleFont,
						FontFamily = design.TitleFontFamily,
					};

					stack.Children.Add(title);
				}

				// The owner/date row is created when either page flag is set.
				if(design.CheckPage(Display, Design.SHOW_OWNER) || design.CheckPage(Display, Design.SHOW_DATE))
				{
					StackLayout ownerDateStack = new StackLayout()
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.FillAndExpand,
					};
					stack.Children.Add(ownerDateStack);

					// The owner label needs the flag plus an owner with a non-blank title. Owners
					// that are a StaticItem are shown but cannot be tapped.
					if(design.CheckPage(Display, Design.SHOW_OWNER) && item.Owner != null && !StringUtils.Blank(item.Owner.Title))
					{
						Label owner = new Label()
						{
							Text = item.Owner.Title,
							TextColor = design.BodyColor,
							Font = design.BodyFont,
							FontFamily = design.BodyFontFamily,
							HorizontalOptions = LayoutOptions.Start,
						};
						if(!(item.Owner is StaticItem))
                        {
							TapGestureRecognizer tap = new TapGestureRecognizer();

							tap.Tapped += async (s, e)  =>
							{
								parent.Open(item.Owner);
							};
							owner.GestureRecognizers.Add(tap);
						}

						ownerDateStack.Children.Add(owner);
					}
					if(design.CheckPage(Display, Design.SHOW_DATE))
					{
						// If the Created date is blank, the row may hold only the owner, or
						// nothing.
						if (!DateUtils.Blank(item.Created))
						{
							Label created = new Label()
							{
								Text = item.Created.ToString(design.ShortDateFromat),
								TextColor = design.BodyColor,
								Font = design.BodyFont,
								FontFamily = design.BodyFontFamily,
								HorizontalTextAlignment = TextAlignment.End,
								HorizontalOptions = LayoutOptions.EndAndExpand,
								MaxLines = 1,
								LineBreakMode = LineBreakMode.NoWrap
							};
							ownerDateStack.Children.Add(created);
						}
					}
				}

				// Rating sits at the start and the formatted price at the end of one full-width
				// row.
				if(design.CheckPage(Display, Design.SHOW_RATING) || design.CheckPage(Display, Design.SHOW_PRICE))
                {
					StackLayout starStack = new StackLayout()
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.FillAndExpand,
					};

					stack.Children.Add(starStack);

					if(design.CheckPage(Display, Design.SHOW_RATING))
                    {
						View rating = Xamarin.UIUtils.LabelStar(item.Rating, design);
						rating.HorizontalOptions = LayoutOptions.Start;
						starStack.Children.Add(rating);
					}

					if (design.CheckPage(Display, Design.SHOW_PRICE))
					{
						Label label = Xamarin.UIUtils.LabelBody(item.FormattedPrice, design);
						label.HorizontalTextAlignment = TextAlignment.End;
						label.HorizontalOptions = LayoutOptions.EndAndExpand;
						starStack.Children.Add(label);
					}
				}

				if(design.CheckPage(Display, Design.SHOW_DESCRIPTION))
                {
					// Going through LabelComponent gives the body link handling tied to parent.
					// The font and font family are then set from the body design.
					LabelComponent labelComponent = new LabelComponent(this, design)
					{
						Parent = parent,
					};
					Xamarin.AdvancedLabel body = (Xamarin.AdvancedLabel)labelComponent.CreateView();
					
					body.Font = design.BodyFont;
					body.FontFamily = design.BodyFontFamily;

					// When the hyperlink setting resolves to YES, the body is set as HTML;
					// otherwise it is set as plain text.
					if(GetHyperlink(design) == Design.YES)
					{
						body.HtmlText = item.Body;
					}
					else
					{
						body.Text = item.Body;
					}

					stack.Children.Add(body);
				}

				// The stack is wrapped by ViewComponent, WrapComponent and CellComponent in turn,
				// and the CellComponent's view is returned.
				CellComponent cellComponent = new CellComponent(this, design)
				{
					Child = new WrapComponent(this, design)
                    {
						Body = new ViewComponent(this, design, stack).View,
                    }.View
				};

				return cellComponent.View;
			}

			return null;
		}
	}
}
