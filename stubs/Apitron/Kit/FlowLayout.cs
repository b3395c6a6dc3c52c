// Stand-in for Apitron.PDF.Kit.FlowDocument (members Zalvalix.Service.PdfExport calls) and the flow
// layout engine behind it: elements are laid out into blocks, the blocks are cut into pages,
// page header and footer are laid out per page (page number and count known), and every page
// is drawn with PDFsharp.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Apitron.PDF.Kit.Configuration;
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.PageProperties;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Apitron.PDF.Kit.Styles.Appearance;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using FlowImage = Apitron.PDF.Kit.FlowLayout.Content.Image;
using XObjectImage = Apitron.PDF.Kit.FixedLayout.Resources.XObjects.Image;
using Font = Apitron.PDF.Kit.Styles.Text.Font;

namespace Apitron.PDF.Kit
{
    using Apitron.PDF.Kit.FlowLayout;

    /// <summary>A document whose content flows over as many pages as it needs.</summary>
    public class FlowDocument
    {
        private readonly List<ContentElement> _elements = new List<ContentElement>();

        public FlowDocument()
        {
            StyleManager = new StyleManager();
            PageHeader = new Section();
            PageFooter = new Section();
        }

        /// <summary>Page margins (left, top, right, bottom); the header and footer sit inside the top and bottom margins.</summary>
        public Thickness Margin { get; set; }
        public StyleManager StyleManager { get; }
        public Section PageHeader { get; }
        public Section PageFooter { get; }

        public void Add(ContentElement element) => _elements.Add(element);

        public void Clear() => _elements.Clear();

        /// <summary>Writes the laid out document as PDF to the stream and leaves the stream open.</summary>
        public void Write(Stream stream, ResourceManager resources, PageBoundary pageBoundary, PdfStandard standard)
        {
            using (var document = ToFixedDocument(resources, pageBoundary, standard))
            {
                document.Save(stream);
            }
        }

        public FixedDocument ToFixedDocument(ResourceManager resources, PageBoundary pageBoundary, PdfStandard standard)
        {
            var box = pageBoundary?.MediaBox ?? PageBoundary.A4;
            double pageWidth = box.Width, pageHeight = box.Height;
            var margin = Margin ?? new Thickness(Length.Zero);
            double left = margin.Left.Resolve(pageWidth), top = margin.Top.Resolve(pageHeight);
            double right = margin.Right.Resolve(pageWidth), bottom = margin.Bottom.Resolve(pageHeight);
            double contentWidth = pageWidth - left - right;

            var env = new LayoutEnv
            {
                Styles = StyleManager,
                Resources = resources,
                Measure = XGraphics.CreateMeasureContext(new XSize(pageWidth, pageHeight), XGraphicsUnit.Point, XPageDirection.Downwards),
                Page = new PageContext(0, 0)
            };
            var root = FlowLayoutEngine.RootStyle();
            var blocks = FlowLayoutEngine.Flow(_elements, env, contentWidth, root, null);

            // Cut into pages: a block that does not fit goes to the next page; a page break opens
            // a new page when more content follows.
            var pages = new List<List<(Block Block, double Y)>> { new List<(Block, double)>() };
            double y = top;
            bool breakPending = false;
            foreach (var block in blocks)
            {
                if (block.IsPageBreak)
                {
                    breakPending = pages[pages.Count - 1].Count > 0;
                    continue;
                }
                var page = pages[pages.Count - 1];
                if (breakPending || (page.Count > 0 && y + block.Height > pageHeight - bottom + 0.01))
                {
                    pages.Add(page = new List<(Block, double)>());
                    y = top;
                    breakPending = false;
                }
                page.Add((block, y));
                y += block.Height;
            }

            var pdf = new PdfDocument();
            // In this stub the standard only picks the version number: Pdf_1_7 gives 1.7, and any
            // other value gives 1.4. Apitron can also write PDF/A documents, and no standard
            // selected here produces PDF/A output.
            pdf.Version = standard == PdfStandard.Pdf_1_7 ? 17 : 14;
            for (int i = 0; i < pages.Count; i++)
            {
                var page = pdf.AddPage();
                page.Width = XUnit.FromPoint(pageWidth);
                page.Height = XUnit.FromPoint(pageHeight);
                using (var graphics = XGraphics.FromPdfPage(page))
                {
                    var draw = new DrawEnv { Graphics = graphics, Page = page, PageHeight = pageHeight, Resources = resources };
                    foreach (var (block, blockY) in pages[i])
                    {
                        block.Draw?.Invoke(draw, left, blockY);
                    }

                    env.Page = new PageContext(i, pages.Count);
                    DrawMarginSection(PageHeader, env, draw, root, left, contentWidth, 0, top);
                    DrawMarginSection(PageFooter, env, draw, root, left, contentWidth, pageHeight - bottom, bottom);
                }
            }
            return new FixedDocument(pdf);
        }

