namespace Telrenex.Api.Service
{
    /// <summary>
    /// Custom data source that can use for features or render image layers.
    /// </summary>
    public class CustomSource
    {
        public byte[] Data { get; set; }
    }

    /// <summary>
    /// Describes a pixel region and the composite it belongs to, together with its data and colour
    /// channel.
    /// </summary>
    public class DataRequest
    {
        public int Height { get; set; }

        public int Width { get; set; }

        public int StartX { get; set; }

        public int StartY { get; set; }

        public int EndX { get; set; }

        public int EndY { get; set; }

        public string Name { get; set; }

        public int CompositeId { get; set; } 

        public int[] Data { get; set; }

        public ColorChannel ColorChannel { get; set; }
    }
}
