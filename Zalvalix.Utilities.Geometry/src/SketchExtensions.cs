/*
 * Extension methods that project sketch geometry to 2D through an ICoordinateConverter chosen by
 * sketch type. They compute 2D bounds, winding direction, vertex lists and wall-opening positions.
 * GetBoundingBox2D gathers polygon endpoints (plus any excavation outline), wall-opening geometry,
 * free points, labels and markers, and secure points only on request. GetPosition derives an
 * opening's fraction along its line from whichever distance was measured, then steps that far from
 * the line start in converted coordinates.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Utilities.Geometry
{
    public static class SketchExtensions
    {
        public static ICoordinateConverter GetCoordinateConverter(this Sketch sketch)
        {
            switch (sketch.SketchType)
            {
                case SketchType.FacadeElevation:
                    return new FacadeCoordinateConverter();
                case SketchType.Excavation:
                    return new ExcavationCoordinateConverter();
                case SketchType.Measure3D:
                    // Only the Measure3D converter depends on sketch state, namely the selected
                    // face; types not listed use the default converter.
                    return new Measure3DFaceCoordinateConverter(sketch.SelectedFace);
                default:
                    return new DefaultCoordinateConverter();
            }
        }

        public static Box2D GetBoundingBox2D(this Sketch sketch, bool addSecurePoints = false)
        {
            ICoordinateConverter coordinateConverter = GetCoordinateConverter(sketch);
            Box2D box = new Box2D();
            // Copying the list keeps the excavation outline out of sketch.Polygons itself.
            List<SketchPolygon> polygons = new List<SketchPolygon>(sketch.Polygons);
            if (sketch.Excavation != null && sketch.Excavation.Outline != null)
            {
                polygons.Add(sketch.Excavation.Outline);
            }
            foreach (SketchPolygon poly in polygons)
            {
                foreach (SketchLine line in poly.PolyLines)
                {
                    box.AddPoint(Convert(coordinateConverter, line.StartPoint));
                    box.AddPoint(Convert(coordinateConverter, line.EndPoint));
                    foreach (SketchWallOpening opening in line.WallOpening)
                    {
                        // The opening geometry comes back already converted to 2D, so it is only
                        // wrapped, not passed through the converter again.
                        var openGeometry = SketchLinePointCalculationHelper.CalculateOpening(poly, line, opening, coordinateConverter);
                        foreach (var item in openGeometry)
                        {
                            box.AddPoint(Convert(item));
                        }
                    }
                }
            }
            foreach (SketchPoint point in sketch.Points)
            {
                box.AddPoint(Convert(coordinateConverter,point));
            }

            foreach (var label in sketch.Labels)
            {
                box.AddPoint(Convert(coordinateConverter, label.Position));
            }

            foreach (var marker in sketch.Markers)
            {
                box.AddPoint(Convert(coordinateConverter, marker.Position));
            }
            if (addSecurePoints)
            {
                foreach (SketchPoint point in sketch.SecurePoints)
                {
                    box.AddPoint(Convert(coordinateConverter, point));
                }
            }
            return box;
        }

        public static EPolygonDirection GetPolygonDirection(this SketchPolygon sketchPoly, ICoordinateConverter coordinateConverter)
        {
            // Open polygons have no winding, so Unknown is returned without looking at the
            // vertices.
            if (sketchPoly.IsClosed)
                return CPolygon2D.GetPointsDirection(ConvertWorldTo2D(sketchPoly.GetVertices(coordinateConverter)));
            return EPolygonDirection.Unknown;

        }

        public static IList<World2DPoint> GetVertices(this SketchPolygon sketchPoly, ICoordinateConverter coordinateConverter)
        {
            IList<World2DPoint> points = new List<World2DPoint>();
            // For a closed polygon, the start points alone give every vertex once, because the
            // last line ends at the first start.
            foreach (SketchLine line in sketchPoly.PolyLines)
            {
                points.Add(coordinateConverter.Convert(line.StartPoint));
            }

            if (!sketchPoly.IsClosed) // In case not closed polygon, add end point of last line
                points.Add(coordinateConverter.Convert(sketchPoly.PolyLines.Last().EndPoint));
            return points;
        }

        private static Point2D[] ConvertWorldTo2D(IList<World2DPoint> points)
        {
            return points.Select(p => new Point2D(p.X, p.Y)).ToArray();
        }

        private static Point2D Convert(ICoordinateConverter converter, SketchPoint point)
        {
            World2DPoint p = converter.Convert(point);
            return new Point2D(p.X, p.Y);
        }

        private static Point2D Convert(World2DPoint world2DPoint)
        {
            return new Point2D(world2DPoint.X, world2DPoint.Y);
        }

        public static World2DPoint GetPosition(this SketchWallOpening swo, SketchLine ownerLine, ICoordinateConverter coordinateConverter)
        {
            World2DPoint startPoint = coordinateConverter.Convert(ownerLine.StartPoint);
            World2DPoint endPoint = coordinateConverter.Convert(ownerLine.EndPoint);
            double projectedLineLength = GetProjectedLength(ownerLine,coordinateConverter);
            // The fraction is scaled by the projected length to give a distance from the converted
            // start point toward the converted end point.
            return LineCalculationHelper.GetPointOnLineRadius(startPoint, endPoint,
                GetCorrectPositionOnLine(swo, projectedLineLength) * projectedLineLength);
        }

        private static double GetCorrectPositionOnLine(SketchWallOpening swo, double projectedLineLength)
        {
            // Both results locate the opening's center, which is half the drawing width past the
            // measured edge. With length 4, width 0.8 and distance 1, the start-measured value is
            // (1+0.4)/4 = 0.35 and the end-measured value is 1-0.35 = 0.65. Start-measured wins
            // when both flags are set.
            if (swo.IsDistanceFromStartMeasured)
            {
                return (swo.DistanceFromStart + swo.DrawingWidth/2)/projectedLineLength;
            }
            if (swo.IsDistanceFromEndMeasured)
            {
                return 1 - (swo.DistanceFromEnd + swo.DrawingWidth/2)/projectedLineLength;
            }
            // With neither distance measured, the stored PositionOnLine is taken as the fraction
            // directly.
            return swo.PositionOnLine;
        }

        public static double GetProjectedLength(this SketchLine line, ICoordinateConverter coordinateConverter)
        {
            // The length comes from the converter, so it is measured in the converted plane and
            // can differ from the raw 3D line length.
            return coordinateConverter.CalculateDistance(line.StartPoint, line.EndPoint);
        }
    }
}
