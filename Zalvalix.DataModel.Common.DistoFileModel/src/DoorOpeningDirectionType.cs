namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Describes the opening side/outward angle of a door. Starting point is the angle direction
    /// </summary>
    public enum DoorOpeningDirectionType
    {
        /// <summary>
        /// Values follow the listed order from 0.
        /// </summary>
        OutsideLeft,
        OutsideRight,
        InsideLeft,
        InsideRight,
        Clockwise,
        CounterClockwise
    }
}
