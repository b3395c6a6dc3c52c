/*
 * Uses the same plan-view mapping as the default converter: X and Y pass through, Z is dropped
 * going to 2D and set to 0 coming back. Distance, however, is measured in full 3D.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.CoordinateConverters
{
    public class ExcavationCoordinateConverter : ICoordinateConverter
    {
        /// <summary>
        /// Includes Z, so points (1,1,0) and (1,1,3) are 3 apart here, where a plan-view distance
        /// would give 0.
        /// </summary>
        public double CalculateDistance(SketchPoint point1, SketchPoint point2)
        {
            var world3DPoint1 = new World3DPoint(point1.X, point1.Y, point1.Z);
            var world3DPoint2 = new World3DPoint(point2.X, point2.Y, point2.Z);
            return world3DPoint1.GetDistance(world3DPoint2);
        }

        public World2DPoint Convert(SketchPoint sketchPoint)
        {
            return new World2DPoint(sketchPoint.X, sketchPoint.Y);
        }

        public SketchPoint Convert(World2DPoint world2DPoint)
        {
            return new SketchPoint(world2DPoint.X, world2DPoint.Y, 0);
        }

        public void ReplacePosition(SketchPoint originalPoint, World2DPoint newPosition)
        {
            originalPoint.X = newPosition.X;
            originalPoint.Y = newPosition.Y;
        }
    }
}