        /// <summary>Lays out the header or footer for the current page and centres it in its margin.</summary>
        private static void DrawMarginSection(Section section, LayoutEnv env, DrawEnv draw, Style root, double left, double width,
            double areaTop, double areaHeight)
        {
            if (section.Elements.Count == 0) return;
            var blocks = section.LayoutBlocks(env, width, root);
            double height = blocks.Sum(b => b.Height);
            double y = areaTop + Math.Max(0, (areaHeight - height) / 2);
            foreach (var block in blocks)
            {
                block.Draw?.Invoke(draw, left, y);
                y += block.Height;
            }
        }
    }
}

namespace Apitron.PDF.Kit.FlowLayout
{
    /// <summary>What layout needs: styles, resources, a measuring context and the current page.</summary>
    internal sealed class LayoutEnv
    {
        internal StyleManager Styles;
        internal ResourceManager Resources;
        internal XGraphics Measure;
        internal PageContext Page;
    }

    /// <summary>Where a block is drawn: page graphics in points, y downwards from the top of the page.</summary>
    internal sealed class DrawEnv
    {
        internal XGraphics Graphics;
        internal PdfPage Page;
        internal double PageHeight;
        internal ResourceManager Resources;
    }

    /// <summary>A laid out box: drawn with its top left corner at the given point.</summary>
    internal sealed class Block
    {
        internal double Width;
        internal double Height;
        internal Action<DrawEnv, double, double> Draw;
        internal bool IsPageBreak;

        internal static Block Empty => new Block();
        internal static Block NewPage => new Block { IsPageBreak = true };
        internal static Block Space(double height) => new Block { Height = height };

        internal Block Shifted(double dx, double dy) => new Block
        {
            Width = Width,
            Height = Height,
            IsPageBreak = IsPageBreak,
            Draw = Draw == null ? null : (d, x, y) => Draw(d, x + dx, y + dy)
        };
    }

    internal static class FlowLayoutEngine
    {
        private const string DefaultFont = "Helvetica";

        internal static Style RootStyle() => new Style
        {
            Font = new Font(DefaultFont, 12),
            Color = RgbColors.Black,
            Align = Align.Left,
            VerticalAlign = VerticalAlign.Top
        };

        /// <summary>
        /// The settings that apply to an element: its own, else its class style's; font, colour,
        /// alignment, vertical alignment and line height else its container's.
        /// </summary>
        internal static Style Resolve(ContentElement element, LayoutEnv env, Style parent)
        {
            var own = element.Own;
            // In this stub only a ".Class" style is looked up, with no type, "*" or nested
            // selectors as Apitron's StyleManager matches. A style registered for those is
            // ignored, and own values still win over the class style.
            var cls = env.Styles.GetClassStyle(element.Class);
            T Pick<T>(Func<Style, T> get) where T : class => get(own) ?? (cls != null ? get(cls) : null);
            return new Style
            {
                Font = Pick(s => s.Font) ?? parent.Font,
                Color = Pick(s => s.Color) ?? parent.Color,
                Align = Pick(s => s.Align) ?? parent.Align,
                VerticalAlign = Pick(s => s.VerticalAlign) ?? parent.VerticalAlign,
                LineHeight = Pick(s => s.LineHeight) ?? parent.LineHeight,
                TextIndent = Pick(s => s.TextIndent),
                Width = Pick(s => s.Width),
                Height = Pick(s => s.Height),
                Margin = Pick(s => s.Margin),
                Padding = Pick(s => s.Padding),
                CellPadding = Pick(s => s.CellPadding),
                Border = Pick(s => s.Border),
                BorderLeft = Pick(s => s.BorderLeft),
                BorderTop = Pick(s => s.BorderTop),
                BorderRight = Pick(s => s.BorderRight),
                BorderBottom = Pick(s => s.BorderBottom),
                BorderColor = Pick(s => s.BorderColor),
                InnerBorder = Pick(s => s.InnerBorder),
                InnerBorderColor = Pick(s => s.InnerBorderColor)
            };
        }

