/*
 * Holds rasterized PDF image data as a byte array together with its width and height.
 */
namespace Zalvalix.Service.AppController.Modules.SketchAndDoc.PdfRasterizing
{
    public class PdfRasterizedImage
    {
        public byte[] Data { get; set; }
        public int Width;
        public int Height;
    }
}
