/*
 * Immutable distance and IMU orientation pair that lets a sketch measurement be built from
 * computed values rather than from a recorded EDM measurement.
 */
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.Imu
{
    class ComputedEdmValues
    {
        private readonly double _distance;
        private readonly Quaternion _imuQuaternion;

        public ComputedEdmValues(double distance, Quaternion imuQuaternion)
        {
            _distance = distance;
            _imuQuaternion = imuQuaternion;
        }

        public double Distance
        {
            get { return _distance; }
        }

        public Quaternion ImuQuaternion
        {
            get { return _imuQuaternion; }
        }
    }
}