        private static (double L, double T, double R, double B) Sides(Thickness t, double width) =>
            t == null ? (0, 0, 0, 0) : (t.Left.Resolve(width), t.Top.Resolve(width), t.Right.Resolve(width), t.Bottom.Resolve(width));

        private static XColor ToXColor(Color color) =>
            XColor.FromArgb((int)Math.Round(color.R * 255), (int)Math.Round(color.G * 255), (int)Math.Round(color.B * 255));

        private static double LineHeightOf(Style style) =>
            style.LineHeight != null ? style.LineHeight.Resolve(style.Font.Size) : style.Font.Size * 1.2;

        private static double AlignOffset(Align align, double free) =>
            free <= 0 ? 0 : align == Align.Center ? free / 2 : align == Align.Right ? free : 0;

        /// <summary>Draws the borders of a box (BorderLeft/Top/Right/Bottom, else Border) in BorderColor.</summary>
        private static void DrawBorders(DrawEnv d, Style style, double x, double y, double w, double h)
        {
            var color = style.BorderColor ?? RgbColors.Black;
            if (color.IsTransparent) return;
            void Line(Border border, double x1, double y1, double x2, double y2)
            {
                if (border == null || border.Width <= 0) return;
                d.Graphics.DrawLine(new XPen(ToXColor(color), border.Width), x1, y1, x2, y2);
            }
            Line(style.BorderTop ?? style.Border, x, y, x + w, y);
            Line(style.BorderBottom ?? style.Border, x, y + h, x + w, y + h);
            Line(style.BorderLeft ?? style.Border, x, y, x, y + h);
            Line(style.BorderRight ?? style.Border, x + w, y, x + w, y + h);
        }

        private static bool HasBorder(Style s) =>
            new[] { s.Border, s.BorderLeft, s.BorderTop, s.BorderRight, s.BorderBottom }.Any(b => b != null && b.Width > 0);

        /// <summary>
        /// Lays children out: inline ones side by side in lines aligned by the container's Align,
        /// the first line indented by textIndent; Br ends a line; other elements stack as blocks.
        /// </summary>
        internal static List<Block> Flow(IEnumerable<ContentElement> children, LayoutEnv env, double width, Style style, Length textIndent)
        {
            var result = new List<Block>();
            var line = new List<Block>();
            double lineWidth = 0;
            bool firstLine = true;
            double Indent() => firstLine && textIndent != null ? textIndent.Resolve(width) : 0;

            void FlushLine()
            {
                if (line.Count == 0) return;
                var items = line.ToList();
                double indent = Indent();
                double used = lineWidth;
                double height = items.Max(b => b.Height);
                double offset = indent + AlignOffset(style.Align, width - indent - used);
                result.Add(new Block
                {
                    Width = width,
                    Height = height,
                    Draw = (d, x, y) =>
                    {
                        double cx = x + offset;
                        foreach (var item in items)
                        {
                            item.Draw?.Invoke(d, cx, y);
                            cx += item.Width;
                        }
                    }
                });
                line.Clear();
                lineWidth = 0;
                firstLine = false;
            }

            foreach (var child in children)
            {
                if (child is Br)
                {
                    if (line.Count == 0) result.Add(Block.Space(LineHeightOf(style)));
                    FlushLine();
                    continue;
                }
                if (child.IsInline)
                {
                    double available = width - Indent();
                    var box = child.LayoutInline(env, line.Count == 0 ? available : width, style);
                    if (line.Count > 0 && lineWidth + box.Width > width - Indent() + 0.01)
                    {
                        FlushLine();
                    }
                    line.Add(box);
                    lineWidth += box.Width;
                    continue;
                }
                FlushLine();
                result.AddRange(child.LayoutBlocks(env, width, style));
            }
            FlushLine();
            return result;
        }

