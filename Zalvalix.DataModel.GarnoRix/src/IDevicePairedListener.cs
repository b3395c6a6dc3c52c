/*
 * Registered through IDevice.SetDevicePairedListener to receive the device that has been paired.
 */
using Zalvalix.DataModel.GarnoRix;


namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDevicePairedListener
    {

        void OnDevicePaired(IDevice device);
    }
}
