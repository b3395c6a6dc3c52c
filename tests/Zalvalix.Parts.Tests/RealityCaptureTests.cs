using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;

namespace Zalvalix.Parts.Tests
{
    public class RealityCaptureTests
    {
        [Fact]
        public void PicturePointFlipsToDrawingYAgainstImageHeightAndBackWithItsMatches()
        {
            // Sets the image height that Y is flipped against: 1000 − 200 = 800.
            CoordinateConverter.Update(1000);
            var picture = new PicturePoint { X = 120, Y = 200, PictureIndex = 1, ViewPoint = StereoViewPoint.Right };
            picture.MatchingPoints.Add(new MatchingPoint { X = 118, Y = 205, PictureIndex = 2 });

            var drawn = CoordinateConverter.Convert(picture);
            Assert.Equal((120.0, 800.0), (drawn.Position.X, drawn.Position.Y));

            var back = CoordinateConverter.Convert(drawn);
            Assert.Equal((120.0, 200.0, 1, StereoViewPoint.Right), (back.X, back.Y, back.PictureIndex, back.ViewPoint));
            // The list is a new one, but the matching points inside it are the same objects.
            Assert.NotSame(picture.MatchingPoints, back.MatchingPoints);
            Assert.Same(picture.MatchingPoints[0], Assert.Single(back.MatchingPoints));
        }
    }
}
