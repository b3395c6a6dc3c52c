/*
 * The store's offer as GetStoreList delivers it: the packages listed.
 */
using System.Collections.Generic;

namespace Zalvalix.Service.InAppBilling.Models
{
    public class StoreData
    {
        public List<StoreItem> StoreList { get; set; }
    }
}
