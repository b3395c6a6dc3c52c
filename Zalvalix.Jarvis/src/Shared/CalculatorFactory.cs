/*
 * Creates calculators behind their interfaces, building a new instance on every call, so callers
 * never share calculator state.
 */
using Zalvalix.DataModel.Export;
using Zalvalix.Service.Excavation.ExcavationVolumeCalculator;
using Zalvalix.Service.SketchAndDoc;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Jarvis.Shared;

public class CalculatorFactory : ICalculatorFactory
{
    public IPolygonCalculator CreatePolygonCreator(ICoordinateConverter coordinateConverter, bool isSketchScaled)
    {
        return new SketchPolygonCalculator(coordinateConverter, isSketchScaled);
    }

    public IExcavationCalculator CreateExcavationCalculator()
    {
        // The excavation calculator receives its own volume calculator, separate from any returned
        // by CreateExcavationVolumeCalculator.
        return new ExcavationCalculator(new ExcavationVolumeCalculator());
    }

    public IExcavationVolumeCalculator CreateExcavationVolumeCalculator()
    {
        return new ExcavationVolumeCalculator();
    }
}
