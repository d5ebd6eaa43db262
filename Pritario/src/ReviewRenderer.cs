/*
 * Renders WordPress review posts as a list row and as a detail page. GetViews builds the row: a
 * poster with headline and ratings, a content-rating grid, and at most one embedded video or audio
 * player. On large screens the grid sits inside the poster panel; on small screens it follows it.
 * GetContentView builds the detail page: rental links, a summary, the content breakdown split into
 * headed sections, and the post body. GetContentView stores its parent in a field that CreateText
 * and AddContentView read, so those run correctly only after it sets that field.
 */
using NordaLix;
using NordaLix.UI;
using NordaLix.Api;
using NordaLix.Utils;
using NordaLix.Xamarin;
using NordaLix.Api.Podcast;
using NordaLix.Api.Wordpress;
using NordaLix.Api.YouTube;
using NordaLix.Api.Facebook;
using NordaLix.UI.Theme;
using Xamarin.Forms;
using System.Collections.Generic;

namespace Pritario
{
public class ReviewRenderer: ViewSwipeHeaderRenderer
{
	/// <summary>
	/// Background of the grid's header cells; public and static, so a change affects every
	/// instance.
	/// </summary>
	public static Color HeaderColor = Color.FromHex("#EEEEEE");
	/// <summary>
	/// Text color of the grid's row labels.
	/// </summary>
	public static Color RowColor = Color.FromHex("#333333");
	public ReviewRenderer(): base()
	{

		StaticHeader = false;
		Priority = 3;
	}
	public override long CanRender(Item item, long index)
	{
		// Returning -1 declines the item; only WordPress posts that Pritario.IsReview accepts are
		// rendered here, at Priority 3.
		if(!(item is WordpressPost) || (!Pritario.IsReview((WordpressPost) item))) return -1;
		return Priority;
	}
	/// <summary>
	/// Returns null when the post has no usable rental link, and GetContentView then skips the
	/// whole "Watch" section. The layout is created only when the first button is needed.
	/// </summary>
	public View RentalView(WordpressPost post)
	{
		bool inTheaters = Pritario.InTheaters(post);

		FlexLayout flex = null;
		HashMap<string, object> meta = post.Meta;
		if(Pritario.Acceptable(meta))
		{
			// For a post in theaters, a missing or blank theater-link entry is filled from the
			// title. This writes into post.Meta, so the generated link stays on the post and is
			// listed below like any other rental.
			if(inTheaters)
			{
				if(!meta.ContainsKey(Pritario.FANDANGO))
					meta.Add(Pritario.FANDANGO, Pritario.Fandango(post.Title));
				else if(StringUtils.Blank((string) meta.Get(Pritario.FANDANGO)))
					meta[Pritario.FANDANGO] = Pritario.Fandango(post.Title);
			}
			foreach(string name in Pritario.RENTALS)
			{
				// Each rental name is looked up under RENTAL_PREFIX plus the name, and its button
				// image is the resource whose name ends in that name plus "square.png".
				if(meta.ContainsKey(Pritario.RENTAL_PREFIX+name))
				{
					string link = (string) meta.Get(Pritario.RENTAL_PREFIX+name);
					if(!StringUtils.Blank(link))
					{
						if(flex == null) flex = new FlexLayout(){Direction = FlexDirection.Column};
						ImageButton linkButton = new ImageButton {
							HeightRequest = 60, WidthRequest = 60, Margin = new Thickness(0,0,10,0),
							Source = NordaLix.NordaLix.GetImage("BelviLix.Images.rentals."+name+"square.png"),
						};
						// link is declared inside the loop body, so each handler captures its own
						// URL, not the last one.
						linkButton.Clicked += async (sender, args) => { PlatformUtilsInterface.OpenUrl (link); };
						flex.Children.Add(linkButton);
					}
				}
			}
		}

		return flex;
	}
	/// <summary>
	/// Appends one 16:9, full-width panel to views. The panel holds a 2:3 poster at full height
	/// beside a column with the headline, quality, acceptability and an optional description.
	/// </summary>
	public void PosterView(Design design, WordpressPost post, List<View> views)
	{
		AspectImage poster = new AspectImage{
			Source = NordaLix.NordaLix.GetImage(post.Image),
			VerticalOptions = LayoutOptions.StartAndExpand,
			HorizontalOptions = LayoutOptions.Start,
			AspectView = {
				AspectRatio = 2.0 / 3,
				PercentageHeight = 100,
			}
		};

		string headline = (string) post.GetMeta(Pritario.HEADLINE);
		// A blank headline gives an empty label; otherwise it is quoted and upper-cased, e.g.
		// great fun becomes "GREAT FUN" with the quotes.
		Label headlineLabel = new Label{Text = StringUtils.Blank(headline) ? "" : "\""+headline.ToUpper()+"\"",
			TextColor = Xamarin.Forms.Color.FromHex("#444444"), FontAttributes = FontAttributes.Italic
		};
		string acceptability = (string) post.GetMeta(Pritario.ACCEPTABILITY);
		StackLayout stack = new StackLayout
		{
			Orientation = StackOrientation.Vertical, Padding = design.CellMargin,
			VerticalOptions = LayoutOptions.StartAndExpand,
			HorizontalOptions = LayoutOptions.FillAndExpand,
			Children = {
				headlineLabel,
				Pritario.GetQuality(post),
				Pritario.GetAcceptability(post),
			},
		};
		// The description label is added only when the acceptability value is a key of
		// ACCEPT_DESC.
		if(Pritario.ACCEPT_DESC.ContainsKey(acceptability))
			stack.Children.Add(new Label{Text = Pritario.ACCEPT_DESC[acceptability]});
		// On large screens the content grid sits beside the poster; GetViews adds it as a
		// separate view on small screens, so it appears exactly once.
		if(PlatformUtilsInterface.IsLarge()) ContentTable(post, stack);

		StackLayout overlay = new StackLayout
		{
			Orientation = StackOrientation.Horizontal,
			HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand,
			Children = {
				poster,
				stack,
			}
		};

		AspectFrame aspect =UIUtils.AspectFrame(overlay);
		aspect.AspectView.PercentageWidth = 100;
		aspect.AspectView.AspectRatio = 16.0 / 9;

		views.Add(aspect);
	}

