/*
 * Receives readings once registered with IDevice.SetDistanceReceivedListener: distances,
 * orientation quaternions, areas and volumes, each wrapped in its own argument object.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.GarnoRix.Devices;

namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDistanceRecived
    {
        void OnDistanceReceived(DistanceEventArgs distance);
        void OnQuaternionReceived(QuaternionEventArgs quaternionEventArgs);
        void OnAreaReceived(AreaEventArgs areaEventArgs);
        void OnVolumeReceived(VolumeEventArgs volumeEventArgs);
    }
}
