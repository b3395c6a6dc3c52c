// Stand-in for Apitron.PDF.Rasterizer (Document, PageCollection, Page) and
// Apitron.PDF.Rasterizer.Configuration.RenderingSettings: only the members Zalvalix.Service.PdfRasterizing calls.
// Renders through PDFtoImage (PDFium) with SkiaSharp.
using System;
using System.Collections.Generic;
using System.IO;
using PDFtoImage;
using SkiaSharp;

namespace Apitron.PDF.Rasterizer.Configuration
{
    /// <summary>Rendering options of a page; the defaults render annotations and form fields on white.</summary>
    public class RenderingSettings
    {
        public bool DrawAnnotations { get; set; } = true;
        public SKColor BackgroundColor { get; set; } = SKColors.White;
    }
}

namespace Apitron.PDF.Rasterizer
{
    using Apitron.PDF.Rasterizer.Configuration;

    /// <summary>
    /// An opened PDF document. The stream is read from its current position to its end when the
    /// document is created; disposing the document disposes that stream, as the original does.
    /// </summary>
    public class Document : IDisposable
    {
        private readonly Stream _stream;

        public Document(Stream stream)
        {
            _stream = stream ?? throw new ArgumentNullException(nameof(stream));
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                Data = copy.ToArray();
            }
            // Throws for data that is not a PDF, as opening a broken file does.
            var sizes = Conversion.GetPageSizes(Data);
            var pages = new List<Page>();
            for (int i = 0; i < sizes.Count; i++)
            {
                pages.Add(new Page(this, i, sizes[i].Width, sizes[i].Height));
            }
            Pages = new PageCollection(pages);
        }

        internal byte[] Data { get; }

        public PageCollection Pages { get; }

        public void Dispose()
        {
            _stream.Dispose();
        }
    }

    public class PageCollection
    {
        private readonly IList<Page> _pages;

        internal PageCollection(IList<Page> pages)
        {
            _pages = pages;
        }

        public int Count => _pages.Count;

        public Page this[int index] => _pages[index];
    }

    public class Page
    {
        private readonly Document _document;
        private readonly int _index;

        internal Page(Document document, int index, double width, double height)
        {
            _document = document;
            _index = index;
            Width = width;
            Height = height;
        }

        /// <summary>Page width in points.</summary>
        public double Width { get; }

        /// <summary>Page height in points.</summary>
        public double Height { get; }

        /// <summary>
        /// Renders the whole page stretched to width x height pixels and returns the pixels row by
        /// row, four bytes each in B, G, R, A order.
        /// </summary>
        public byte[] RenderAsBytes(int width, int height, RenderingSettings settings)
        {
            settings ??= new RenderingSettings();
            var options = new RenderOptions(Width: width, Height: height, WithAnnotations: settings.DrawAnnotations,
                WithAspectRatio: false, BackgroundColor: settings.BackgroundColor);
            using (SKBitmap bitmap = Conversion.ToImage(_document.Data, (Index)_index, null, options))
            {
                if (bitmap.ColorType == SKColorType.Bgra8888 && bitmap.Width == width && bitmap.Height == height)
                {
                    return bitmap.Bytes;
                }
                var info = new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul);
                using (var converted = new SKBitmap(info))
                using (var canvas = new SKCanvas(converted))
                {
                    canvas.Clear(settings.BackgroundColor);
                    canvas.DrawBitmap(bitmap, new SKRect(0, 0, width, height));
                    canvas.Flush();
                    return converted.Bytes;
                }
            }
        }
    }
}
