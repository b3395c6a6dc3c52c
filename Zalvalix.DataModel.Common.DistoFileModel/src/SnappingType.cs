namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum SnappingType
    {
        /// <summary>
        /// No snapping
        /// </summary>
        No,

        /// <summary>
        /// Snapping to other line
        /// </summary>
        Line = 2,

        /// <summary>
        /// Snapping to other line end
        /// </summary>
        LineEnd = 3,

        /// <summary>
        /// Snapping to corner more or less a line end
        /// </summary>
        Corner = 4
    }
}
