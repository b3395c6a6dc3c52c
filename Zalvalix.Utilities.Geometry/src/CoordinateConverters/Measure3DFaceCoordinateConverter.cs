/*
 * Projects sketch points onto one face of a 3D measurement, chosen once at construction. Front
 * uses X and Z, Top uses X and Y, RightSide uses Y and Z, and LeftSide uses Y negated and Z.
 * Convert and ReplacePosition are inverses per face, so converting a point, moving it in 2D and
 * writing it back changes only the two projected coordinates. A Space face is handled only by
 * CalculateDistance, which measures in 3D for it. Convert and ReplacePosition throw
 * ArgumentOutOfRangeException for Space or any unlisted value.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.CoordinateConverters
{
    public class Measure3DFaceCoordinateConverter : ICoordinateConverter
    {
        /// <summary>
        /// Never reassigned after construction; every switch below branches on it.
        /// </summary>
        private readonly Face _face;

        public Measure3DFaceCoordinateConverter(Face face)
        {
            _face = face;
        }

        public World2DPoint Convert(SketchPoint sketchPoint)
        {
            switch (_face)
            {
                case Face.Front:
                    return new World2DPoint(sketchPoint.X, sketchPoint.Z);
                case Face.LeftSide:
                    // LeftSide is mirrored: sketch point (1, 2, 3) becomes (-2, 3).
                    return new World2DPoint(-sketchPoint.Y, sketchPoint.Z);
                case Face.RightSide:
                    return new World2DPoint(sketchPoint.Y, sketchPoint.Z);
                case Face.Top:
                    return new World2DPoint(sketchPoint.X, sketchPoint.Y);
                default:
                    // Also reached for Face.Space, which has no 2D projection here.
                    throw new ArgumentOutOfRangeException($"Face is not set: {_face}");
            }
        }

        public SketchPoint Convert(World2DPoint world2DPoint)
        {
            return new SketchPoint(world2DPoint.X, world2DPoint.Y, 0);
        }

        public double CalculateDistance(SketchPoint point1, SketchPoint point2)
        {
            switch (_face)
            {
                case Face.Front:
                    {
                        var distanceX = Math.Abs(point2.X - point1.X);
                        var distanceY = Math.Abs(point2.Z - point1.Z);
                        return Math.Sqrt(distanceX * distanceX + distanceY * distanceY);
                    }

                case Face.RightSide:
                // Both side faces share one formula because negating Y does not change an absolute
                // difference.
                case Face.LeftSide:
                    {
                        var distanceX = Math.Abs(point2.Y - point1.Y);
                        var distanceY = Math.Abs(point2.Z - point1.Z);
                        return Math.Sqrt(distanceX * distanceX + distanceY * distanceY);
                    }
                case Face.Top:
                    {
                        var distanceX = Math.Abs(point2.X - point1.X);
                        var distanceY = Math.Abs(point2.Y - point1.Y);
                        return Math.Sqrt(distanceX * distanceX + distanceY * distanceY);
                    }
                // Space uses the straight-line distance over all three axes.
                case Face.Space:
                    {
                        var world3DPoint1 = new World3DPoint(point1.X, point1.Y, point1.Z);
                        var world3DPoint2 = new World3DPoint(point2.X, point2.Y, point2.Z);
                        return world3DPoint1.GetDistance(world3DPoint2);
                    }

                default:
                    throw new ArgumentOutOfRangeException($"Face is not set: {_face}");
            }
        }

        public void ReplacePosition(SketchPoint originalPoint, World2DPoint newPosition)
        {
            switch (_face)
            {
                case Face.Front:
                    originalPoint.X = newPosition.X;
                    originalPoint.Z = newPosition.Y;
                    break;
                case Face.LeftSide:
                    // Undoes the negation in Convert: a 2D X of -2 writes back Y = 2, so the point
                    // round-trips.
                    originalPoint.Y = -newPosition.X;
                    originalPoint.Z = newPosition.Y;
                    break;
                case Face.RightSide:
                    originalPoint.Y = newPosition.X;
                    originalPoint.Z = newPosition.Y;
                    break;
                case Face.Top:
                    originalPoint.X = newPosition.X;
                    originalPoint.Y = newPosition.Y;
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Face is not set: {_face}");
            }
        }
    }
}
