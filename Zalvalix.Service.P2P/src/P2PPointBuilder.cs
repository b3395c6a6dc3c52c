/*
 * Builder for separate points that always reports Point as current and available function.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.P2P.Utils.Calculations;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.P2P
{
    public class P2PPointBuilder : P2PBuilder
    {
        
        public P2PPointBuilder(PolarToCartesianConverter converter, ICoordinateConverter coordinateConverter,
            bool p2pSnappingEnabled) : base(converter, coordinateConverter, p2pSnappingEnabled)
        {
        }

        public override MeasurementFunction CurrentFunction => MeasurementFunction.Point;

        public override MeasurementFunction GetCurrentlyAvailableMeasurement()
        {
            return MeasurementFunction.Point;
        }

        public override Sketch GetData()
        {
            var sketch = new Sketch();

            // Every value, in order, becomes its own measured sketch point with no lines between
            // them; an empty builder yields an empty sketch.
            foreach (var value in Values)
            {
                var sketchPoint = new SketchPoint(value.X, value.Y, value.Z);
                sketchPoint.IsMeasured = true;
                sketch.AddPoint(sketchPoint);
            }

            return sketch;
        }
    }
}
