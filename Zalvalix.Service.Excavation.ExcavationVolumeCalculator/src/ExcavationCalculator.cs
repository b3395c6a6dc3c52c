using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.Excavation.ExcavationVolumeCalculator
{
    /// <summary>
    /// Area and outline geometry are computed here, while volume is passed straight through to the
    /// injected calculator.
    /// </summary>
    public class ExcavationCalculator : IExcavationCalculator, IExcavationVolumeCalculator
    {
        private const double AcceptableZDifferenceBetweenOutlinePoints = 0.0009;

        private IExcavationVolumeCalculator _volumeCalculator;

        public ExcavationCalculator(IExcavationVolumeCalculator volumeCalculator)
        {
            _volumeCalculator = volumeCalculator;
        }

        public double GetVolume(double[][] v, double slope = Double.NaN, double h_1 = Double.NaN, double z_b = Double.NaN)
        {
            return _volumeCalculator.GetVolume(v, slope, h_1, z_b);
        }

        /// <summary>
        /// Gets corrected bottom points of excavation.
        /// Bottom points are corrected according to excavation top points and slope angle.
        /// </summary>
        /// <param name="topPoints">Excavation top points.</param>
        /// <param name="bottomPoints">Excavation bottom points.</param>
        /// <param name="slopeAngleDegrees">Excavation slope angle in degrees.</param>
        /// <param name="direction">Excavation direction.</param>
        public World3DPoint[] GetCorrectedBottomPoints(World3DPoint[] topPoints, World3DPoint[] bottomPoints, double slopeAngleDegrees, EPolygonDirection direction)
        {
            List<World3DPoint[]> correctedPoints = new List<World3DPoint[]>();
            List<World3DPoint> outPoints = new List<World3DPoint>();

            for (int i = 0; i < bottomPoints.Length; i++)
            {
                int firstPointIndex = i;
                int secondPointIndex = i == bottomPoints.Length - 1 ? 0 : i + 1;

                World3DPoint firstPoint = bottomPoints[firstPointIndex];
                World3DPoint secondPoint = bottomPoints[secondPointIndex];

                // Heights come from the top point with the same index, so topPoints must hold at
                // least as many points as bottomPoints, in the same order.
                double firstPointHeight = topPoints[firstPointIndex].Z - firstPoint.Z;
                double firstPointSlopeOffset = GetSlopeOffset(slopeAngleDegrees, firstPointHeight);

                double secondPointHeight = topPoints[secondPointIndex].Z - secondPoint.Z;
                double secondPointSlopeOffset = GetSlopeOffset(slopeAngleDegrees, secondPointHeight);

                // Each bottom edge is shifted sideways. Its two ends use their own heights, so an
                // edge whose ends differ in depth is also turned, not only moved in parallel.
                World3DPoint firstCorrectedPoint = GetPerpendicularPointAtDistance(firstPoint, secondPoint, firstPointSlopeOffset, true, direction);
                World3DPoint secondCorrectedPoint = GetPerpendicularPointAtDistance(firstPoint, secondPoint, secondPointSlopeOffset, false, direction);
                correctedPoints.Add(new World3DPoint[] { firstCorrectedPoint, secondCorrectedPoint });
            }

            for (int i = 0; i < correctedPoints.Count; i++)
            {
                int secondLineFirstPointIndex = i == correctedPoints.Count - 1 ? 0 : i + 1;

                World3DPoint[] firstLine = correctedPoints[i];
                World3DPoint[] secondLine = correctedPoints[secondLineFirstPointIndex];

                World3DPoint point = FindIntersection(firstLine[0], firstLine[1], secondLine[0], secondLine[1]);
                outPoints.Add(point);
            }

            // outPoints[i] is the corner where edge i meets edge i+1, which is bottom vertex i+1.
            // Moving the last entry to the front lines each result up with its bottom vertex. With
            // 4 points, outPoints[3] is the corner of edges 3 and 0, so it becomes result[0].
            if (outPoints.Count > 1)
            {
                World3DPoint noneLast = outPoints[outPoints.Count - 1];
                outPoints.Insert(0, noneLast);
                outPoints.RemoveAt(outPoints.Count - 1);
            }
            return outPoints.ToArray();
        }

        /// <summary>
        /// Gets depth of the excavation.
        /// </summary>
        /// <param name="excavation">Excavation model.</param>
        public IList<SketchLine> GetExcavationDepths(SketchExcavation excavation)
        {
            List<SketchPoint> points = excavation.Outline.PolyLines.Select(l => l.StartPoint).ToList();
            bool isHorizontal = true;

            for (int i = 0; i < points.Count - 1; i++)
            {
                // Only neighbouring outline points are compared, each against the 0.0009
                // tolerance.
                if (Math.Abs(points[i].Z - points[i + 1].Z) > AcceptableZDifferenceBetweenOutlinePoints)
                {
                    isHorizontal = false;
                    break;
                }
            }

            List<SketchLine> result = new List<SketchLine>();
            // A level rim needs only one depth line, taken from the first outline point. Otherwise
            // there is one line per outline vertex, dropped straight down to BottomZ. An empty
            // outline makes First() throw.
            if (isHorizontal)
            {
                SketchPoint point = points.First();
                SketchLine line = new SketchLine(point, new SketchPoint(point.X, point.Y, excavation.BottomZ) { IsMeasured = true });
                result.Add(line);
            }
            else
            {
                foreach (SketchPoint point in points)
                {
                    SketchLine line = new SketchLine(point, new SketchPoint(point.X, point.Y, excavation.BottomZ) { IsMeasured = true });
                    result.Add(line);
                }
            }
            return result;
        }

        /// <summary>
        /// Gets length of slope offset.
        /// </summary>
        /// <param name="slopeAngleDegrees">Slope angle.</param>
        /// <param name="height">Opposite line.</param>
        private double GetSlopeOffset(double slopeAngleDegrees, double height)
        {
            // The horizontal setback is the wall height divided by the tangent of the slope angle.
            // A height of 2 gives 2 at 45° and about 1.155 at 60°. Near 90° the setback approaches
            // zero.
            return height / Math.Tan(slopeAngleDegrees * (Math.PI / 180.0));
        }

        /// <summary>
        /// Gets point perpendicular to line at certain distance.
        /// </summary>
        /// <param name="firstPoint">First line point.</param>
        /// <param name="secondPoint">Second line point.</param>
        /// <param name="offset">Length of slope offset.</param>
        /// <param name="fromFirstPoint">Distance from the first point is measured if true. Otherwise from the second point.</param>
        /// <param name="direction">Excavation direction.</param>
        private World3DPoint GetPerpendicularPointAtDistance(World3DPoint firstPoint, World3DPoint secondPoint, double offset, bool fromFirstPoint, EPolygonDirection direction)
        {
            double dX = firstPoint.X - secondPoint.X;
            double dY = firstPoint.Y - secondPoint.Y;
            double distance = Math.Sqrt(dX * dX + dY * dY);
            // This is a unit vector along the edge from the second point to the first. An edge of
            // zero length divides by zero here and yields NaN coordinates.
            dX /= distance;
            dY /= distance;
            World3DPoint offsetPoint = fromFirstPoint ? firstPoint : secondPoint;
            double x = double.NaN;
            double y = double.NaN;

            // The winding decides which side of the edge the offset goes to. Any other direction
            // value leaves X and Y as NaN.
            if (direction == EPolygonDirection.Clockwise)
            {
                x = offsetPoint.X - offset * dY;
                y = offsetPoint.Y + offset * dX;
            }
            else if (direction == EPolygonDirection.CounterClockwise)
            {
                x = offsetPoint.X + offset * dY;
                y = offsetPoint.Y - offset * dX;
            }
            return new World3DPoint(x, y, offsetPoint.Z);
        }

        /// <summary>
        /// Finds intersection point of two lines.
        /// </summary>
        private World3DPoint FindIntersection(World3DPoint firstLineStart, World3DPoint firstLineEnd, World3DPoint secondLineStart, World3DPoint secondLineEnd)
        {
            double A1 = firstLineEnd.Y - firstLineStart.Y;
            double B1 = firstLineStart.X - firstLineEnd.X;
            double C1 = A1 * firstLineStart.X + B1 * firstLineStart.Y;

            double A2 = secondLineEnd.Y - secondLineStart.Y;
            double B2 = secondLineStart.X - secondLineEnd.X;
            double C2 = A2 * secondLineStart.X + B2 * secondLineStart.Y;

            double denominator = A1 * B2 - A2 * B1;

            // Near-parallel neighbouring edges, such as collinear ones, give a NaN corner instead
            // of a far-away point. The determinant grows with the square of the edge lengths, so
            // this cut-off depends on scale.
            if (Math.Abs(denominator) < 0.001)
            {
                return new World3DPoint(double.NaN, double.NaN, double.NaN);
            }

            // The corner keeps the Z of the first line's end, which is the bottom Z of the
            // edge's second vertex.
            return new World3DPoint((B2 * C1 - B1 * C2) / denominator, (A1 * C2 - A2 * C1) / denominator, firstLineEnd.Z);
        }

        /// <summary>
        /// Gets walls area of given excavation.
        /// </summary>
        public double GetWallArea(SketchExcavation excavation)
        {
            IList<SketchPolygon> wallPolygons = GetWallPolygons(excavation.InnerLines3D);
            double wallArea = 0;
            foreach (SketchPolygon wall in wallPolygons)
            {
                List<SketchPoint> wallPoints = wall.PolyLines.Select(l => l.StartPoint).ToList();
                wallArea += Math.Abs(Get3DPolygonArea(wallPoints.Count, wallPoints, GetPolygonNormal(wallPoints)));
            }
            return wallArea;
        }

        /// <summary>
        /// Gets normal vector of the polygon plane using Newell's method.
        /// </summary>
        private SketchPoint GetPolygonNormal(IList<SketchPoint> vertices)
        {
            double x = 0, y = 0, z = 0;
            for (int i = 0; i < vertices.Count; i++)
            {
                SketchPoint a = vertices[i];
                SketchPoint b = vertices[(i + 1) % vertices.Count];
                x += (a.Y - b.Y) * (a.Z + b.Z);
                y += (a.Z - b.Z) * (a.X + b.X);
                z += (a.X - b.X) * (a.Y + b.Y);
            }
            return new SketchPoint(x, y, z);
        }

        /// <summary>
        /// Gets floor area of the excavation.
        /// </summary>
        public double GetFloorArea(SketchExcavation excavation)
        {
            SketchPolygon floorPolygon = ExtractFloorPolygon(excavation.InnerLines3D);
            var floorPoints = floorPolygon.PolyLines.Select(l => new Point2D(l.StartPoint.X, l.StartPoint.Y)).ToArray();
            // The absolute value makes the area independent of the floor's winding order.
            double floorArea = Math.Abs(CPolygon2D.PolygonArea(floorPoints));
            return floorArea;
        }

        /// <summary>
        /// Gets floor polygon of the excavation.
        /// </summary>
        public SketchPolygon GetFloorPolygon(SketchExcavation excavation)
        {
            return ExtractFloorPolygon(excavation.InnerLines3D);
        }

        /// <summary>
        /// Gets outline area of the excavation.
        /// </summary>
        public double GetOutLineArea(SketchExcavation excavation)
        {
            var outlinePoints = excavation.Outline.PolyLines.Select(l => new Point2D(l.StartPoint.X, l.StartPoint.Y)).ToArray();
            // The absolute value makes the area independent of the outline's winding order.
            double outlineArea = Math.Abs(CPolygon2D.PolygonArea(outlinePoints));
            return outlineArea;
        }

        /// <summary>
        /// Gets excavation wall polygons.
        /// Polygon consists of current floor bottom point, current floor top point and next floor top point.
        /// </summary>
        private IList<SketchPolygon> GetWallPolygons(SketchPolygon innerLines)
        {
            IList<SketchPolygon> wallPolygons = new List<SketchPolygon>();
            var innerLinesList = innerLines.PolyLines;
            // InnerLines3D is read as two equal halves: lines 0..n-1 and lines n..2n-1. With an
            // odd count the last line takes no part in the walls.
            int wallLength = innerLinesList.Count / 2;

            for (int i = 0; i < wallLength; i++)
            {
                SketchPolygon wall = new SketchPolygon();

                var floorBottomPointIndex = i;
                wall.PolyLines.Add(innerLinesList[floorBottomPointIndex]);

                var floorTopPointIndex = i + wallLength;
                wall.PolyLines.Add(innerLinesList[floorTopPointIndex]);

                // The last wall wraps back to line 0 to close the ring.
                var nextFloorTopPointIndex = i + 1 == wallLength ? 0 : i + 1;
                wall.PolyLines.Add(innerLinesList[nextFloorTopPointIndex]);

                var nextFloorTopPoint = innerLinesList[nextFloorTopPointIndex].StartPoint;
                var floorTopPoint = innerLinesList[floorBottomPointIndex].StartPoint;

                SketchLine connectingLine = new SketchLine(nextFloorTopPoint, floorTopPoint);
                wall.PolyLines.Add(connectingLine);

                wallPolygons.Add(wall);
            }

            return wallPolygons;
        }

        /// <summary>
        /// Extracts floor polygon from given polygon.
        /// </summary>
        private SketchPolygon ExtractFloorPolygon(SketchPolygon innerLines)
        {
            SketchPolygon floor = new SketchPolygon();

            // The floor is the second half of InnerLines3D. With an odd count it also picks up the
            // middle line.
            for (int i = innerLines.PolyLines.Count / 2; i < innerLines.PolyLines.Count; i++)
            {
                floor.PolyLines.Add(innerLines.PolyLines[i]);
            }

            return floor;
        }

        /// <summary>
        /// Gets area of excavation floor and walls.
        /// </summary>
        private double Get3DPolygonArea(int n, IList<SketchPoint> vertices, SketchPoint N)
        {
            // N is the normal vector of the polygon plane
            List<SketchPoint> T = new List<SketchPoint>(vertices) { vertices[0], vertices[1] };

            int i1 = 1, i2 = 2, i0 = 0;   // indices of T[]

            SketchPoint[] V = T.ToArray();
            double area = 0;      // Area value to be returned
            double an, ax, ay, az; // abs value of normal and its coords
            int coord;            // coord to ignore: 1=x, 2=y, 3=z
            int i;                //loop index

            // select largest abs coordinate to ignore for projection
            ax = (N.X > 0 ? N.X : -N.X);     // abs x-coord
            ay = (N.Y > 0 ? N.Y : -N.Y);     // abs y-coord
            az = (N.Z > 0 ? N.Z : -N.Z);     // abs z-coord

            // The axis with the largest normal component is dropped for the projection. On ties,
            // the later axis, z before y, is the one ignored.
            coord = 3;                    // ignore z-coord
            if (ax > ay)
            {
                if (ax > az) coord = 1; // ignore x-coord
            }
            else if (ay > az) coord = 2;  // ignore y-coord

            // compute area of the 2D projection
            for (i = 1; i <= n; i++, i1++, i2++, i0++)
            {
                switch (coord)
                {
                    case 1:
                        area += (V[i1].Y * (V[i2].Z - V[i0].Z));
                        break;
                    case 2:
                        area += (V[i1].X * (V[i2].Z - V[i0].Z));
                        break;
                    case 3:
                        area += (V[i1].X * (V[i2].Y - V[i0].Y));
                        break;
                }
            }

            // Halving turns the sum into an area. The factor an/a removes the shrinkage caused by
            // projecting onto the chosen plane.
            an = Math.Sqrt(ax * ax + ay * ay + az * az);     // length of normal vector

            // scale to get area before projection
            switch (coord)
            {
                case 1:
                    area *= (an / (2 * ax));
                    break;
                case 2:
                    area *= (an / (2 * ay));
                    break;
                case 3:
                    area *= (an / (2 * az));
                    break;
            }
            return area;
        }
    }
}
