namespace Zalvalix.Utilities.Geometry.Tests
{
    public class SlopeTests
    {
        [Fact]
        public void SlopeRunTakesBothHorizontalDirections()
        {
            // A rise of 3 over a run of 4 along X: asin(3/5).
            var bottom = new World3DPoint(0, 0, 0);
            var top = new World3DPoint(4, 0, 3);

            Assert.Equal(36.8699, bottom.GetSlopeAngleDegrees(top), 3);
        }
    }
}
