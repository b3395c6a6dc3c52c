/*
 * Screenshot rectangle: StartX and StartY give its origin, and Width and Height give its size.
 */
namespace Telrenex.Api.Service
{
    public class SnapshotDimension
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public int StartX { get; set; }

        public int StartY { get; set; }
    }
}
