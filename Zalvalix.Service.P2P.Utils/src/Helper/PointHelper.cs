/*
 * Two methods convert between Point3D and SketchPoint by copying X, Y and Z. Converting to
 * SketchPoint also sets the measured flag and the timestamp, and it reads the sensor location's
 * Id.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.P2P.Utils.Helper
{
    public static class PointHelper
    {
        public static SketchPoint ToSketchPoint(Point3D point, bool isMeasured, System.DateTime timeStamp, SensorLocation sensorLocation)
        {
            return new SketchPoint(point.X, point.Y, point.Z)
            {
                IsMeasured = isMeasured,
                TimeStamp = timeStamp,
                SensorLocation = sensorLocation.Id
            };
        }

        public static Point3D ToPoint3D(SketchPoint point)
        {
            return new Point3D(point.X, point.Y, point.Z);
        }
    }
}
