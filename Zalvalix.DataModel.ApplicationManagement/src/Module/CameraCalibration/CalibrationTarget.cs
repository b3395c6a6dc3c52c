/*
 * One calibration target: a distance and four 2D vertices kept in a list.
 */
using Zalvalix.Core.DistoMath;
using System.Collections.Generic;

namespace Zalvalix.DataModel.ApplicationManagement.Module.CameraCalibration
{
    public class CalibrationTarget
    {
        private readonly double _distance;
        private readonly IList<Point2D> _vertices;

        /// <summary>
        /// Leaves Distance at 0 and Vertices empty; points can be added later through the list that
        /// Vertices returns.
        /// </summary>
        public CalibrationTarget()
        {
            _vertices = new List<Point2D>();
        }

        /// <summary>
        /// Vertices keep the argument order, so p0 is at index 0 and p3 at index 3.
        /// </summary>
        public CalibrationTarget(double distance, Point2D p0, Point2D p1, Point2D p2, Point2D p3)
        {
            _distance = distance;
            _vertices = new List<Point2D>();
            _vertices.Add(p0);
            _vertices.Add(p1);
            _vertices.Add(p2);
            _vertices.Add(p3);
        }

        public IList<Point2D> Vertices
        {
            get { return _vertices; }
        }

        public double Distance
        {
            get { return _distance; }
        }
    }
}
