namespace Zalvalix.DataModel.Common.DistoFileModel
{
    /// <summary>
    /// Type of possible items in disto files
    /// </summary>
    public enum EFileItemType
    {
        /// <summary>
        /// Explicit values keep stored numbers fixed if members are reordered.
        /// </summary>
        Scene = 0,
        SketchAndDocument = 1,
        Project = 2,
        ImageGroup = 3
    }
}
