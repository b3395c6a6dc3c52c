namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// Tracks the network state of the device.
    /// </summary>
    public interface IConnectivityDataProvider
    {
    }
}
