/*
 * Callback passed to IDistoDeviceAbstraction.FindAvailableDevices and told of each device found.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDistoDeviceListener
    {
        void OnAvailableDeviceFound(IDevice device);
    }
}
