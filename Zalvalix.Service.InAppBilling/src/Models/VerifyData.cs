namespace Zalvalix.Service.InAppBilling.Models
{
    /// <summary>
    /// The purchase server's confirmation of a purchase.
    /// </summary>
    public class VerifyData
    {
        /// <summary>
        /// Functionality ids the purchase unlocks.
        /// </summary>
        public int[] FunctionalityId { get; set; }
        public int ExpirationDays { get; set; }
    }
}
