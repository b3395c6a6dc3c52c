using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.CoordinateConverters
{
    /// <summary>
    /// Contract for mapping between sketch coordinates and World2D coordinates. Implementations
    /// define the mapping itself; the two Convert overloads are meant as each other's inverse.
    /// ReplacePosition changes the sketch point passed in rather than returning a new one.
    /// </summary>
    public interface ICoordinateConverter
    {
        /// <summary>
        /// Transform a sketch point to World2D coordinates
        /// </summary>
        /// <param name="sketchPoint">The sketch point to transform</param>
        /// <returns>The equivelent world2D point of a Sketch Point</returns>
        World2DPoint Convert(SketchPoint sketchPoint);


        /// <summary>
        /// Transform a Sketch Point from a World2D Point
        /// </summary>
        /// <param name="world2DPoint">A World2D Point</param>
        /// <returns>The equivelent sketch point from a world2d point</returns>
        SketchPoint Convert(World2DPoint world2DPoint);

        /// <summary>
        /// Calculated the distance between two sketch points
        /// </summary>
        /// <param name="point1">First Point</param>
        /// <param name="point2">Second Point</param>
        double CalculateDistance(SketchPoint point1, SketchPoint point2);

        /// <summary>
        /// Replace the original points position value with a new value.
        /// </summary>
        void ReplacePosition(SketchPoint originalPoint, World2DPoint newPosition);
    }
}
