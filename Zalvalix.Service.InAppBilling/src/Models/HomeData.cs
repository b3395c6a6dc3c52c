namespace Zalvalix.Service.InAppBilling.Models
{
    /// <summary>
    /// The purchase server's answer for the home screen.
    /// </summary>
    public class HomeData
    {
        /// <summary>
        /// Functionality ids the user has purchased.
        /// </summary>
        public int[] Items { get; set; }
        public bool HasNotification { get; set; }
        public bool AccountHold { get; set; }
        public bool AccountPaused { get; set; }
    }
}
