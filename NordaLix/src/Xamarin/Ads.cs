/*
 * Tracks whether ads are removed for a configured in-app product. RemoveAds buys the product and
 * RestorePurchases restores it, both through InAppUtils. Each passes its result to ProcessRemove,
 * which on success stores a flag under SETTING and raises AdsRemoved. Removed reads that stored
 * flag and defaults to false.
 */
using NordaLix.Utils;
using System.Threading.Tasks;

namespace NordaLix.Xamarin
{
    public static class Ads
    {
        public delegate void AdsRemovedHandler();
        public static event AdsRemovedHandler AdsRemoved;

        public const string SETTING = "adsremoved";

        static void OnAdsRemoved()
        {
            AdsRemoved?.Invoke();
        }

        public static string ProductId = "";

        /// <summary>
        /// HasAds is false while ProductId is blank, which makes both purchase paths return false
        /// without contacting billing.
        /// </summary>
        public static bool HasAds
        {
            get { return !StringUtils.Blank(ProductId); }
        }

        public static bool Removed => Settings.Get(SETTING, false);


        public static async Task<bool> RemoveAds()
        {
            if (HasAds)
            {
                bool result = await InAppUtils.Purchase(ProductId);
                return await ProcessRemove(result);
            }

            return false;
        }

        public static async Task<bool> RestorePurchases()
        {
            if (HasAds)
            {
                bool result = await InAppUtils.RestorePurchase(ProductId);
                return await ProcessRemove(result);
            }

            return false;
        }

        /// <summary>
        /// Only a true result writes the flag, so a failed attempt leaves any earlier stored flag
        /// as it was.
        /// </summary>
        public static async Task<bool> ProcessRemove(bool result)
        {
            if (result)
            {
                Settings.Set(SETTING, true);
                OnAdsRemoved();
            }

            return result;
        }
    }
}
