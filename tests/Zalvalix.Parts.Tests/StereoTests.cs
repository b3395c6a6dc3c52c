using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.DistoStereo;

namespace Zalvalix.Parts.Tests
{
    public class StereoTests
    {
        [Fact]
        public void SlopeAreaMeasuresATiltedRectangleInItsOwnPlane()
        {
            // A 2 x 3 rectangle tilted 30 degrees about the x axis: its outline in XY covers only 2 x 2.598.
            double c = 3 * Math.Cos(Math.PI / 6), s = 3 * Math.Sin(Math.PI / 6);
            var vertices = new[] { P(0, 0, 0), P(2, 0, 0), P(2, c, s), P(0, c, s) };

            Assert.Equal(6.0, StereoService.GetSlopeArea(vertices), 9);
        }

        static ScenePoint P(double x, double y, double z) => new ScenePoint { X = x, Y = y, Z = z };
    }
}
