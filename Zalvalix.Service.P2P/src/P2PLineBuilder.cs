/*
 * Builds an open polyline from measured points. Below two points it reports Point as available and
 * exports at most the first point. From two points on it reports Line and exports one polygon
 * chaining consecutive points.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils.Calculations;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.P2P
{
    public class P2PLineBuilder : P2PBuilder
    {

        public P2PLineBuilder(PolarToCartesianConverter converter, ICoordinateConverter coordinateConverter,
            bool p2pSnappingEnabled) : base(converter, coordinateConverter, p2pSnappingEnabled)
        {
        }

        public override MeasurementFunction CurrentFunction => MeasurementFunction.Line;


        public override MeasurementFunction GetCurrentlyAvailableMeasurement()
        {
            // E.g. one point gives Point, three give Line.
            if (Values.Count < 2)
            {
                return MeasurementFunction.Point;
            }
                
            return MeasurementFunction.Line;
        }

        public override Sketch GetData()
        {
            var sketch = new Sketch();

            if (GetCurrentlyAvailableMeasurement() == MeasurementFunction.Point)
            {
                // With no values the sketch stays empty.
                if (Values.Count != 0)
                {
                    var sketchPoint = new SketchPoint(Values[0].X, Values[0].Y, Values[0].Z);
                    sketch.AddPoint(sketchPoint);
                }
            }
            else
            {
                // Each line links the previous point to the current one with no closing line, so
                // three points give two lines, and consecutive lines share the same SketchPoint
                // object.
                var polygon = new SketchPolygon();
                SketchPoint lastPoint = null;
                SketchPoint newPoint = null;
                
                foreach (Point3D value in Values)
                {
                    if (lastPoint == null)
                    {
                        lastPoint = new SketchPoint(value.X, value.Y, value.Z);
                        lastPoint.IsMeasured = true;
                        continue;
                    }

                    newPoint = new SketchPoint(value.X, value.Y, value.Z);
                    newPoint.IsMeasured = true;
                    var line = new SketchLine(lastPoint, newPoint);
                    polygon.PolyLines.Add(line);
                    lastPoint = newPoint;
                }

                sketch.AddUpdatePolygon(polygon);
            }

            return sketch;
        }
    }
}
