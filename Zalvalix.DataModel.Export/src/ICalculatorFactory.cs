/*
 * Creates the polygon and excavation calculators; the polygon creator is bound to a coordinate
 * converter and to whether the sketch is scaled.
 */
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.DataModel.Export
{
  public interface ICalculatorFactory
  {
    IPolygonCalculator CreatePolygonCreator(ICoordinateConverter coordinateConverter, bool isSketchScaled);
    IExcavationCalculator CreateExcavationCalculator();
    IExcavationVolumeCalculator CreateExcavationVolumeCalculator();
  }
}
