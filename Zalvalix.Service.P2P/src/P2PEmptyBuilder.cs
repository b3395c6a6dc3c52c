/*
 * Builder that offers no measuring: it reports ReadOnly as both current and available function and
 * returns a new empty Sketch whatever values it holds.
 */
using Zalvalix.Service.P2P.Utils.Calculations;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.P2P
{
    public class P2PEmptyBuilder : P2PBuilder
    {

        public P2PEmptyBuilder(PolarToCartesianConverter converter, ICoordinateConverter coordinateConverter,
            bool p2pSnappingEnabled) : base(converter, coordinateConverter, p2pSnappingEnabled)
        {
        }

        public override MeasurementFunction CurrentFunction => MeasurementFunction.ReadOnly;
        
        public override Sketch GetData()
        {
            return new Sketch();
        }

        public override MeasurementFunction GetCurrentlyAvailableMeasurement()
        {
            return MeasurementFunction.ReadOnly;
        }
    }
}
