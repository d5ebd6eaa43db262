/*
 * Wraps the InAppBilling plugin to buy and restore in-app products, and broadcasts the results
 * through PurchaseMade. Each operation connects, does its work and disconnects in a finally block.
 * Errors are written to the console and surface only as false or null results. RestorePurchase
 * builds on RestorePurchases by searching the returned purchases for one product id.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NordaLix.Xamarin
{
    public static class InAppUtils
    {

        public delegate void PurchaseMadeHandler(IEnumerable<InAppBillingPurchase> purchases);

        public static event PurchaseMadeHandler PurchaseMade;

        /// <summary>
        /// Wraps a single purchase in a list so subscribers always receive a collection.
        /// </summary>
        static void OnPurchaseMade(InAppBillingPurchase purchase)
        {
            List<InAppBillingPurchase> purchases = new List<InAppBillingPurchase>
            {
                purchase
            };
            
            PurchaseMade?.Invoke(purchases);
        }

        static void OnPurchaseMade(IEnumerable<InAppBillingPurchase> purchases)
        {
            PurchaseMade?.Invoke(purchases);
        }

        public const string TEST_PURCHASED = "android.test.purchased";

        public static async Task<bool> Purchase(string productId)
        {

            // Looks up product info for the id, then tries each returned product in turn and stops
            // at the first one that yields a purchase. That purchase is consumed right away,
            // before PurchaseMade is raised and true is returned.
            var billing = CrossInAppBilling.Current;
            try
            {
                try
                {
                    var connected = await billing.ConnectAsync(true);
                    if (connected)
                    {
                        var productInfo = await billing.GetProductInfoAsync(ItemType.InAppPurchase, new string[] { productId });
                        // A null or empty product list, or a run in which no purchase comes back,
                        // falls through to false.
                        if (productInfo != null)
                        {
                            
                            foreach (InAppBillingProduct product in productInfo)
                            {
                                InAppBillingPurchase purchase = await billing.PurchaseAsync(product.ProductId, ItemType.InAppPurchase);
                                if (purchase != null)
                                {
                                    await billing.ConsumePurchaseAsync(product.ProductId, purchase.PurchaseToken);
                                    OnPurchaseMade(purchase);
                                    return true;
                                }

                               
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception from connecting, lookup, purchasing or consuming is logged
                    // here, and the method then returns false.
                    Console.WriteLine(e.Message);
                    Console.WriteLine(e.StackTrace);
                }
            }
            finally
            {
                // Disconnect runs on every path, including the early return of true inside the
                // loop.
                await billing.DisconnectAsync();
            }

            return false;
        }
        
        /// <summary>
        /// Compares ids with exact, case-sensitive equality. Returns false when restoring failed,
        /// returned null, or found no match.
        /// </summary>
        public static async Task<bool> RestorePurchase(string product)
        {

            // This raises PurchaseMade with every owned purchase, whether or not any of them
            // matches product.
            IEnumerable<InAppBillingPurchase> purchases = await RestorePurchases();
            
            if (purchases != null)
            {
                foreach (InAppBillingPurchase purchase in purchases)
                {
                    if (purchase.ProductId == product)
                    {
                        return true;
                    }
                }
               
            }
            return false;
        }

        public static async Task<IEnumerable<InAppBillingPurchase>> RestorePurchases()
        {
            IEnumerable<InAppBillingPurchase> purchases = null;
            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);
                if (connected)
                {
                    // Queries only owned in-app purchases, not subscriptions.
                    purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                    // Subscribers are notified even when the query returns null or an empty list,
                    // and they receive that value as is.
                    OnPurchaseMade(purchases);
                }

            }
            catch (Exception x)
            {
                Console.WriteLine(x.Message);
                Console.WriteLine(x.StackTrace);
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Null when the connection failed or an exception was caught.
            return purchases;
        }
    }
}
