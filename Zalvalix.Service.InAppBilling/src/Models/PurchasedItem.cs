/*
 * An active purchase as MyPurchasesData.Active lists it: store package id, subscription kind,
 * title key, price text, renewal flag, expiration days and the unlocked functionality ids.
 */
using Zalvalix.Service.InAppBilling.Enums;

namespace Zalvalix.Service.InAppBilling.Models
{
    public class PurchasedItem
    {
        public string StoreId { get; set; }
        public SubscriptionType Type { get; set; }
        public string TitleKey { get; set; }
        public string LocalizedPrice { get; set; }
        public bool IsEnabledRenew { get; set; }
        public int ExpirationDays { get; set; }

        /// <summary>
        /// Functionality ids the purchase unlocks.
        /// </summary>
        public int[] Items { get; set; }
    }
}
