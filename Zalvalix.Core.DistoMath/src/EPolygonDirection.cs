namespace Zalvalix.Core.DistoMath
{
    /// <summary>
    /// Winding of a polygon's vertices (Y axis pointing up)
    /// </summary>
    public enum EPolygonDirection
    {
        /// <summary>
        /// No direction: open polygon, fewer than three vertices or no area
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Vertices turn clockwise, the inside lies right of each edge
        /// </summary>
        Clockwise = 1,

        /// <summary>
        /// Vertices turn counter-clockwise, the inside lies left of each edge
        /// </summary>
        CounterClockwise = 2
    }
}
