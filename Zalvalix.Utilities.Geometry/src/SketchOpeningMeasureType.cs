/*
 * Width, height and height-above-ground measurements for doors, windows and plain openings.
 */
namespace Zalvalix.Utilities.Geometry
{
    public enum SketchOpeningMeasureType
    {
        Unspecified = 0,
        DoorWidth = 1,
        DoorHeight = 2,
        WindowWidth = 3,
        WindowHeight = 4,
        WindowDistanceFromGround = 5,
        OpeningWidth = 6,
        OpeningHeight = 7,
        OpeningDistanceFromeGround = 8
    }
}
