namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// A point in 3-dimensional space, implemented by Point3D and by the points of the file model
    /// </summary>
    public interface IPoint3D
    {
        /// <summary>
        /// Value along the X-axis
        /// </summary>
        double X { get; set; }

        /// <summary>
        /// Value along the Y-axis
        /// </summary>
        double Y { get; set; }

        /// <summary>
        /// Value along the Z-axis
        /// </summary>
        double Z { get; set; }

        /// <summary>
        /// Distance to the second point in 3 dimensional Euclidean space
        /// </summary>
        double GetSlopeDist(IPoint3D secondPoint);

        /// <summary>
        /// Distance to the second point projected on the x,y plane
        /// </summary>
        double GetHorDist(IPoint3D secondPoint);
    }
}
