// Stand-in for Apitron.PDF.Kit fixed layout: FixedDocument, PdfStandard (Apitron.PDF.Kit),
// Boundary, BoundaryUnits (.FixedLayout), PageBoundary (.FixedLayout.PageProperties),
// Content, ClippedContent, Path, TextObject, FillRule, LineCapStyle (.FixedLayout.Content),
// ResourceManager (.FixedLayout.Resources), GraphicsState (.FixedLayout.Resources.GraphicsStates),
// FixedContent, Image (.FixedLayout.Resources.XObjects): only the members Zalvalix.Service.PdfExport calls.
// Content is kept as a list of drawing operations in PDF user space (origin bottom left, y up)
// and drawn onto PDFsharp pages with XGraphics when the document is written.
using System;
using System.Collections.Generic;
using System.IO;
using Apitron.PDF.Kit.Configuration;
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources.GraphicsStates;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using FontResource = Apitron.PDF.Kit.FixedLayout.Resources.Fonts.Font;

namespace Apitron.PDF.Kit
{
    public enum PdfStandard
    {
        Pdf_1_7
    }

    /// <summary>A laid out document: PDFsharp pages ready to be saved.</summary>
    public class FixedDocument : IDisposable
    {
        private PdfDocument _document;

        internal FixedDocument(PdfDocument document)
        {
            _document = document;
        }

        /// <summary>Writes the PDF to the stream and leaves the stream open.</summary>
        public void Save(Stream stream)
        {
            if (_document == null) throw new ObjectDisposedException(nameof(FixedDocument));
            _document.Save(stream, false);
        }

        public void Dispose()
        {
            _document?.Dispose();
            _document = null;
        }
    }
}

namespace Apitron.PDF.Kit.FixedLayout
{
    public enum BoundaryUnits
    {
        Point
    }

    /// <summary>A rectangle in points given by its left, bottom, right and top edges.</summary>
    public class Boundary
    {
        public Boundary(double width, double height) : this(0, 0, width, height) { }

        public Boundary(double left, double bottom, double right, double top)
        {
            Left = left;
            Bottom = bottom;
            Right = right;
            Top = top;
        }

        public Boundary(double left, double bottom, double right, double top, BoundaryUnits units) : this(left, bottom, right, top) { }

        public double Left { get; }
        public double Bottom { get; }
        public double Right { get; }
        public double Top { get; }

        internal double Width => Right - Left;
        internal double Height => Top - Bottom;
    }
}

namespace Apitron.PDF.Kit.FixedLayout.PageProperties
{
    /// <summary>The media box of the pages; without one the flow layout uses A4 portrait.</summary>
    public class PageBoundary
    {
        public PageBoundary(Boundary mediaBox)
        {
            MediaBox = mediaBox;
        }

        public Boundary MediaBox { get; }

        internal static readonly Boundary A4 = new Boundary(0, 0, 595.276, 841.89);
    }
}

namespace Apitron.PDF.Kit.FixedLayout.Content
{
    public enum FillRule
    {
        NonZero,
        EvenOdd
    }

    public enum LineCapStyle
    {
        Butt,
        Round,
        ProjectingSquare
    }

    /// <summary>A path of lines and cubic Bézier curves.</summary>
    public class Path
    {
        internal enum Kind { Move, Line, Curve, Close }

        internal readonly List<(Kind Kind, double[] P)> Segments = new List<(Kind, double[])>();
        private bool _hasCurrent;
        private double _minX = double.MaxValue, _minY = double.MaxValue, _maxX = double.MinValue, _maxY = double.MinValue;

        public Path() { }

        public Path(double x, double y)
        {
            MoveTo(x, y);
        }

        /// <summary>The smallest rectangle holding every point of the path, control points included.</summary>
        public Boundary Boundary => Segments.Count == 0 ? new Boundary(0, 0, 0, 0) : new Boundary(_minX, _minY, _maxX, _maxY);

        public void MoveTo(double x, double y)
        {
            Segments.Add((Kind.Move, new[] { x, y }));
            _hasCurrent = true;
            Extend(x, y);
        }

