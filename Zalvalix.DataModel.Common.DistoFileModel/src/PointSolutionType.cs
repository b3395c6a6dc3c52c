namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Describes the different solution types of points in the computation
    /// Normaly each frame should compute single points and not ambiguous
    /// </summary>
    public enum PointSolutionType
    {
        /// <summary>
        /// Point in frame x is confirmed and could not have a other possible solution
        /// </summary>
        Confirmed,

        /// <summary>
        /// Point is ambiguous and there exists a other possible space point for the same screenpoint
        /// </summary>
        Ambiguous,

        /// <summary>
        /// Point is outside a measurable area
        /// </summary>
        OutsideMeasureableArea
    }
}
