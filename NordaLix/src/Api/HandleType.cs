namespace NordaLix.Api
{
	/// <summary>
	/// How a link is opened; the values match Item.OPEN_DEFAULT to Item.LOAD_BROWSER and are
	/// compared as long with HandleLinks.
	/// </summary>
	public enum HandleType
	{
		Native = 0,
		WebView = 1,
		Browser = 2,
		InApp = 3,
		WebViewLoad = 4,
		BrowserLoad = 5
	}
}
