/*
 * Declares how a PDF page is rasterized to a size and channel order, and how the document's pages
 * are counted.
 */
using System.IO;

namespace Zalvalix.Service.PdfRasterizing
{
	public interface IPdfRasterizer
	{
		PdfRasterizedImage Render(Stream stream, int expectedSize, RasterizeColorFormat colorFormat);
		PdfRasterizedImage Render(Stream stream, int expectedSize, int pageIndex, RasterizeColorFormat colorFormat);

		int GetNumberOfPages(Stream stream);
	}

	public enum RasterizeColorFormat
	{
		Argb,
		Rgba,
		Bgra
	}
}
