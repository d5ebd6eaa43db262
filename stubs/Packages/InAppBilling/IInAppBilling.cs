// Stand-in for Plugin.InAppBilling: IInAppBilling, with the calls the project makes on the store.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
	public interface IInAppBilling
	{
		Task<bool> ConnectAsync (bool enablePendingPurchases = true);

		Task DisconnectAsync ();

		Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync (ItemType itemType, params string[] productIds);

		Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync (ItemType itemType);

		Task<InAppBillingPurchase> PurchaseAsync (string productId, ItemType itemType);

		Task<bool> ConsumePurchaseAsync (string productId, string purchaseToken);
	}
}
