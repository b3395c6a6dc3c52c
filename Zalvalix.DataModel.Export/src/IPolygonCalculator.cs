/*
 * Declares measurements taken from one SketchPolygon, each returned as a double: circumference
 * (with a variant for sketches on photos), floor, wall, opening and net wall areas, volume, and
 * P2P3D circumference and area.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.DataModel.Export
{
    public interface IPolygonCalculator
    {
        double GetCircumference(SketchPolygon polygon);

        double GetFloorArea(SketchPolygon polygon);

        double GetCircumferenceForSketchOnPhoto(SketchPolygon polygon);

        double GetWallArea(SketchPolygon polygon);

        double GetOpeningArea(SketchPolygon polygon);

        double GetNetWallArea(SketchPolygon polygon);

        double GetVolume(SketchPolygon polygon);

        double GetP2P3DCircumference(SketchPolygon polygon);

        double GetP2P3DArea(SketchPolygon polygon);
    }
}
