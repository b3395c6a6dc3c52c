namespace Zalvalix.Service.PdfExport.Helpers
{
    /// <summary>
    /// Represents a color, that is portable across all supported .NET profiles (Full and Core).
    /// </summary>
    public class PortableColor
    {
        private const int ARGBAlphaShift = 24;
        private const int ARGBRedShift = 16;
        private const int ARGBGreenShift = 8;
        private const int ARGBBlueShift = 0;

        private readonly long _value;

        public PortableColor(long value)
        {
            _value = value;
        }

        /// <summary>
        /// Creates a <see cref="PortableColor"/> from an <see cref="int"/> with <c>ARGB</c> representation.
        /// </summary>
        /// <param name="argb">Representation of a color as an <see cref="int"/> in <c>ARGB</c> format.</param>
        public static PortableColor FromColor(int argb)
        {
            // Masking with the long constant keeps the 32 bits unsigned, so a negative argb (alpha
            // of 0x80 or more) does not sign-extend.
            return new PortableColor(argb & 0xFFFFFFFFL);
        }

        /// <summary>
        /// Gets the red component value of this <see cref="PortableColor"/> structure.
        /// </summary>
        public byte R => unchecked((byte)((_value >> ARGBRedShift) & 0xff));

        /// <summary>
        /// Gets the green component value of this <see cref="PortableColor"/> structure.
        /// </summary>
        public byte G => unchecked((byte)((_value >> ARGBGreenShift) & 0xff));


        /// <summary>
        /// Gets the blue component value of this <see cref="PortableColor"/> structure.
        /// </summary>
        public byte B => unchecked((byte)((_value >> ARGBBlueShift) & 0xff));


        /// <summary>
        /// Gets the alpha component value of this <see cref="PortableColor"/> structure.
        /// </summary>
        public byte A => unchecked((byte)((_value >> ARGBAlphaShift) & 0xff));
        
    }
}
