/*
 * Image size and frame count of a stereo capture.
 */
namespace Zalvalix.DataModel.ApplicationManagement.DistoCoreServices
{
    public class StereoInformation
    {
        public int ImageWidth { get; set; }
        public int ImageHeight { get; set; }
        public int FrameCount { get; set; }

        /// <summary>
        /// Pixels per image, so 640 by 480 gives 307200. The product is an int and overflows for
        /// very large sizes.
        /// </summary>
        public int ImageSize { get { return ImageWidth * ImageHeight; } }
    }
}
