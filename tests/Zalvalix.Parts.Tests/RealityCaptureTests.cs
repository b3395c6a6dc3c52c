/*
 * Checks how CoordinateConverter flips points between picture and drawing coordinates, and how
 * DrawingSceneLine places the points added to it.
 */
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Parts.Tests
{
    public class RealityCaptureTests
    {
        [Fact]
        public void PicturePointFlipsToDrawingYAgainstImageHeightAndBackWithItsMatches()
        {
            // With an image height of 1000, the picture's y of 200 becomes 1000 - 200 = 800 in the
            // drawing, and x stays 120.
            CoordinateConverter.Update(1000);
            var picture = new PicturePoint { X = 120, Y = 200, PictureIndex = 1, ViewPoint = StereoViewPoint.Right };
            picture.MatchingPoints.Add(new MatchingPoint { X = 118, Y = 205, PictureIndex = 2 });

            var drawn = CoordinateConverter.Convert(picture);
            Assert.Equal((120.0, 800.0), (drawn.Position.X, drawn.Position.Y));

            var back = CoordinateConverter.Convert(drawn);
            Assert.Equal((120.0, 200.0, 1, StereoViewPoint.Right), (back.X, back.Y, back.PictureIndex, back.ViewPoint));
            // The converted-back point has a new MatchingPoints list that holds the very same
            // MatchingPoint objects, so the copy is shallow.
            Assert.NotSame(picture.MatchingPoints, back.MatchingPoints);
            Assert.Same(picture.MatchingPoints[0], Assert.Single(back.MatchingPoints));
        }

        [Fact]
        public void AddedPointsSetTheLineStartThenReplaceItsEnd()
        {
            var line = new DrawingSceneLine();
            // The first point sets the start, and each later point replaces the end. (3, 4) is
            // therefore dropped, and NestedElements holds only start then end.
            line.AddPoint(new World2DPoint(1, 2), SnappingType.No);
            line.AddPoint(new World2DPoint(3, 4), SnappingType.No);
            line.AddPoint(new World2DPoint(5, 6), SnappingType.No);

            Assert.Equal((1.0, 2.0, 5.0, 6.0), (line.StartPoint.Position.X, line.StartPoint.Position.Y, line.EndPoint.Position.X, line.EndPoint.Position.Y));
            Assert.Equal(new[] { line.StartPoint, line.EndPoint }, line.NestedElements.OfType<DrawingScenePoint>());
        }
    }
}
