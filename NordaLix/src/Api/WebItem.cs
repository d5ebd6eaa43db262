namespace NordaLix.Api
{
	/// <summary>
	/// A static item with HandleLinks set to OPEN_WEBVIEW.
	/// </summary>
	public class WebItem : StaticItem
	{
		public WebItem() : base()
		{
			HandleLinks = OPEN_WEBVIEW;
		}
	}
}
