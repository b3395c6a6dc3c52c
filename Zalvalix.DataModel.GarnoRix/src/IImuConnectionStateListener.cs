/*
 * Installed through IDevice.SetImuConnectionStateListener; reports the IMU link and, separately,
 * the SmartRoom Distocom link.
 */
namespace Zalvalix.DataModel.GarnoRix
{
    public interface IImuConnectionStateListener
    {
        void OnImuConnectionStateChanged(bool isConnected);

        void OnSmartRoomDistocomConnectionChanged(bool isDistocomConnected);
    }
}
