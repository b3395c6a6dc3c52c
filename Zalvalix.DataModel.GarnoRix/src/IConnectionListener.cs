/*
 * Registered through IDevice.SetConnectionListener to receive a device's connection state changes.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IConnectionListener
    {
        void OnConnectionStateChanged(IDevice device, bool state);
    }
}