        /// <summary>
        /// A section without borders or a set height passes its children's blocks on (so they can
        /// go over pages); otherwise it is one box.
        /// </summary>
        internal static List<Block> LayoutSection(Section section, LayoutEnv env, double width, Style parent)
        {
            var style = Resolve(section, env, parent);
            var m = Sides(style.Margin, width);
            double boxWidth = style.Width != null && style.Width.Unit != LengthUnit.Auto ? style.Width.Resolve(width) : width - m.L - m.R;
            var p = Sides(style.Padding, boxWidth);
            double innerWidth = Math.Max(0, boxWidth - p.L - p.R);
            var children = Flow(section.Elements, env, innerWidth, style, style.TextIndent);
            double fixedHeight = style.Height != null ? style.Height.Resolve(0) : -1;

            if (!HasBorder(style) && fixedHeight < 0)
            {
                var result = new List<Block>();
                if (m.T + p.T > 0) result.Add(Block.Space(m.T + p.T));
                result.AddRange(children.Select(b => b.Shifted(m.L + p.L, 0)));
                if (m.B + p.B > 0) result.Add(Block.Space(m.B + p.B));
                return result;
            }

            double contentHeight = children.Sum(b => b.Height);
            double height = Math.Max(fixedHeight, contentHeight + p.T + p.B);
            return new List<Block>
            {
                new Block
                {
                    Width = boxWidth + m.L + m.R,
                    Height = height + m.T + m.B,
                    Draw = (d, x, y) =>
                    {
                        double cy = y + m.T + p.T;
                        foreach (var child in children)
                        {
                            child.Draw?.Invoke(d, x + m.L + p.L, cy);
                            cy += child.Height;
                        }
                        DrawBorders(d, style, x + m.L, y + m.T, boxWidth, height);
                    }
                }
            };
        }

        private static List<string> Wrap(string text, TextFont font, XGraphics measure, double maxWidth)
        {
            var lines = new List<string>();
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var words = paragraph.Split(' ');
                string current = null;
                foreach (var word in words)
                {
                    var candidate = current == null ? word : current + " " + word;
                    if (current != null && font.Measure(measure, candidate) > maxWidth)
                    {
                        lines.Add(current);
                        current = word;
                    }
                    else
                    {
                        current = candidate;
                    }
                }
                lines.Add(current ?? string.Empty);
            }
            return lines;
        }

        /// <summary>
        /// Text wrapped to the width. As a block (a grid cell) the box takes the whole width and
        /// aligns each line by Align; inline it is as wide as its longest line.
        /// </summary>
        internal static Block LayoutText(ContentElement element, string text, LayoutEnv env, double maxWidth, Style parent, bool asBlock)
        {
            var style = Resolve(element, env, parent);
            var m = Sides(style.Margin, maxWidth);
            var p = Sides(style.Padding, maxWidth);
            text = (text ?? string.Empty).Replace("&nbsp;", "\u00A0");
            var font = FontBook.GetFont(env.Resources, style.Font.ResourceId, style.Font.Size);
            double textWidth = Math.Max(0, maxWidth - m.L - m.R - p.L - p.R);
            var lines = Wrap(text, font, env.Measure, textWidth);
            var widths = lines.Select(l => font.Measure(env.Measure, l)).ToList();
            double lineHeight = LineHeightOf(style);
            double innerWidth = asBlock ? textWidth : widths.Max();
            double boxWidth = innerWidth + p.L + p.R;
            double boxHeight = lines.Count * lineHeight + p.T + p.B;
            var link = (element as TextBlock)?.Link;
            bool ownBorders = !asBlock;

            return new Block
            {
                Width = boxWidth + m.L + m.R,
                Height = boxHeight + m.T + m.B,
                Draw = (d, x, y) =>
                {
                    double left = x + m.L + p.L;
                    double top = y + m.T + p.T;
                    if (!style.Color.IsTransparent)
                    {
                        var brush = new XSolidBrush(ToXColor(style.Color));
                        for (int i = 0; i < lines.Count; i++)
                        {
                            double lx = left + (asBlock ? AlignOffset(style.Align, innerWidth - widths[i]) : 0);
                            double baseline = top + i * lineHeight + lineHeight / 2 + style.Font.Size * 0.35;
                            font.Draw(d.Graphics, lines[i], brush, lx, baseline);
                        }
                    }
                    if (link != null)
                    {
                        var area = new XRect(left, d.PageHeight - top - lines.Count * lineHeight, widths.Max(), lines.Count * lineHeight);
                        d.Page.AddWebLink(new PdfRectangle(area), link.Uri);
                    }
                    if (ownBorders) DrawBorders(d, style, x + m.L, y + m.T, boxWidth, boxHeight);
                }
            };
        }

