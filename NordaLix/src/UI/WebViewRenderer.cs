/*
 * Opens an item's link in an AdvancedWebView that uses the app's user agent, with
 * NordaLix.WebViewSuffix appended to the URL. Items without a link are refused with 0. Items that
 * have one score 10 when HandleLinks is OPEN_WEBVIEW and 1 otherwise.
 */
using NordaLix.Api;
using Xamarin.Forms;
using NordaLix.UI.Theme;
using NordaLix.Utils;
namespace NordaLix.UI
{
	public class WebViewRenderer : PageRenderer
	{
		public override long CanRender(Item item, long index)
		{
			if (StringUtils.Blank(item.Link)) return 0;
			if (item.HandleLinks == Item.OPEN_WEBVIEW) return 10;
			return 1;
		}
		public override View Render(Item item, Parent parent, Page page, Design design, long index)
		{
			var web = new Xamarin.AdvancedWebView
			{
				Source = item.Link + NordaLix.WebViewSuffix,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				UserAgent = NordaLix.UserAgent
			};
			return web;
		}
	}
}
