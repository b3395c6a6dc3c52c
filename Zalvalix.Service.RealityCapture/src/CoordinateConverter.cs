/*
 * Converts points between picture coordinates and drawing-scene coordinates by flipping the Y axis
 * against an image height, and carries the point's snapping type, view point, picture index and
 * matching points across. The height is one static field shared by every caller, so Update must be
 * called with the current image height before any conversion that flips Y; until then it is zero
 * and Y only changes sign. Example: with height 1000, a picture point at Y=200 becomes scene
 * Y=800, and converting back gives 200 again.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.RealityCapture
{
    public static class CoordinateConverter
    {
        /// <summary>
        /// Process-wide state: a later Update changes the result of every following conversion, for
        /// all callers.
        /// </summary>
        private static int _imageHeight;

        public static void Update(int imageHeight)
        {
            _imageHeight = imageHeight;
        }

        public static DrawingScenePoint Convert(PicturePoint picturePoint)
        {
            // Position uses a nested initializer without new, so X and Y are written into the
            // Position object the new DrawingScenePoint already holds. MatchingPoints is assigned
            // directly, unlike the reverse conversion below.
            return new DrawingScenePoint
                   {
                           Position =
                           {
                                   X = picturePoint.X,
                                   Y = (_imageHeight - picturePoint.Y),
                           },
                           SnappingType  = picturePoint.SnappingType,
                           ViewPoint     = picturePoint.ViewPoint,
                           PictureIndex  = picturePoint.PictureIndex,
                           MatchingPoints = picturePoint.MatchingPoints
                   };
        }

        public static PicturePoint Convert(DrawingScenePoint point)
        {
            // A new XmlSerializableList is created and filled by AddRange, so the picture point
            // gets its own list instance rather than the scene point's.
            var picturePoint = new PicturePoint
                   {
                           X = point.Position.X,
                           Y = (_imageHeight - point.Position.Y),
                           PictureIndex   = point.PictureIndex,
                           ViewPoint      = point.ViewPoint,
                           SnappingType   = point.SnappingType,
                           MatchingPoints = new XmlSerializableList<MatchingPoint>()
                   };
            picturePoint.MatchingPoints.AddRange(point.MatchingPoints);
            return picturePoint;
        }

        public static PicturePoint Convert(World2DPoint point, int pictureIndex, StereoViewPoint viewPoint, SnappingType snappingType)
        {
            // No matching points are set here; index, view point and snapping type come from the
            // caller.
            return new PicturePoint()
                   {
                           X             = point.X,
                           Y             = (_imageHeight - point.Y),
                           PictureIndex  = pictureIndex,
                           ViewPoint     = viewPoint,
                           SnappingType  = snappingType,
                   };
        }

        /// <summary>
        /// Wraps raw coordinates without any Y flip.
        /// </summary>
        public static World2DPoint Convert(double x, double y)
        {
            var position = new World2DPoint(x, y);
            return position;
        }
    }
}
