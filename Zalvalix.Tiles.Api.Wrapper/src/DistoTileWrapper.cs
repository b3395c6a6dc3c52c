using System;
using System.Runtime.InteropServices;

namespace Zalvalix.Tiles.Api.Wrapper
{
    ///<summary>
    /// Interop helper for the tile functions of the DistoFusion.h library.
    /// </summary>
    public class DistoTileWrapper
    {
        public enum Format
        {
            GRAY = 0,
            YUV420 = 1,
            RGB = 2,
            BGR = 3,
            ARGB = 4,
            JPEG = 5
        }

        /// <summary>
        /// Start positions are inclusive and end positions exclusive, so Width and Height are the
        /// plain differences; for example StartX 10 and EndX 74 give a width of 64.
        /// </summary>
        public struct DistoImageRoi
        {
            /// <summary>
            ///  Number of bytes per pixel
            /// </summary>
            public const int BytesPerPixel = 4; //Format is ARGB

            /// <summary>
            ///  The x-axis start position.
            /// </summary>
            public uint StartX;

            /// <summary>
            ///  The y-axis start position
            /// </summary>
            public uint StartY;

            /// <summary>
            ///  The x-axis end position
            /// </summary>
            public uint EndX;

            /// <summary>
            ///  The y-axis end position
            /// </summary>
            public uint EndY;

            /// <summary>
            ///  Tile width
            /// </summary>
            public uint Width => EndX - StartX;

            /// <summary>
            ///  Tile height
            /// </summary>
            public uint Height => EndY - StartY;

            /// <summary>
            /// Width * Height is computed in uint before it is widened to long, so it can wrap for
            /// very large tiles. For example, a 64 x 32 RGB tile is 2048 pixels times 3, which is
            /// 6144 bytes.
            /// </summary>
            public int GetDataSizeBytes(Format format)
            {
                return (int)(Width * Height * GetBytesPerPixel(format));
            }

            /// <summary>
            /// Division by 4 truncates, so for 3-byte formats a pixel count not divisible by 4
            /// loses the trailing bytes; 10 RGB pixels give 30 bytes and 7 ints.
            /// </summary>
            public int GetDataSizeInts(Format format)
            {
                return (int)(Width * Height * GetBytesPerPixel(format) / 4L);
            }
        }

        public struct DistoImage
        {
            /// <summary>
            ///  The image format.
            /// </summary>
            public Format Format;

            /// <summary>
            ///  The image width, in pixels.
            /// </summary>
            public uint Width;

            /// <summary>
            ///  THe image height, in pixels.
            /// </summary>
            public uint Height;

            /// <summary>
            ///  The image timestamp, in nanoseconds.
            /// </summary>
            public ulong Timestamp;

            /// <summary>
            ///  The image size, in bytes.
            /// </summary>
            public uint Size;

            /// <summary>
            ///  The image data.
            /// </summary>
            public nint Data;
        }

        [DllImport("libDistoFusion.so", EntryPoint = "DistoTilesLoad")]
        public static extern int DistoTilesLoad(nint distoImage, ref int idx);

        [DllImport("libDistoFusion.so", EntryPoint = "DistoTilesGet")]
        public static extern int DistoTilesGet(int idx, DistoImageRoi roi, nint tile);

        [DllImport("libDistoFusion.so", EntryPoint = "DistoTilesRemove")]
        public static extern int DistoTilesRemove(int idx);

        [DllImport("libDistoFusion.so", EntryPoint = "DistoTilesRemoveAll")]
        public static extern int DistoTilesRemoveAll();

        [DllImport("libDistoFusion.so", EntryPoint = "DistoStereoImageSize")]
        public static extern int DistoStereoImageSize(uint width, uint height, Format format, ref uint size);

        /// <summary>
        /// JPEG is not listed and throws here, as does any undefined enum value.
        /// </summary>
        private static int GetBytesPerPixel(Format format)
        {
            switch (format)
            {
                case Format.GRAY:
                case Format.YUV420:
                    return 1;

                case Format.RGB:
                case Format.BGR:
                    return 3;

                case Format.ARGB:
                    return 4;

                default:
                    throw new ArgumentOutOfRangeException(nameof(format), format, null);
            }
        }
    }
}
