/*
 * Turns the points collected by the P2PBuilder base class into an area sketch. The number of
 * stored values decides the output. Fewer than two give at most a lone point. Exactly two give a
 * one-line polygon. Three or more give a polygon that joins consecutive points and links the last
 * point back to the first to close the outline. Each sketch point created here is flagged as
 * measured.
 */
namespace Zalvalix.Service.P2P
{
    using System.Linq;

    using DataModel.Common.DistoFileModel;

    using Utilities.Geometry.CoordinateConverters;

    using Utils.Calculations;

    public class P2PAreaBuilder : P2PBuilder
    {
        public P2PAreaBuilder(PolarToCartesianConverter converter, ICoordinateConverter coordinateConverter, bool p2pSnappingEnabled)
            : base(converter, coordinateConverter, p2pSnappingEnabled)
        {
        }

        public override MeasurementFunction CurrentFunction
        {
            get
            {
                return MeasurementFunction.Area;
            }
        }

        /// <summary>
        /// Maps the stored point count to a shape: 0 or 1 gives Point, 2 gives Line, and 3 or more
        /// gives Area.
        /// </summary>
        public override MeasurementFunction GetCurrentlyAvailableMeasurement()
        {
            if (Values.Count < 2)
            {
                return MeasurementFunction.Point;
            }
            else if (Values.Count == 2)
                return MeasurementFunction.Line;
            return MeasurementFunction.Area;

        }

        public override Sketch GetData()
        {
            Sketch sketch = new Sketch();

            if (GetCurrentlyAvailableMeasurement() == MeasurementFunction.Point)
            {
                // it is only 1 point, convert it to the format which will be sent 
                if (Values.Count != 0)
                {
                    // Reached only with exactly one value, so an empty builder returns an empty
                    // sketch.
                    SketchPoint point = new SketchPoint(Values[0].X, Values[0].Y, Values[0].Z);
                    point.IsMeasured = true;
                    sketch.AddPoint(point);
                }
            }
            else if (GetCurrentlyAvailableMeasurement() == MeasurementFunction.Line)
            {
                SketchPoint point0 = new SketchPoint(Values[0].X, Values[0].Y, Values[0].Z);
                point0.IsMeasured = true;
                SketchPoint point1 = new SketchPoint(Values[1].X, Values[1].Y, Values[1].Z);
                point1.IsMeasured = true;
                SketchLine line = new SketchLine(point0, point1);
                // The single line is still sent as a one-segment polygon, not as a standalone
                // line.
                SketchPolygon polygon = new SketchPolygon();

                polygon.PolyLines.Add(line);

                sketch.AddUpdatePolygon(polygon);
            }
            else
            {
                SketchPolygon polygon = new SketchPolygon();
                SketchLine line = null;
                
                SketchPoint first = null;
                SketchPoint lhs = null;
                SketchPoint rhs = null;
                // Walks the values pairwise, with lhs trailing one point behind. For points A, B
                // and C the loop adds A-B and B-C, and first keeps A for the closing edge.
                foreach (var point3D in Values)
                {
                    
                    if (lhs == null)
                    {
                        lhs = new SketchPoint(point3D.X, point3D.Y, point3D.Z);
                        lhs.IsMeasured = true;
                        first = lhs;
                    }
                    else
                    {
                        rhs = new SketchPoint(point3D.X, point3D.Y, point3D.Z);
                        rhs.IsMeasured = true;
                        line = new SketchLine(lhs, rhs);
                        
                        polygon.PolyLines.Add(line);
                        // the new left hand side point will be the current right hand side
                        lhs = rhs;
                    }
                }

                
                // now we need to add a line to close the polygon
                line = new SketchLine(rhs, first);
                
                // Closing edge from the last point back to the first. With A, B and C this adds
                // C-A, so three points give three edges that share the same SketchPoint objects.
                polygon.PolyLines.Add(line);
                
                sketch.AddUpdatePolygon(polygon);
            }

            return sketch;
      }
  }
}
