namespace NordaLix.Api
{
	/// <summary>
	/// A static item with HandleLinks set to 1.
	/// </summary>
	public class WebItem : StaticItem
	{
		public WebItem() : base()
		{
			HandleLinks = 1;
		}
	}
}
