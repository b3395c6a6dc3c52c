namespace Zalvalix.Service.InAppBilling.Models
{
    /// <summary>
    /// The signed purchase data (JSON) that Google Play returns.
    /// </summary>
    public class SignedData
    {
        public string PurchaseToken { get; set; }
    }
}