	/// <summary>
	/// Markers that AddContentView wraps around each recognised heading so the loop can find where
	/// a title and its body begin and end.
	/// </summary>
	public static string START = "<content>";
	public static string END = "</content>";

	/// <summary>
	/// Bold, centered header text with a 4-unit light gray bar along its bottom edge.
	/// </summary>
	public View HeaderLabel(string text)
	{
		Label label = new Label{Text = text, Font = Font.BoldSystemFontOfSize(Device.GetNamedSize(NamedSize.Small, typeof(Label))),
			VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalTextAlignment = TextAlignment.Center,HorizontalTextAlignment = TextAlignment.Center,
			Margin = 0
		};
		return new StackLayout
		{
			BackgroundColor = HeaderColor,
			VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,
			Children = {
				label,
				new StackLayout{Margin = 0, HeightRequest = 4, HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.End, BackgroundColor = Color.LightGray}
			}
		};
	}
	public View ColumnLabel(string text)
	{
		Label label = new Label{TextColor = RowColor, Text = text, Font = Font.SystemFontOfSize(Device.GetNamedSize(NamedSize.Small, typeof(Label))),
			VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
			VerticalTextAlignment = TextAlignment.Center,HorizontalTextAlignment = TextAlignment.Center,
		};
		return GridCell(label);
	}
	/// <summary>
	/// A 14-unit circle, filled with CONTENT_COLORS[index] when active and dark gray otherwise;
	/// index must be a valid position in CONTENT_COLORS.
	/// </summary>
	public View ContentCell(bool active, int index)
	{
		Frame frame = UIUtils.Circle(14, active ? Pritario.CONTENT_COLORS[index] : Color.DarkGray);
		frame.BorderColor = Color.LightGray;

		StackLayout stack = new StackLayout
		{
			VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand,
			Children = {
				UIUtils.Center(frame)
			}
		};

		return GridCell(stack);
	}
	/// <summary>
	/// Wraps a view with a 1-unit light gray rule at its bottom, giving the grid its row lines.
	/// </summary>
	public View GridCell(View view)
	{
		return new StackLayout
		{
			VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill,
			Children = {
				view,
				new StackLayout{Margin = 0, HeightRequest = 1, HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.End, BackgroundColor = Color.LightGray}
			}
		};
	}
	/// <summary>
	/// A non-blank LANGUAGE entry is the signal that the post has content ratings; without it no
	/// grid is added. This overload adds a 5-unit right margin.
	/// </summary>
	public void ContentTable(WordpressPost post, StackLayout view)
	{
		if(!StringUtils.Blank((string) post.GetMeta(Pritario.LANGUAGE)))
		{
			View table = ContentTable(post);
			table.Margin = new Thickness(0,0,5,0);
			view.Children.Add(table);
		}
	}
	public void ContentTable(WordpressPost post, List<View> views)
	{
		if(!StringUtils.Blank((string) post.GetMeta(Pritario.LANGUAGE)))
		{
			views.Add(ContentTable(post));
		}
	}
	/// <summary>
	/// The grid has 5 star-sized rows and 5 columns. The label column is 1.2 times as wide as each
	/// rating column, and the result is framed at 16:9, full width.
	/// </summary>
	public View ContentTable(WordpressPost post)
	{
		Grid grid = new Grid
		{
			ColumnSpacing = 0, RowSpacing = 0,
		};
		grid.RowDefinitions.Add(new RowDefinition{Height = new GridLength(1, GridUnitType.Star)});
		grid.RowDefinitions.Add(new RowDefinition{Height = new GridLength(1, GridUnitType.Star)});
		grid.RowDefinitions.Add(new RowDefinition{Height = new GridLength(1, GridUnitType.Star)});
		grid.RowDefinitions.Add(new RowDefinition{Height = new GridLength(1, GridUnitType.Star)});
		grid.RowDefinitions.Add(new RowDefinition{Height = new GridLength(1, GridUnitType.Star)});
		grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1.2, GridUnitType.Star)});
		grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});
		grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});
		grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});
		grid.ColumnDefinitions.Add(new ColumnDefinition{Width = new GridLength(1, GridUnitType.Star)});
		grid.Children.Add(HeaderLabel(" "),0,0);
		grid.Children.Add(HeaderLabel("None"),1,0);
		grid.Children.Add(HeaderLabel("Light"),2,0);
		grid.Children.Add(HeaderLabel("Moderate"),3,0);
		grid.Children.Add(HeaderLabel("Heavy"),4,0);

		// The row labels are fixed, so row r+1 shows CONTENT_TYPES[r] under whatever label is at
		// that row.
		grid.Children.Add(ColumnLabel("Language"),0,1);
		grid.Children.Add(ColumnLabel("Violence"),0,2);
		grid.Children.Add(ColumnLabel("Sex"),0,3);
		grid.Children.Add(ColumnLabel("Nudity"),0,4);

		for(int row = 0; row < Pritario.CONTENT_TYPES.Length; row ++)
		{
			string key = Pritario.CONTENT_TYPES[row];
			string value = (string) post.GetMeta(key);
			// Exactly the cell whose index equals the score is lit. A score of 2 lights column 3,
			// "Moderate"; a score outside the color range lights none.
			for(int index = 0; index < Pritario.CONTENT_COLORS.Length; index ++)
			{
				bool active = Pritario.ContentScore(value) == index;
				grid.Children.Add(ContentCell(active, index),index+1,row+1);
			}
		}

		AspectFrame frame = UIUtils.AspectFrame(grid);
		frame.AspectView.PercentageWidth = 100;
		frame.AspectView.AspectRatio = 16.0 / 9;

		return frame;
	}

	/// <summary>
	/// Adds at most one embed, checking in order for YouTube, then a Facebook video, then
	/// SoundCloud; the first non-blank one wins.
	/// </summary>
	public void MediaView(Design design, Item item, List<View> views)
	{
		string youTube = (string) item.GetMeta(Pritario.YOUTUBE);
		string facebookVideo = (string) item.GetMeta(Pritario.FACEBOOK);
		string soundCloud = (string) item.GetMeta(Pritario.SOUNDCLOUD);

		if(!StringUtils.Blank(youTube))
		{
			YouTubeVideo video = new YouTubeVideo(youTube);
			views.Add(GetEmbed(video.Embed, design));
		} else if(!StringUtils.Blank(facebookVideo))
		{
			views.Add(GetEmbed(HtmlUtils.Iframe(Facebook.GetVideoEmbedUrl(facebookVideo)), design));
		}
		else if(!StringUtils.Blank(soundCloud))
		{
			views.Add(GetEmbed(HtmlUtils.Iframe(SoundCloudPodcast.GetEmbed(soundCloud)), design));
		}
	}
	public override List<View> GetViews(Item item, Design design)
	{
		// CanRender accepts only WordpressPost items, which this cast relies on.
		WordpressPost post = (WordpressPost) item;

		List<View> views = new List<View>();

		// The poster panel comes first, then the small-screen grid, then media, and the list keeps
		// that display order.
		PosterView(design, post, views);

		if(!PlatformUtilsInterface.IsLarge()) ContentTable(post, views);

		MediaView(design, item, views);

		return views;
	}

	public void AddView(Design design, StackLayout stack, Item item, string title, string meta)
	{
		AddView(design, stack, title, (string) item.GetMeta(meta));
	}
	public void AddView(Design design, StackLayout stack, string title, string content)
	{
		// Null or blank content adds nothing.
		if(content != null && !StringUtils.Blank(content))
		{
			TextComponent text = CreateText(design, title, content);
			stack.Children.Add(text.View);
		}
	}
	/// <summary>
	/// Appends a colon to the title and decodes HTML entities in the body. It uses the parent field
	/// set by GetContentView.
	/// </summary>
	public TextComponent CreateText(Design design, string title, string content)
	{
		return new TextComponent(this, design){
			Parent = parent,
			Title = title+":",
			Body = HtmlUtils.DecodeHtml(content),
			Hyperlink = true,
			TitleFont = design.TitleFont,
			BodyFont = design.BodyFont,
			TitleLines = 1
		};
	}
	/// <summary>
	/// Content that contains "Violence:" is treated as a structured breakdown; anything else is
	/// shown as plain text by AddView. The breakdown starts with a title-only heading.
	/// </summary>
	public void AddContentView(Design design, StackLayout stack, Item item, string title)
	{
		string content = (string) item.GetMeta(Pritario.CONTENT);
		if(content != null && !StringUtils.Blank(content) && content.Contains("Violence:"))
		{
			stack.Children.Add(CreateText(design, title, "").View);
			content = HtmlUtils.DecodeHtml(content);
			// Each group in CONTENT_HEADINGS holds alternative spellings. Only the first spelling
			// found in a group is marked, but Replace marks every occurrence of it. For example,
			// "Language: mild. Violence: some" becomes START Language: END mild. START Violence:
			// END some.
			foreach(List<string> list in Pritario.CONTENT_HEADINGS)
			{
				bool replaced = false;
				foreach(string heading in list)
				{
					string label = heading+":";
					if(content.Contains(label))
					{
						content = content.Replace(label, START+label+END);
						replaced = true;
					}
					if(replaced) break;
				}
			}
			// Text before the first heading gets a section of its own, with no heading.
			if(!content.TrimStart().StartsWith(START)) content = START+END+content;
			int begin = 0;
			bool done = false;

			// Each pass emits one heading and the body up to the next START marker; the last body
			// runs to the end of the text.
			while(!done)
			{
				// start is the next marker from begin, end is the closing marker after it, and
				// bodyEnd is the following opening marker, or the end of the text on the last
				// pass.
				int start = content.IndexOf(START, begin);
    			int end = content.IndexOf(END,start);
				int bodyEnd = content.IndexOf(START,end);
				if(bodyEnd >= 0) begin = bodyEnd;
				else
				{
					bodyEnd = content.Length;
					done = true;
				}

				string body = content.Substring(end+END.Length, bodyEnd - (end+END.Length)).Trim();

				// A non-empty body gets a final period unless it already has one, so "some"
				// becomes "some."; an empty body stays empty.
				if(body.Length > 0)
					body += body.Substring(body.Length-1,1).Equals(".") ? "" : ".";

				// The title keeps its colon, e.g. "Violence:". The leading section added for text
				// before the first heading gets an empty title.
				TextComponent component = new TextComponent(this, design){
					Parent = parent,
					Title = content.Substring(start+START.Length, end - (start+START.Length)).Trim(),
					Body = body,
					Hyperlink = true,
					TitleFont = design.BodyFont.WithAttributes(FontAttributes.Bold),
					BodyFont = design.BodyFont,
				};

				stack.Children.Add(component.View);
			}
		}
		else AddView(design, stack, title, content);
	}
	/// <summary>
	/// Set by every GetContentView call and read later by CreateText and AddContentView, so it
	/// holds the parent of the most recent call.
	/// </summary>
	Parent parent;
	public override View GetContentView(Item item, Parent parent, Page page, Design design)
	{
		this.parent = parent;
		StackLayout stack = new StackLayout
		{
			Orientation = StackOrientation.Vertical, Margin = design.CellMargin,
			BackgroundColor = design.BodyBackgroundColor,
		};
		View rentals = RentalView((WordpressPost) item);
		if(rentals != null)
		{
			// The "Watch" heading is added only when RentalView found at least one link.
			stack.Children.Add(CreateText(design, "Watch "+item.Title,"").View);
			stack.Children.Add(rentals);
		}
		string summary = (string)item.GetMeta(Pritario.INBRIEF);
		// INBRIEF is preferred; SUMMARY is used only when INBRIEF is blank.
		if(StringUtils.Blank(summary)) summary = (string)item.GetMeta(Pritario.SUMMARY);
		AddView(design, stack, "What You Need To Know", summary);
		AddContentView(design, stack, item, "Content");
		AddView(design, stack, "More Detail", item.Body);
			
		return stack;
	}
}
}