        /// <summary>
        /// An image at its set Width and Height (one of them set keeps the aspect ratio; none gives
        /// one point per pixel), made smaller to fit the width.
        /// </summary>
        internal static Block LayoutImage(FlowImage element, LayoutEnv env, double maxWidth, Style parent)
        {
            var style = Resolve(element, env, parent);
            var image = env.Resources.Get<XObjectImage>(element.ResourceId);
            var m = Sides(style.Margin, maxWidth);
            double available = Math.Max(0, maxWidth - m.L - m.R);
            double? w = style.Width != null && style.Width.Unit != LengthUnit.Auto ? style.Width.Resolve(available) : (double?)null;
            double? h = style.Height != null && style.Height.Unit != LengthUnit.Auto ? style.Height.Resolve(0) : (double?)null;
            double width = w ?? (h.HasValue ? h.Value * image.Width / image.Height : image.Width);
            double height = h ?? (w.HasValue ? w.Value * image.Height / image.Width : image.Height);
            if (width > available && available > 0)
            {
                height *= available / width;
                width = available;
            }
            return new Block
            {
                Width = width + m.L + m.R,
                Height = height + m.T + m.B,
                Draw = (d, x, y) =>
                {
                    d.Graphics.DrawImage(image.XImage, x + m.L, y + m.T, width, height);
                    DrawBorders(d, style, x + m.L, y + m.T, width, height);
                }
            };
        }

        /// <summary>A fixed content at its boundary size; its own space has y upwards from its lower left corner.</summary>
        internal static Block LayoutContentReference(ContentReference element, LayoutEnv env, Style parent)
        {
            var content = env.Resources.Get<FixedContent>(element.ResourceId);
            var boundary = content.Boundary;
            return new Block
            {
                Width = boundary.Width,
                Height = boundary.Height,
                Draw = (d, x, y) =>
                {
                    var g = d.Graphics;
                    var saved = g.Save();
                    g.MultiplyTransform(new XMatrix(1, 0, 0, -1, x - boundary.Left, y + boundary.Height + boundary.Bottom), XMatrixOrder.Prepend);
                    content.Render(new RenderContext(g, d.Resources));
                    g.Restore(saved);
                }
            };
        }

        internal static List<Block> LayoutRule(Hr rule, LayoutEnv env, double width, Style parent)
        {
            var style = Resolve(rule, env, parent);
            var m = Sides(style.Margin, width);
            var p = Sides(style.Padding, width);
            double thickness = style.LineHeight != null ? style.LineHeight.Resolve(0) : 1;
            double borderWidth = style.Border?.Width ?? 0;
            var color = style.Color ?? RgbColors.Black;
            double height = m.T + p.T + thickness + 2 * borderWidth + p.B + m.B;
            return new List<Block>
            {
                new Block
                {
                    Width = width,
                    Height = height,
                    Draw = (d, x, y) =>
                    {
                        if (thickness <= 0 || color.IsTransparent) return;
                        double lineY = y + m.T + p.T + borderWidth + thickness / 2;
                        d.Graphics.DrawLine(new XPen(ToXColor(color), thickness), x + m.L + p.L, lineY, x + width - m.R - p.R, lineY);
                    }
                }
            };
        }

        /// <summary>The content of a grid cell: a section's children, or the element itself as a block.</summary>
        private static List<Block> CellContent(ContentElement cell, LayoutEnv env, double width, Style cellStyle, Style rowStyle)
        {
            if (cell is Section section)
            {
                return Flow(section.Elements, env, width, cellStyle, cellStyle.TextIndent);
            }
            if (cell.IsInline && !(cell is TextBlock) && !(cell is PageCount))
            {
                return Flow(new[] { cell }, env, width, rowStyle, null);
            }
            return cell.LayoutBlocks(env, width, rowStyle);
        }