        /// <summary>A line from the current point; without a current point it starts the path there.</summary>
        public void AppendLine(double x, double y)
        {
            if (!_hasCurrent)
            {
                MoveTo(x, y);
                return;
            }
            Segments.Add((Kind.Line, new[] { x, y }));
            Extend(x, y);
        }

        public void AppendCubicBezier(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            if (!_hasCurrent) MoveTo(x1, y1);
            Segments.Add((Kind.Curve, new[] { x1, y1, x2, y2, x3, y3 }));
            Extend(x1, y1);
            Extend(x2, y2);
            Extend(x3, y3);
        }

        public void ClosePath()
        {
            Segments.Add((Kind.Close, null));
        }

        private void Extend(double x, double y)
        {
            _minX = Math.Min(_minX, x);
            _minY = Math.Min(_minY, y);
            _maxX = Math.Max(_maxX, x);
            _maxY = Math.Max(_maxY, y);
        }

        /// <summary>The path as it is now, for PDFsharp.</summary>
        internal XGraphicsPath ToXPath(FillRule rule)
        {
            var path = new XGraphicsPath { FillMode = rule == FillRule.EvenOdd ? XFillMode.Alternate : XFillMode.Winding };
            double cx = 0, cy = 0;
            foreach (var (kind, p) in Segments)
            {
                switch (kind)
                {
                    case Kind.Move:
                        path.StartFigure();
                        cx = p[0];
                        cy = p[1];
                        break;
                    case Kind.Line:
                        path.AddLine(cx, cy, p[0], p[1]);
                        cx = p[0];
                        cy = p[1];
                        break;
                    case Kind.Curve:
                        path.AddBezier(cx, cy, p[0], p[1], p[2], p[3], p[4], p[5]);
                        cx = p[4];
                        cy = p[5];
                        break;
                    case Kind.Close:
                        path.CloseFigure();
                        break;
                }
            }
            return path;
        }
    }

    /// <summary>
    /// A text object: a font, a text matrix, a leading and the text shown line by line, as the
    /// PDF text operators do (AppendText shows, MoveToNextLine moves down one leading,
    /// AppendTextLine moves down one leading and shows).
    /// </summary>
    public class TextObject
    {
        internal readonly List<(double X, double Y, string Text)> Runs = new List<(double, double, string)>();
        internal double[] Matrix = { 1, 0, 0, 1, 0, 0 };
        private double _leading;
        private double _lineY;
        private double _lineX;

        /// <param name="fontResourceId">Resource id of a registered font (or a font file path).</param>
        public TextObject(string fontResourceId, double fontSize)
        {
            FontResourceId = fontResourceId;
            FontSize = fontSize;
        }

        internal string FontResourceId { get; }
        internal double FontSize { get; }

        /// <summary>All text shown, lines separated by new lines.</summary>
        public string Text
        {
            get
            {
                var text = new System.Text.StringBuilder();
                double? y = null;
                foreach (var run in Runs)
                {
                    if (y.HasValue && run.Y != y.Value) text.Append('\n');
                    text.Append(run.Text);
                    y = run.Y;
                }
                return text.ToString();
            }
        }

        public void SetTextMatrix(double a, double b, double c, double d, double e, double f)
        {
            Matrix = new[] { a, b, c, d, e, f };
            _lineX = 0;
            _lineY = 0;
        }

        public void SetTextLeading(double leading)
        {
            _leading = leading;
        }

        public void AppendText(string text)
        {
            Runs.Add((_lineX, _lineY, text ?? string.Empty));
        }

        public void MoveToNextLine()
        {
            _lineY -= _leading;
            _lineX = 0;
        }

        public void AppendTextLine(string text)
        {
            MoveToNextLine();
            AppendText(text);
        }

        internal TextObject Copy()
        {
            var copy = new TextObject(FontResourceId, FontSize) { Matrix = (double[])Matrix.Clone() };
            copy.Runs.AddRange(Runs);
            return copy;
        }
    }

    /// <summary>Colours, line width, cap and alphas in force while content is drawn.</summary>
    internal sealed class PaintState
    {
        internal double[] Stroke = { 0 };
        internal double[] Fill = { 0 };
        internal double StrokeAlpha = 1;
        internal double FillAlpha = 1;
        internal double LineWidth = 1;
        internal LineCapStyle Cap = LineCapStyle.Butt;

