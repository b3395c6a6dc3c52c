/*
 * Maps sketch points to a plan view and back. X and Y pass straight through, Z is dropped going to
 * 2D and set to 0 coming back, and distances use only X and Y.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.CoordinateConverters
{
    public class DefaultCoordinateConverter : ICoordinateConverter
    {
        public World2DPoint Convert(SketchPoint sketchPoint)
        {
            return new World2DPoint(sketchPoint.X, sketchPoint.Y);
        }

        public SketchPoint Convert(World2DPoint world2DPoint)
        {
            return new SketchPoint(world2DPoint.X, world2DPoint.Y, 0);
        }

        public double CalculateDistance(SketchPoint point1, SketchPoint point2)
        {
            var distanceX = Math.Abs(point2.X - point1.X);
            var distanceY = Math.Abs(point2.Y - point1.Y);
            return Math.Sqrt(distanceX * distanceX + distanceY * distanceY);
        }

        /// <summary>
        /// Overwrites only X and Y of the existing point in place, so its Z is kept.
        /// </summary>
        public void ReplacePosition(SketchPoint originalPoint, World2DPoint newPosition)
        {
            originalPoint.X = newPosition.X;
            originalPoint.Y = newPosition.Y;
        }
    }
}
