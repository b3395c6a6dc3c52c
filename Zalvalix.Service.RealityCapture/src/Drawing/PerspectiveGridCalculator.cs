using System;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    /// <summary>
    /// Lays a ruler grid along a measured line of a picture as the camera sees it: the marks cut
    /// the line in 3D into equal parts, so they crowd towards the far end, and the rows run beside
    /// the line at an offset that shrinks with the distance from the camera.
    /// </summary>
    public class PerspectiveGridCalculator
    {
        private readonly double _origin;
        private readonly double _width;
        private readonly int _rulerMarks;
        private readonly int _rowCount;

        /// <param name="origin">Offset of the first row from the line, as part of the width.</param>
        /// <param name="width">Offset of the last row from the line, in screen pixels at the start point.</param>
        /// <param name="rulerMarks">Number of equal parts the line is cut into.</param>
        /// <param name="rowCount">Number of rows, at least 2 (first and last).</param>
        public PerspectiveGridCalculator(double origin, double width, int rulerMarks, int rowCount)
        {
            _origin = origin;
            _width = width;
            _rulerMarks = rulerMarks;
            _rowCount = rowCount;
        }

        /// <summary>
        /// startPicture and endPicture are the line ends in the picture, start3D and end3D the same
        /// ends computed in the scene, cameraPosition the camera of that picture. The grid offset is
        /// divided by the zoom so it keeps its size on screen. A line whose ends meet in the picture
        /// or in 3D, or whose distance to the camera is unknown, gives a grid without rows.
        /// </summary>
        public PerspectiveGrid GetGrid(Point2D startPicture, IPoint3D start3D, Point2D endPicture, IPoint3D end3D,
            double zoom, Vector cameraPosition)
        {
            var grid = new PerspectiveGrid();
            var dx = endPicture.X - startPicture.X;
            var dy = endPicture.Y - startPicture.Y;
            var pictureLength = Math.Sqrt(dx * dx + dy * dy);
            var startDepth = GetDistance(start3D, cameraPosition);
            var endDepth = GetDistance(end3D, cameraPosition);

            if (pictureLength <= 0 || !(startDepth > 0) || !(endDepth > 0) || _rulerMarks < 1 || _rowCount < 2 ||
                !(zoom > 0) || GetDistance(start3D, end3D) <= 0)
            {
                return grid;
            }

            // Unit normal of the line in the picture.
            var nx = -dy / pictureLength;
            var ny = dx / pictureLength;
            for (var row = 0; row < _rowCount; row++)
            {
                var rowOffset = (_origin + (1 - _origin) * row / (_rowCount - 1)) * _width / zoom;
                var gridRow = new PerspectiveGridRow();
                for (var mark = 0; mark <= _rulerMarks; mark++)
                {
                    var t = (double) mark / _rulerMarks;
                    var depth = (1 - t) * startDepth + t * endDepth;
                    // A pinhole camera shows the 3D point at t of the line at s of the picture line.
                    var s = t * endDepth / depth;
                    var offset = rowOffset * startDepth / depth;
                    gridRow.Points.Add(new Point2D(startPicture.X + s * dx + offset * nx, startPicture.Y + s * dy + offset * ny));
                }
                grid.Rows.Add(gridRow);
            }

            return grid;
        }

        private static double GetDistance(IPoint3D point, Vector cameraPosition)
        {
            return point == null || cameraPosition == null
                ? double.NaN
                : Math.Sqrt(Math.Pow(point.X - cameraPosition.X, 2) + Math.Pow(point.Y - cameraPosition.Y, 2) + Math.Pow(point.Z - cameraPosition.Z, 2));
        }

        private static double GetDistance(IPoint3D point, IPoint3D other)
        {
            return point == null || other == null
                ? double.NaN
                : Math.Sqrt(Math.Pow(point.X - other.X, 2) + Math.Pow(point.Y - other.Y, 2) + Math.Pow(point.Z - other.Z, 2));
        }
    }
}
