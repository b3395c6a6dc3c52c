/*
 * Pairs one measured value with the MeasureType that classifies it, for AreaAndVolumeReceived
 * subscribers; both are fixed at construction.
 */
using Zalvalix.DataModel.Localization;

namespace Zalvalix.DataModel.GarnoRix.Devices
{
    public class DeviceAreaAndVolumeEventArgs
    {
        public double DistanceInMeters { get; }

        public MeasureType MeasureType { get; }

        public DeviceAreaAndVolumeEventArgs(double distanceInMeters, MeasureType measureType)
        {
            this.DistanceInMeters = distanceInMeters;
            this.MeasureType = measureType;
        }
    }
}
