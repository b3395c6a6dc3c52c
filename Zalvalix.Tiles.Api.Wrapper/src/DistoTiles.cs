using System;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using System.Runtime.InteropServices;
using static Zalvalix.Tiles.Api.Wrapper.DistoTileWrapper;

namespace Zalvalix.Tiles.Api.Wrapper
{
    /// <summary>
    /// Tile access to the stereo image via the native DistoFusion library (libDistoFusion.so).
    /// </summary>
    public class DistoTiles : DistoCoreBase, IDistoTiles
    {
        private readonly DistoTilesCore _core;
        private int _cachedImageIndex;

        /// <summary>
        ///   Creates a new instance of <see cref="DistoTiles"/> class.
        /// </summary>
        /// <param name="status"></param>
        public DistoTiles(DistoStatusAccessor status) : base(status)
        {
            // The core gets its own status accessor rather than the one passed to this instance.
            _core = new DistoTilesCore(new DistoStatusAccessor());
            // -1 marks that no image is cached; RemoveAllTiles and CacheImage both check for it.
            _cachedImageIndex = -1;
        }

        /// <summary>
        ///   Initializes this instance.
        /// </summary>
        /// <param name="configFolder">The configuration folder.</param>
        /// <param name="logLevel">The native log level.</param>
        public void Initialize(string configFolder, EDistoCoreLogLevel logLevel)
        {
            _core.DistoCoreInit(configFolder, logLevel);
        }

        /// <summary>
        ///   Gets tile from the stereo image.
        /// </summary>
        /// <param name="tile">The tile (input/out).</param>
        /// <exception cref="DistoCoreException">Thrown if the native code returns a positive (error) status.</exception>
        public void GetDistoStereoImageTile(DistoCoreImageTile tile)
        {
            var errorMessage = $"Failed to get the current stereo image tile x={tile.StartX}, y={tile.StartY}, w={tile.Width}, h={tile.Height}";
            // The buffer size comes from the native library rather than from GetDataSizeBytes. The
            // tile is always requested as RGB, whatever format the cached image has.
            var size = GetImageSize(tile.Width, tile.Height, Format.RGB);
            DistoImageRoi roi = new()
            {
                StartX = tile.StartX,
                StartY = tile.StartY,
                EndX = tile.EndX,
                EndY = tile.EndY
            };
            IntPtr data = Marshal.AllocHGlobal((int)size);
            DistoImage distoImage = new()
            {
                Width = tile.Width,
                Height = tile.Height,
                Format = Format.RGB,
                Size = size,
                Data = data
            };
            IntPtr imagePtr = Marshal.AllocHGlobal(Marshal.SizeOf<DistoImage>());
            // The freshly allocated block holds no earlier structure, and DistoImage has only
            // blittable fields, so deleting old contents has nothing to release.
            Marshal.StructureToPtr(distoImage, imagePtr, true);
            try
            {
                // The tile is read from the most recently cached image; with no image cached the
                // index passed is -1.
                CallWrapper(() => DistoTileWrapper.DistoTilesGet(_cachedImageIndex, roi, imagePtr), errorMessage);
                // The buffer is copied as whole ints, so a size that is not a multiple of 4 leaves
                // its last bytes uncopied.
                tile.Data = new int[size / 4];
                Marshal.Copy(distoImage.Data, tile.Data, 0, tile.Data.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
                Marshal.FreeHGlobal(imagePtr);
            }
        }

        /// <summary>
        ///   Removes all tiles
        /// </summary>
        public void RemoveAllTiles()
        {
            if (_cachedImageIndex == -1) return;
            // The index is reset before the native call, so it stays -1 even if removal throws.
            _cachedImageIndex = -1;
            CallWrapper(() => DistoTileWrapper.DistoTilesRemoveAll(), "Failed to remove tiles!");
        }

        /// <summary>
        ///   Gets the image size for the specified height, width and format.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        private uint GetImageSize(uint width, uint height, Format format)
        {
            uint size = 0;
            // A failing native status is raised as an exception instead of returning a size of 0.
            CallWrapper(() => DistoTileWrapper.DistoStereoImageSize(width, height, format, ref size),
                "Failed to get the stereo image size!");
            return size;
        }

        /// <summary>
        ///    Cache image to be used for tile calculation.
        /// </summary>
        /// <param name="imageWidth">The image width.</param>
        /// <param name="imageHeight">The image height.</param>
        /// <param name="imageArray">The image array.</param>
        public void CacheImage(int imageWidth, int imageHeight, byte[] imageArray)
        {
            // Passing the field by ref lets the private overload update the stored index only
            // after a successful load.
            CacheImage(imageWidth, imageHeight, imageArray, ref _cachedImageIndex);
        }

        /// <summary>
        ///   Caches the image to be used for tile calculation.
        /// </summary>
        /// <param name="imageWidth">The image width.</param>
        /// <param name="imageHeight">The image height.</param>
        /// <param name="imageArray">The image array.</param>
        /// <param name="cacheIndex">Index of the cache.</param>
        /// <exception cref="DistoCoreException">Thrown if the native code returns a positive (error) status.</exception>
        private void CacheImage(int imageWidth, int imageHeight, byte[] imageArray, ref int cacheIndex)
        {
            // The previous image is removed before a new one is loaded. Removal uses the field
            // rather than the parameter; both refer to the same variable when called from the
            // public overload.
            if (cacheIndex >= 0)
                CallWrapper(() => DistoTileWrapper.DistoTilesRemove(_cachedImageIndex),
                    "Failed to remove image from tile cache!");
            var size = GetImageSize((uint)imageWidth, (uint)imageHeight, Format.ARGB);
            IntPtr data = Marshal.AllocHGlobal((int)size);
            // The copy length is the managed array length, not the native size, so imageArray must
            // not be longer than the size returned for ARGB at these dimensions.
            Marshal.Copy(imageArray, 0, data, imageArray.Length);
            DistoImage distoImage = new()
            {
                Width = (uint)imageWidth,
                Height = (uint)imageHeight,
                Format = Format.ARGB,
                Size = size,
                Data = data,
            };
            IntPtr imagePtr = Marshal.AllocHGlobal(Marshal.SizeOf<DistoImage>());
            Marshal.StructureToPtr(distoImage, imagePtr, false);
            var returnedCache = 0;
            try
            {
                CallWrapper(() => DistoTileWrapper.DistoTilesLoad(imagePtr, ref returnedCache),
                    "Failed to cache image for tiles!");
                // The index is stored only after the load succeeds; if it throws, the old index
                // remains although that image was already removed.
                cacheIndex = returnedCache;
            }
            finally
            {
                // Both blocks are freed right after loading, so the native library must keep its
                // own copy of the pixel data.
                Marshal.FreeHGlobal(data);
                Marshal.FreeHGlobal(imagePtr);
            }
        }
    }
}
