namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum SceneOrientation
    {
        /// <summary>
        /// Captured image in a scene in landscape orientation (+270°)
        /// </summary>
        Landscape,

        /// <summary>
        /// Captured image in a scene in reverse landscape orientation (+90°)
        /// </summary>
        ReverseLandscape,

        /// <summary>
        /// Captured image in a scene in portrait orientation
        /// </summary>
        Portrait,

        /// <summary>
        /// Captured image in a scene in reverse portrait orientation (+180)
        /// </summary>
        ReversePortrait,
        VerticalWallLeft,
        VerticalWallRight
    }
}
