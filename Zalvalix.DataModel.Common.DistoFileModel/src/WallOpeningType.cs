namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Describes the type of a wall opening
    /// </summary>
    public enum WallOpeningType
    {
        /// <summary>
        /// Door is 0 and so is the default opening type.
        /// </summary>
        Door,

        Window,

        WallOpening,
        DoubleDoor,
        InsideGround
    }
}
