/*
 * Holds the world's horizontal bounds, MinX and MaxX, and a height, with no validation.
 */
namespace Telrenex.Api.Service
{
    public class WorldInfo
    {
        public int MaxX { get; set; }

        public int MinX { get; set; }

        public int Height { get; set; }
    }
}
