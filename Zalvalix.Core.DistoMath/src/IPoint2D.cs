namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// A point in the plane
    /// </summary>
    public interface IPoint2D
    {
        /// <summary>
        /// Value along the X-axis
        /// </summary>
        double X { get; set; }

        /// <summary>
        /// Value along the Y-axis
        /// </summary>
        double Y { get; set; }
    }
}
