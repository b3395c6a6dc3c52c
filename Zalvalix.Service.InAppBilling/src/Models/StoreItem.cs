/*
 * A store package, as StoreData and MyPurchasesData.Deactivated carry it: id, title key, price
 * text, flags for unlimited, trial and current subscription, and popup texts.
 */
namespace Zalvalix.Service.InAppBilling.Models
{
    /// <summary>
    /// A package offered in the store.
    /// </summary>
    public class StoreItem
    {
        public string StoreId { get; set; }
        public string TitleKey { get; set; }
        public string LocalizedPrice { get; set; }
        public bool IsUnlimited { get; set; }
        public bool Trial { get; set; }
        public bool IsCurrentlySubscribed { get; set; }
        public string PopupTitle { get; set; }
        public string PopupDescription { get; set; }
    }
}
