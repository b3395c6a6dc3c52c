/*
 * Extension methods that copy X and Y between World2DPoint, Point2D and SketchPoint. They let this
 * library's points be passed to the math library's types and back.
 */
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Utilities.Geometry.Extensions
{
    public static class GeometryExtensions
    {
        public static Point2D ConvertToPoint2D(this World2DPoint world2DPoint)
        {
            return new Point2D { X = world2DPoint.X, Y = world2DPoint.Y };
        }

        public static World2DPoint ConvertToWorld2DPoint(this Point2D point2D)
        {
            return new World2DPoint { X = point2D.X, Y = point2D.Y };
        }

        /// <summary>
        /// No converter is applied: SketchPoint's Z is dropped and X and Y are taken as a plan
        /// view.
        /// </summary>
        public static Point2D ConvertToPoint2D(this SketchPoint sketchPoint)
        {
            return new Point2D { X = sketchPoint.X, Y = sketchPoint.Y };
        }

        public static World2DPoint ConvertToWorld2DPoint(this SketchPoint sketchPoint)
        {
            return new World2DPoint { X = sketchPoint.X, Y = sketchPoint.Y };
        }
    }
}