        internal PaintState Copy() => (PaintState)MemberwiseClone();

        private static XColor ToColor(double[] c, double alpha)
        {
            double Clamp(double v) => Math.Max(0, Math.Min(1, v));
            XColor color;
            if (c.Length >= 4) color = XColor.FromCmyk(Clamp(c[0]), Clamp(c[1]), Clamp(c[2]), Clamp(c[3]));
            else if (c.Length == 3) color = XColor.FromArgb((int)Math.Round(Clamp(c[0]) * 255), (int)Math.Round(Clamp(c[1]) * 255), (int)Math.Round(Clamp(c[2]) * 255));
            else color = XColor.FromGrayScale(Clamp(c.Length == 0 ? 0 : c[0]));
            color.A = Clamp(alpha);
            return color;
        }

        internal XPen Pen => new XPen(ToColor(Stroke, StrokeAlpha), LineWidth)
        {
            LineCap = Cap == LineCapStyle.Round ? XLineCap.Round : Cap == LineCapStyle.ProjectingSquare ? XLineCap.Square : XLineCap.Flat
        };

        internal XBrush Brush => new XSolidBrush(ToColor(Fill, FillAlpha));
    }

    /// <summary>Where content is drawn: PDFsharp graphics whose space is PDF user space of the content.</summary>
    internal sealed class RenderContext
    {
        internal RenderContext(XGraphics graphics, Resources.ResourceManager resources)
        {
            Graphics = graphics;
            Resources = resources;
        }

        internal XGraphics Graphics { get; }
        internal Resources.ResourceManager Resources { get; }
        internal PaintState State = new PaintState();
        internal readonly Stack<(PaintState, XGraphicsState)> Saved = new Stack<(PaintState, XGraphicsState)>();
    }

    /// <summary>A sequence of drawing operations, drawn in order.</summary>
    public class Content
    {
        private readonly List<Action<RenderContext>> _operations = new List<Action<RenderContext>>();

        internal Content() { }

        private void Add(Action<RenderContext> operation) => _operations.Add(operation);

        internal void Render(RenderContext context)
        {
            var start = context.Graphics.Save();
            var state = context.State;
            context.State = state.Copy();
            int depth = context.Saved.Count;
            foreach (var operation in _operations)
            {
                operation(context);
            }
            // Unbalanced saves end with the content, as a content stream wrapped in q/Q does.
            while (context.Saved.Count > depth) context.Saved.Pop();
            context.Graphics.Restore(start);
            context.State = state;
        }

        public void SetDeviceStrokingColor(double[] components) { var c = (double[])components.Clone(); Add(r => r.State.Stroke = c); }
        public void SetDeviceStrokingColor(int[] components) => SetDeviceStrokingColor(Array.ConvertAll(components, v => (double)v));
        public void SetDeviceStrokingColor(int r, int g, int b) => SetDeviceStrokingColor(new double[] { r, g, b });
        public void SetDeviceNonStrokingColor(double[] components) { var c = (double[])components.Clone(); Add(r => r.State.Fill = c); }
        public void SetDeviceNonStrokingColor(int[] components) => SetDeviceNonStrokingColor(Array.ConvertAll(components, v => (double)v));
        public void SetDeviceNonStrokingColor(int r, int g, int b) => SetDeviceNonStrokingColor(new double[] { r, g, b });
        public void SetNonStrokingColor(double[] components) => SetDeviceNonStrokingColor(components);

        public void SetLineWidth(double width) => Add(r => r.State.LineWidth = width);
        public void SetLineCapStyle(LineCapStyle style) => Add(r => r.State.Cap = style);

        /// <summary>Applies the alphas of the registered graphics state with this id.</summary>
        public void SetGraphicsState(string resourceId)
        {
            Add(r =>
            {
                var state = r.Resources.Get<GraphicsState>(resourceId);
                if (state.CurrentStrokingAlpha.HasValue) r.State.StrokeAlpha = state.CurrentStrokingAlpha.Value;
                if (state.CurrentNonStrokingAlpha.HasValue) r.State.FillAlpha = state.CurrentNonStrokingAlpha.Value;
            });
        }

