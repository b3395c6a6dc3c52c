namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum LineEndStyle
    {
        /// <summary>
        /// No line end style
        /// </summary>
        None,

        /// <summary>
        /// Arrow line end style
        /// </summary>
        Arrow
    }
}
