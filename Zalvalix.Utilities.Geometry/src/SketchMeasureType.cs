/*
 * Kinds of sketch measurement, from volumes, areas and distances to angles, markers and labels,
 * each with a fixed number. Unspecified is 0, the default value.
 */
namespace Zalvalix.Utilities.Geometry
{
    public enum SketchMeasureType
    {
        Unspecified = 0,
        Volume = 1,
        Area = 2,
        FloorArea = 3,
        WallArea = 4,
        OpeningArea = 5,
        NetWallArea = 6,
        Circumference = 7,
        Distance = 8,
        Height = 9,
        SlopeDistance = 10,
        Depth = 11,
        OutLineArea = 12,
        OutlineCircumference = 13,
        SlopeAngle = 14,
        Marker = 15,
        Label = 16,
        Stereo = 17,
        Zalvalix = 18,
        ElementMiddlePoint = 19
    }
}