        public void SaveGraphicsState() => Add(r => r.Saved.Push((r.State.Copy(), r.Graphics.Save())));

        public void RestoreGraphicsState()
        {
            Add(r =>
            {
                if (r.Saved.Count == 0) return;
                var (state, graphicsState) = r.Saved.Pop();
                r.State = state;
                r.Graphics.Restore(graphicsState);
            });
        }

        public void SetTranslation(double x, double y) => Add(r => r.Graphics.MultiplyTransform(new XMatrix(1, 0, 0, 1, x, y), XMatrixOrder.Prepend));

        /// <summary>Rotates the space counterclockwise by the angle in radians.</summary>
        public void SetRotation(double angle)
        {
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            Add(r => r.Graphics.MultiplyTransform(new XMatrix(cos, sin, -sin, cos, 0, 0), XMatrixOrder.Prepend));
        }

        public void StrokePath(Path path)
        {
            var p = path.ToXPath(FillRule.NonZero);
            Add(r => r.Graphics.DrawPath(r.State.Pen, p));
        }

        public void FillPath(Path path, FillRule rule)
        {
            var p = path.ToXPath(rule);
            Add(r => r.Graphics.DrawPath(r.State.Brush, p));
        }

        public void FillAndStrokePath(Path path, FillRule rule = FillRule.NonZero)
        {
            var p = path.ToXPath(rule);
            Add(r => r.Graphics.DrawPath(r.State.Pen, r.State.Brush, p));
        }

        /// <summary>Shows the text in the non-stroking colour.</summary>
        public void AppendText(TextObject textObject)
        {
            var text = textObject.Copy();
            Add(r =>
            {
                var font = FontBook.GetFont(r.Resources, text.FontResourceId, text.FontSize);
                var brush = r.State.Brush;
                var g = r.Graphics;
                var m = text.Matrix;
                foreach (var (x, y, s) in text.Runs)
                {
                    var saved = g.Save();
                    g.MultiplyTransform(new XMatrix(m[0], m[1], m[2], m[3], m[4], m[5]), XMatrixOrder.Prepend);
                    g.MultiplyTransform(new XMatrix(1, 0, 0, -1, x, y), XMatrixOrder.Prepend);
                    font.Draw(g, s, brush, 0, 0);
                    g.Restore(saved);
                }
            });
        }

        /// <summary>Draws the registered image with its lower left corner at (x, y), width by height points.</summary>
        public void AppendImage(string resourceId, double x, double y, double width, double height)
        {
            Add(r =>
            {
                var image = r.Resources.Get<Image>(resourceId);
                var g = r.Graphics;
                var saved = g.Save();
                g.MultiplyTransform(new XMatrix(1, 0, 0, -1, x, y + height), XMatrixOrder.Prepend);
                g.DrawImage(image.XImage, 0, 0, width, height);
                g.Restore(saved);
            });
        }

        /// <summary>Draws the other content (with its clip) here; its settings stay inside it.</summary>
        public void AppendContent(ClippedContent content)
        {
            Add(content.Render);
        }
    }

    /// <summary>Content drawn inside a clipping path; the content of a FixedContent has no clip.</summary>
    public class ClippedContent : Content
    {
        private readonly XGraphicsPath _clip;

        internal ClippedContent() { }

        public ClippedContent(Path clippingPath, FillRule rule)
        {
            _clip = clippingPath.ToXPath(rule);
        }

        internal new void Render(RenderContext context)
        {
            if (_clip == null)
            {
                base.Render(context);
                return;
            }
            var saved = context.Graphics.Save();
            context.Graphics.IntersectClip(_clip);
            base.Render(context);
            context.Graphics.Restore(saved);
        }
    }
}

namespace Apitron.PDF.Kit.FixedLayout.Resources.GraphicsStates
{
    /// <summary>A named set of graphics parameters; only the alphas are used.</summary>
    public class GraphicsState
    {
        public GraphicsState(string resourceId)
        {
            ID = resourceId;
        }

