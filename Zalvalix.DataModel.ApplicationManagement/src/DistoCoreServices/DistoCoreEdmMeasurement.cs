/*
 * Settable holder for one distance measurement with its slope, its orientation and a quaternion of
 * IMU data.
 */
using Zalvalix.Core.DistoMath;

namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class DistoCoreEdmMeasurement
    {
        public double Distance { get; set; }

        public double Slope { get; set; }

        public double Orientation { get; set; }

        public Quaternion ImuData { get; set; }
    }
}
