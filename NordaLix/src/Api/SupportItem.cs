/*
 * Web item whose link is preset to the support address constant.
 */
namespace NordaLix.Api
{
	public class SupportItem : WebItem
	{
		public const string SUPPORT_URL = "https://support.vendor.example";

		public SupportItem() : base()
		{
			Link = SUPPORT_URL;
		}
	}
}