        public string ID { get; }
        public double? CurrentStrokingAlpha { get; set; }
        public double? CurrentNonStrokingAlpha { get; set; }
    }
}

namespace Apitron.PDF.Kit.FixedLayout.Resources.XObjects
{
    /// <summary>A piece of fixed content (a form) of the given boundary, placed by resource id.</summary>
    public class FixedContent
    {
        public FixedContent(string resourceId, Boundary boundary)
        {
            ID = resourceId;
            Boundary = boundary;
            Content = new ClippedContent();
        }

        public string ID { get; }
        public Boundary Boundary { get; }
        public ClippedContent Content { get; }

        /// <summary>Draws the content, clipped to its boundary, into the current space.</summary>
        internal void Render(RenderContext context)
        {
            var g = context.Graphics;
            var saved = g.Save();
            g.IntersectClip(new XRect(Boundary.Left, Boundary.Bottom, Boundary.Width, Boundary.Height));
            Content.Render(context);
            g.Restore(saved);
        }
    }

    /// <summary>An image resource (any format SkiaSharp decodes); Width and Height are its size in pixels.</summary>
    public class Image : IDisposable
    {
        private readonly MemoryStream _data;

        public Image(string resourceId, Stream stream) : this(resourceId, stream, 0) { }

        /// <param name="frameIndex">Frame of a multi-frame image; the formats read here have one frame, 0.</param>
        public Image(string resourceId, Stream stream, int frameIndex)
        {
            if (frameIndex != 0) throw new ArgumentOutOfRangeException(nameof(frameIndex), frameIndex, "Only single-frame images are supported");
            ID = resourceId;
            _data = new MemoryStream();
            stream.CopyTo(_data);
            _data.Position = 0;
            try
            {
                XImage = XImage.FromStream(_data);
            }
            catch (InvalidOperationException)
            {
                // PDFsharp reads only some encodings (a JPEG needs its JFIF or Exif header); any other image
                // SkiaSharp decodes is re-encoded for it: JPEG when opaque, else PNG.
                using var image = SkiaSharp.SKImage.FromEncodedData(_data.ToArray()) ?? throw new InvalidOperationException("Unsupported image format.");
                using var encoded = image.Encode(image.AlphaType == SkiaSharp.SKAlphaType.Opaque ? SkiaSharp.SKEncodedImageFormat.Jpeg : SkiaSharp.SKEncodedImageFormat.Png, 95);
                _data.SetLength(0);
                encoded.SaveTo(_data);
                _data.Position = 0;
                XImage = XImage.FromStream(_data);
            }
        }

        public string ID { get; }
        public double Width => XImage.PixelWidth;
        public double Height => XImage.PixelHeight;
        internal XImage XImage { get; }

        public void Dispose()
        {
            XImage.Dispose();
            _data.Dispose();
        }
    }
}

namespace Apitron.PDF.Kit.FixedLayout.Resources
{
    /// <summary>The resources of a document by id: images, fixed contents, fonts and graphics states.</summary>
    public class ResourceManager : IDisposable
    {
        private readonly Dictionary<(Type, string), object> _resources = new Dictionary<(Type, string), object>();

        public void RegisterResource(Image image) => _resources[(typeof(Image), image.ID)] = image;
        public void RegisterResource(FixedContent content) => _resources[(typeof(FixedContent), content.ID)] = content;
        public void RegisterResource(FontResource font) => _resources[(typeof(FontResource), font.ID)] = font;
        public void RegisterResource(GraphicsState state) => _resources[(typeof(GraphicsState), state.ID)] = state;

        internal T Get<T>(string id) where T : class
        {
            if (id != null && _resources.TryGetValue((typeof(T), id), out var resource)) return (T)resource;
            throw new KeyNotFoundException($"No {typeof(T).Name} resource registered with id '{id}'");
        }

        internal T Find<T>(string id) where T : class =>
            id != null && _resources.TryGetValue((typeof(T), id), out var resource) ? (T)resource : null;

        internal FontResource GetFont(string id) => Find<FontResource>(id);

        public void Dispose()
        {
            foreach (var resource in _resources.Values)
            {
                (resource as IDisposable)?.Dispose();
            }
            _resources.Clear();
        }
    }
}