        /// <summary>
        /// A grid: fixed and percentage columns take their width, auto columns share the rest. Each
        /// row is one block (rows go over pages, a row does not), as high as its highest cell.
        /// A cell spanning rows is drawn in its first row; its side borders run through the rows.
        /// Outer and inner borders are 1 pt black unless set.
        /// </summary>
        internal static List<Block> LayoutGrid(Grid grid, LayoutEnv env, double width, Style parent)
        {
            var style = Resolve(grid, env, parent);
            var m = Sides(style.Margin, width);
            double available = width - m.L - m.R;
            double gridWidth = style.Width != null && style.Width.Unit != LengthUnit.Auto ? Math.Min(style.Width.Resolve(available), available) : available;
            double gridX = m.L + AlignOffset(style.Align, available - gridWidth);
            var pad = Sides(style.Padding, gridWidth);
            double innerWidth = gridWidth - pad.L - pad.R;

            int columnCount = Math.Max(1, grid.ColumnWidths.Count);
            var columns = new double[columnCount];
            int autoCount = 0;
            double fixedSum = 0;
            for (int c = 0; c < grid.ColumnWidths.Count; c++)
            {
                var length = grid.ColumnWidths[c];
                if (length.Unit == LengthUnit.Auto) { autoCount++; continue; }
                columns[c] = length.Resolve(innerWidth);
                fixedSum += columns[c];
            }
            if (grid.ColumnWidths.Count == 0) columns[0] = innerWidth;
            for (int c = 0; c < grid.ColumnWidths.Count; c++)
            {
                if (grid.ColumnWidths[c].Unit == LengthUnit.Auto) columns[c] = Math.Max(0, innerWidth - fixedSum) / autoCount;
            }
            var columnX = new double[columnCount + 1];
            for (int c = 0; c < columnCount; c++) columnX[c + 1] = columnX[c] + columns[c];

            var outer = style.Border ?? new Border(1);
            var outerColor = style.BorderColor ?? RgbColors.Black;
            var inner = style.InnerBorder ?? new Border(1);
            var innerColor = style.InnerBorderColor ?? RgbColors.Black;
            var cellPadding = style.CellPadding;

            var spanning = new (ContentElement Cell, Style Style, int RowsLeft, int Column, int Span)[columnCount];
            var result = new List<Block>();
            if (m.T > 0) result.Add(Block.Space(m.T));

            for (int r = 0; r < grid.Rows.Count; r++)
            {
                var row = grid.Rows[r];
                var rowStyle = Resolve(row, env, style);
                bool firstRow = r == 0, lastRow = r == grid.Rows.Count - 1;

                // Columns still covered by cells from rows above.
                var covered = new List<(ContentElement Cell, Style Style, int Column, int Span, bool Ends)>();
                for (int c = 0; c < columnCount; c++)
                {
                    if (spanning[c].Cell != null && spanning[c].RowsLeft > 0 && spanning[c].Column == c)
                    {
                        covered.Add((spanning[c].Cell, spanning[c].Style, c, spanning[c].Span, spanning[c].RowsLeft == 1));
                    }
                }
                bool IsCovered(int c) => spanning[c].Cell != null && spanning[c].RowsLeft > 0;

                var placed = new List<(ContentElement Cell, Style Style, int Column, int Span, List<Block> Content, double Height, (double L, double T, double R, double B) Pad)>();
                int column = 0;
                double rowHeight = 0;
                foreach (var cell in row.Cells)
                {
                    while (column < columnCount && IsCovered(column)) column++;
                    if (column >= columnCount) break;
                    int span = Math.Max(1, Math.Min(cell.ColSpan, columnCount - column));
                    double cellWidth = columnX[column + span] - columnX[column];
                    var cellStyle = Resolve(cell, env, rowStyle);
                    var cellPad = Sides(cellStyle.Padding ?? cellPadding, cellWidth);
                    var content = CellContent(cell, env, Math.Max(0, cellWidth - cellPad.L - cellPad.R), cellStyle, rowStyle);
                    double height = content.Sum(b => b.Height) + cellPad.T + cellPad.B;
                    if (cellStyle.Height != null && cellStyle.Height.Unit == LengthUnit.Point) height = Math.Max(height, cellStyle.Height.Value);
                    placed.Add((cell, cellStyle, column, span, content, height, cellPad));
                    if (cell.RowSpan <= 1) rowHeight = Math.Max(rowHeight, height);
                    column += span;
                }
                // Columns left without a cell still get the cell padding.
                var emptyPad = Sides(cellPadding, 0);
                if (column < columnCount) rowHeight = Math.Max(rowHeight, emptyPad.T + emptyPad.B);

                foreach (var (cell, cellStyle, col, span, _, _, _) in placed)
                {
                    if (cell.RowSpan > 1)
                    {
                        for (int c = col; c < col + span; c++) spanning[c] = (cell, cellStyle, cell.RowSpan, col, span);
                    }
                }

                double extraTop = firstRow ? pad.T : 0, extraBottom = lastRow ? pad.B : 0;
                double blockHeight = rowHeight + extraTop + extraBottom;
                var cells = placed.ToList();
                var coveredNow = covered.ToList();
                result.Add(new Block
                {
                    Width = width,
                    Height = blockHeight,
                    Draw = (d, x, y) =>
                    {
                        double left = x + gridX + pad.L;
                        double top = y + extraTop;
                        foreach (var (cell, cellStyle, col, span, content, height, cellPad) in cells)
                        {
                            double cx = left + columnX[col];
                            double cw = columnX[col + span] - columnX[col];
                            double free = cell.RowSpan > 1 ? 0 : rowHeight - height;
                            var valign = cellStyle.VerticalAlign;
                            double offset = valign == VerticalAlign.Middle ? free / 2 : valign == VerticalAlign.Bottom ? free : 0;
                            double cy = top + cellPad.T + Math.Max(0, offset);
                            foreach (var block in content)
                            {
                                block.Draw?.Invoke(d, cx + cellPad.L, cy);
                                cy += block.Height;
                            }
                            var borders = cellStyle;
                            if (cell.RowSpan > 1)
                            {
                                borders = CopyBorders(cellStyle);
                                borders.BorderBottom = Border.None;
                            }
                            DrawBorders(d, borders, cx, top, cw, rowHeight);
                        }
                        foreach (var (cell, cellStyle, col, span, ends) in coveredNow)
                        {
                            var borders = CopyBorders(cellStyle);
                            borders.BorderTop = Border.None;
                            if (!ends) borders.BorderBottom = Border.None;
                            DrawBorders(d, borders, left + columnX[col], top, columnX[col + span] - columnX[col], rowHeight);
                        }
                        // Inner borders between the cells and above every row but the first.
                        if (inner.Width > 0 && !innerColor.IsTransparent)
                        {
                            var pen = new XPen(ToXColor(innerColor), inner.Width);
                            if (!firstRow) d.Graphics.DrawLine(pen, left, top, left + innerWidth, top);
                            foreach (var (_, _, col, _, _, _, _) in cells)
                            {
                                if (col > 0) d.Graphics.DrawLine(pen, left + columnX[col], top, left + columnX[col], top + rowHeight);
                            }
                            foreach (var (_, _, col, _, _) in coveredNow)
                            {
                                if (col > 0) d.Graphics.DrawLine(pen, left + columnX[col], top, left + columnX[col], top + rowHeight);
                            }
                        }
                        if (outer.Width > 0 && !outerColor.IsTransparent)
                        {
                            var pen = new XPen(ToXColor(outerColor), outer.Width);
                            double gx = x + gridX;
                            d.Graphics.DrawLine(pen, gx, y, gx, y + blockHeight);
                            d.Graphics.DrawLine(pen, gx + gridWidth, y, gx + gridWidth, y + blockHeight);
                            if (firstRow) d.Graphics.DrawLine(pen, gx, y, gx + gridWidth, y);
                            if (lastRow) d.Graphics.DrawLine(pen, gx, y + blockHeight, gx + gridWidth, y + blockHeight);
                        }
                    }
                });

                for (int c = 0; c < columnCount; c++)
                {
                    if (spanning[c].Cell != null && spanning[c].RowsLeft > 0) spanning[c].RowsLeft--;
                }
            }
            if (m.B > 0) result.Add(Block.Space(m.B));
            return result;
        }

        private static Style CopyBorders(Style s) => new Style
        {
            Border = s.Border,
            BorderLeft = s.BorderLeft,
            BorderTop = s.BorderTop,
            BorderRight = s.BorderRight,
            BorderBottom = s.BorderBottom,
            BorderColor = s.BorderColor
        };
    }
}
