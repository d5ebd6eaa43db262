// Stand-in for Plugin.InAppBilling: ItemType (one-time purchase or subscription).
namespace Plugin.InAppBilling
{
	public enum ItemType
	{
		InAppPurchase,
		Subscription
	}
}
