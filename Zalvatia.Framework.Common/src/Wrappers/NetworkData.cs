namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// State of the active network.
    /// </summary>
    public class NetworkData
    {
        public ConnectivityState ConnectivityState { get; set; }
        public bool HasInternet { get; set; }
        public bool IsWifi { get; set; }
    }
}
