// Stand-in for Plugin.InAppBilling: the store the stand-in answers with; it connects, offers no products, holds no purchases and refuses to sell.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
	class UnpaidInAppBilling : IInAppBilling
	{
		public Task<bool> ConnectAsync (bool enablePendingPurchases = true)
		{
			return Task.FromResult (true);
		}

		public Task DisconnectAsync ()
		{
			return Task.CompletedTask;
		}

		public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync (ItemType itemType, params string[] productIds)
		{
			return Task.FromResult<IEnumerable<InAppBillingProduct>> (new InAppBillingProduct[0]);
		}

		public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync (ItemType itemType)
		{
			return Task.FromResult<IEnumerable<InAppBillingPurchase>> (new InAppBillingPurchase[0]);
		}

		/// <summary>
		/// This always fails with InvalidOperationException, while Plugin.InAppBilling reports
		/// failed purchases as InAppBillingPurchaseException.
		/// </summary>
		public Task<InAppBillingPurchase> PurchaseAsync (string productId, ItemType itemType)
		{
			return Task.FromException<InAppBillingPurchase> (new InvalidOperationException ("Item unavailable: " + productId));
		}

		public Task<bool> ConsumePurchaseAsync (string productId, string purchaseToken)
		{
			return Task.FromResult (false);
		}
	}
}
