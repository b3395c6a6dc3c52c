using System.IO;

namespace Zalvatia.Framework.Common.Wrappers
{
    /// <summary>
    /// Image operations of the platform on encoded image data (JPEG/PNG bytes).
    /// </summary>
    public interface IBitmapUtility
    {
        byte[] ScaleBitmapData(byte[] data, int width, int height);
        byte[] CreateSquaredImageWithBorder(byte[] data, int size);
        byte[] CutoutSquaredImage(byte[] data, int size);
        void CalculateBitmapSize(byte[] data, out int width, out int height);
        byte[] CreateJpgImage(int width, int height, byte[] data);

        /// <summary>
        /// Latitude and longitude from the image's EXIF GPS tags.
        /// </summary>
        double[] GetLocationFromExifHeader(string imagePath);
        double[] GetLocationFromExifHeader(Stream imageStream);

        byte[] CreateSquaredImageForOrganiserPreview(byte[] data, int size);
    }
}
