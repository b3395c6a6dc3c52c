/*
 * Defines the payload objects that carry device readings and status to their receivers: a leveling
 * status, a polar measurement result, a model string, an area, a volume, and an orientation
 * quaternion with a timestamp. Each is fixed at construction: the constructor stores its argument
 * and the getter returns it unchanged.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.Service.P2P.Utils;
using System;

namespace Zalvalix.DataModel.GarnoRix
{

    public class LevelStatusArgs: EventArgs
    {

        public DistoLevelStatus Status { get; private set; }

        public LevelStatusArgs(DistoLevelStatus status)
        {
            Status = status;
        }
    }

    public class MeasurePolarEventArgs: EventArgs
    {
        private readonly MeasurePolarResult _measurePolarResult;

        public MeasurePolarResult MeasurePolarResult
        {
            get
            {
                return _measurePolarResult;
            }
        }

        public MeasurePolarEventArgs(MeasurePolarResult measurePolarResult)
        {
            _measurePolarResult = measurePolarResult;
        }
    }

    public class DeviceModelEventArgs : EventArgs
    {
        private readonly string _deviceModel;

        public string DeviceModel
        {
            get
            {
                return _deviceModel;
            }
        }

        public DeviceModelEventArgs(string deviceModel)
        {
            _deviceModel = deviceModel;
        }
    }
    /// <summary>
    /// Does not derive from EventArgs; it is handed directly to IDistanceRecived.OnAreaReceived, as
    /// VolumeEventArgs is to OnVolumeReceived.
    /// </summary>
    public class AreaEventArgs
    {

        public double AreaInMeters { get; }

        public AreaEventArgs(double areaInMeters)
        {
            this.AreaInMeters = areaInMeters;
        }
    }

    public class VolumeEventArgs
    {
        public double VolumeInMeters { get; }

        public VolumeEventArgs(double volumeInMeters)
        {
            this.VolumeInMeters = volumeInMeters;
        }
    }

    public class QuaternionEventArgs : EventArgs
    {
        /// <summary>
        /// Stored exactly as given; this class applies no unit or epoch to it.
        /// </summary>
        private readonly int _timeStamp;
        private readonly Quaternion _quaternion;

        public int TimeStamp => _timeStamp;

        public Quaternion Quaternion => _quaternion;

        public QuaternionEventArgs(Quaternion quaternion, int timeStamp)
        {
            _quaternion = quaternion;
            _timeStamp = timeStamp;
        }
    }
}
