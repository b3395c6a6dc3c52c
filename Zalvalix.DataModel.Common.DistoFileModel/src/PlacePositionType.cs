namespace Zalvalix.DataModel.Common.DistoFileModel
{
    public enum PlacePositionType
    {
        /// <summary>
        /// Description which describes how to place is floating
        /// </summary>
        Floating,

        /// <summary>
        /// Decription object is inside
        /// </summary>
        Inside,

        /// <summary>
        /// Decription object is outside
        /// </summary>
        Outside,
        CENTER_LEFT
    }
}
