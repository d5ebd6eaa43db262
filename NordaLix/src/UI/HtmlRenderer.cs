/*
 * Shows an item's Html in a WebView. A viewport meta tag and a style block are spliced in first;
 * the style forces a sans-serif font and full-width images. Items with blank Html are refused with
 * 0, and the rest are claimed at Priority.
 */
using System;
using System.Linq;
using NordaLix.Api;
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Utils;
namespace NordaLix.UI
{
	public class HtmlRenderer : PageRenderer
	{
		public virtual string GetHeader()
		{
			// The header is rebuilt on each call from the current Header and Style, so changes to
			// either property apply to the next rendered item.
			return Header + "<style>" + Style + "</style>";
		}
		public string Style { get; set; } = "* { font-family: sans-serif !important; } img { width: 100% !important; } ";
		public string Header { get; set; } = "<meta name=\"viewport\" content=\"width=device-width, user-scalable=no\" />";
		public override long CanRender(Item item, long index)
		{
			if (StringUtils.Blank(item.Html)) return 0;
			return Priority;
		}

		public virtual HtmlWebViewSource GetHtml(Item item)
		{
			string value = item.Html;
			string low = value.ToLower();
			// Tags are searched in a lowercased copy, so any casing matches. An existing head gets
			// the header just before its closing tag. A bare <body> gets a new head in front of
			// it. A body tag with attributes is wrapped in html and head. Content with no body tag
			// at all is also wrapped in body.
			if (low.Contains("</head>")) value = value.Insert(low.IndexOf("</head>"), GetHeader());
			else if (low.Contains("<body>")) value = value.Insert(low.IndexOf("<body>"), "<head>" + GetHeader() + "</head>");
			else if(low.Contains("<body")) value = "<html><head>" + GetHeader() + "</head>" + value + "</html>";
			else value = "<html><head>" + GetHeader() + "</head><body>" + value + "</body></html>";
			HtmlWebViewSource source = new HtmlWebViewSource
			{
				Html=value
			};
			return source;
		}
		public override View Render(Item item, Parent parent, Page page, Design design, long index)
		{
			var web = new WebView
			{
				Source = GetHtml(item),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			return web;
		}
	}
}
