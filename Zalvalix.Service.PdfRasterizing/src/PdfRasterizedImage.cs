/*
 * Holds a rendered page's pixel width, height and color bytes.
 */
namespace Zalvalix.Service.PdfRasterizing
{
	public class PdfRasterizedImage
	{
		public int Width;
		public int Height;
		public byte[] Data { get; set; }
	}
}
