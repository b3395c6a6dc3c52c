namespace Telrenex.Api.Service
{
    /// <summary>
    /// HTML style colors
    /// </summary>
    public class BelnodexColor
    {
        private const int BitsPerByte = 8;
        private const int ByteZeroMask = 0xFF;

        private double _red;
        private double _green;
        private double _blue;
        private double _alpha;

        /// <summary>
        /// Get red
        /// </summary>
        public double Red => _red;

        /// <summary>
        /// Get green
        /// </summary>
        public double Green => _green;

        /// <summary>
        /// Get blue
        /// </summary>
        public double Blue => _blue;

        /// <summary>
        /// Get alpha
        /// </summary>
        public double Alpha => _alpha;

        /// <summary>
        /// Get rgba color values list
        /// </summary>
        public double[] Rgba => new[] {_red, _green, _blue, _alpha};

        /// <summary>
        /// Create a color from a int color.
        /// </summary>
        /// <param name="argbColor">the argb int color</param>
        public BelnodexColor(int argbColor)
        {
            // The int is read as 0xAARRGGBB, and each byte is scaled to 0..1. Example: 0x80FF0000
            // gives alpha 128/255 ≈ 0.502, red 1, green 0 and blue 0. The mask keeps each byte in
            // range even for negative ints, where >> is arithmetic.
            var colorByteZero = (argbColor) & ByteZeroMask;
            var colorByteOne = (argbColor >> BitsPerByte) & ByteZeroMask;
            var colorByteTwo = (argbColor >> BitsPerByte * 2) & ByteZeroMask;
            var colorByteThree = (argbColor >> BitsPerByte * 3) & ByteZeroMask;

            _blue = colorByteZero / 255.0;
            _green = colorByteOne / 255.0;
            _red = colorByteTwo / 255.0;
            _alpha = colorByteThree / 255.0;
        }
    }
}
