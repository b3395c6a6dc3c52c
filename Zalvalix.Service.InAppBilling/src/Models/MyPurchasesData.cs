using System.Collections.Generic;

namespace Zalvalix.Service.InAppBilling.Models
{
    public class MyPurchasesData
    {
        public List<PurchasedItem> Active { get; set; }

        /// <summary>
        /// Lapsed packages, offered again in the store.
        /// </summary>
        public List<StoreItem> Deactivated { get; set; }
    }
}
