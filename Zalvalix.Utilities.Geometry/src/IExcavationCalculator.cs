/*
 * Contract for excavation geometry built on the volume contract. It covers correcting bottom
 * points for a slope angle and winding, floor and outline areas, the floor polygon and the depth
 * lines of a sketch excavation.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry
{
    public interface IExcavationCalculator : IExcavationVolumeCalculator
    {
        World3DPoint[] GetCorrectedBottomPoints(World3DPoint[] topPoints, World3DPoint[] bottomPoints, double slopeAngleDegrees,
            EPolygonDirection direction);

        double GetFloorArea(SketchExcavation excavation);
        double GetOutLineArea(SketchExcavation excavation);
        SketchPolygon GetFloorPolygon(SketchExcavation excavation);
        System.Collections.Generic.IList<SketchLine> GetExcavationDepths(SketchExcavation excavation);
    }
}
