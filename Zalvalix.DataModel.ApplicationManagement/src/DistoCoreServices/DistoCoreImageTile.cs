/*
 * Settable description of one image tile: start and end coordinates, size, int pixel data and a
 * cache setting. No property is checked against any other.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class DistoCoreImageTile
    {
        public uint StartX { get; set; }
        public uint StartY { get; set; }
        public uint EndX { get; set; }
        public uint EndY { get; set; }

        public uint Width { get; set; }
        public uint Height { get; set; }

        public int[] Data { get; set; }

        public EDistoImageTileCache Cache { get; set; }
    }
}
