/*
 * Maps sketch points to an elevation view in which sketch X stays X and sketch Z becomes the 2D Y.
 * Sketch Y is ignored.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.CoordinateConverters
{
    public class FacadeCoordinateConverter : ICoordinateConverter
    {
        public World2DPoint Convert(SketchPoint sketchPoint)
        {
            return new World2DPoint(sketchPoint.X, sketchPoint.Z);
        }

        public SketchPoint Convert(World2DPoint world2DPoint)
        {
            // Reverse of the mapping above: the 2D Y goes into Z and sketch Y is set to 0.
            return new SketchPoint(world2DPoint.X, 0, world2DPoint.Y);
        }

        public double CalculateDistance(SketchPoint point1, SketchPoint point2)
        {
            var distanceX = Math.Abs(point2.X - point1.X);
            var distanceZ = Math.Abs(point2.Z - point1.Z);
            return Math.Sqrt(distanceX * distanceX + distanceZ * distanceZ);
        }

        /// <summary>
        /// Writes only X and Z, so the point's Y is kept.
        /// </summary>
        public void ReplacePosition(SketchPoint originalPoint, World2DPoint newPosition)
        {
            originalPoint.X = newPosition.X;
            originalPoint.Z = newPosition.Y;
        }
    }
}
