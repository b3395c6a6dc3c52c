/*
 * Opens a PDF from a stream, picks one page and scales it so its longer side equals the requested
 * size. It then rasterizes the page and reorders each 4-byte pixel into the requested channel
 * order. The conversions change the rendered buffer in place and return that same array.
 */
using System;
using System.IO;
using System.Linq;
using Apitron.PDF.Rasterizer;
using Apitron.PDF.Rasterizer.Configuration;

namespace Zalvalix.Service.PdfRasterizing
{
	public class PdfRasterizer : IPdfRasterizer
	{
		public PdfRasterizedImage Render(Stream stream, int expectedSize, int pageIndex, RasterizeColorFormat colorFormat)
		{
			using (Document pdfDocument = new Document(stream))
			{
				if (pageIndex >= pdfDocument.Pages.Count)
				{
					throw new ArgumentException($"Requested page to render needs to be lower as available page count, page count={pdfDocument.Pages.Count}");
				}

				Page pdfPage = pdfDocument.Pages[pageIndex];

				RenderingSettings renderingSettings = new RenderingSettings();

				// Example: a 600x800 page gives ratio 0.75, so expectedSize 1000 yields height
				// 1000 and width 750; square pages take the else branch.
				double ratio = pdfPage.Width / pdfPage.Height;

				int width, height;

				if (ratio > 1)
				{
					width = expectedSize;
					// The int cast truncates, so a fractional edge rounds down.
					height = (int)(width / ratio);
				}
				else
				{
					height = expectedSize;
					width = (int)(height * ratio);
				}

				// The rendered bytes are treated as BGRA and reordered while the document is still
				// open.
				return new PdfRasterizedImage
				{
					Width = width,
					Height = height,
					Data = GetColorData(pdfPage.RenderAsBytes(width, height, renderingSettings), colorFormat)
				};
			}
		}

		public PdfRasterizedImage Render(Stream stream, int expectedSize, RasterizeColorFormat colorFormat)
			=> Render(stream, expectedSize, 0, colorFormat);

		public int GetNumberOfPages(Stream stream)
		{
			using (Document pdfDocument = new Document(stream))
			{
				return pdfDocument.Pages.Count;
			}
		}

		private byte[] GetColorData(byte[] bgraData, RasterizeColorFormat colorFormat)
			=> colorFormat switch
			{
				RasterizeColorFormat.Argb => ConvertBgraToArgb(bgraData),
				RasterizeColorFormat.Rgba => ConvertBgraToRgba(bgraData),
				RasterizeColorFormat.Bgra => bgraData,
				_ => throw new ArgumentOutOfRangeException(nameof(colorFormat), colorFormat, null)
			};

		private byte[] ConvertBgraToRgba(byte[] bgraData)
		{
			for (int i = 0; i < bgraData.Length; i += 4)
			{
				byte blue = bgraData[i];
				// Swapping bytes 0 and 2 turns B,G,R,A into R,G,B,A, leaving green and alpha in
				// place.
				bgraData[i] = bgraData[i + 2];
				bgraData[i + 2] = blue;
			}
			return bgraData;
		}

		private byte[] ConvertBgraToArgb(byte[] bgraData)
		{
			for (int i = 0; i < bgraData.Length; i += 4)
			{
				byte blue = bgraData[i];
				byte green = bgraData[i + 1];
				// This turns B,G,R,A into A,R,G,B; bytes 0 and 1 were saved first because they get
				// overwritten.
				bgraData[i] = bgraData[i + 3];
				bgraData[i + 1] = bgraData[i + 2];
				bgraData[i + 2] = green;
				bgraData[i + 3] = blue;
			}
			return bgraData;
		}
	}
}
