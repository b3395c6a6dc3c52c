// Stand-in for Apitron.PDF.Kit flow layout elements: Apitron.PDF.Kit.FlowLayout.Content (ContentElement,
// Section, Grid, GridRow, TextBlock, Image, ContentReference, Br, Hr, PageBreak, PageCount),
// Apitron.PDF.Kit.FlowLayout.Navigation (LinkUri) and Apitron.PDF.Kit.FlowLayout (PageContext):
// only the members Zalvalix.Service.PdfExport calls. Layout and drawing are in FlowLayout.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Navigation;
using Apitron.PDF.Kit.Styles;
using Apitron.PDF.Kit.Styles.Appearance;
using Font = Apitron.PDF.Kit.Styles.Text.Font;

namespace Apitron.PDF.Kit.FlowLayout
{
    /// <summary>The page being laid out: CurrentPage counts from 0.</summary>
    public class PageContext
    {
        internal PageContext(int currentPage, int pageCount)
        {
            CurrentPage = currentPage;
            PageCount = pageCount;
        }

        public int CurrentPage { get; }
        public int PageCount { get; }
    }
}

namespace Apitron.PDF.Kit.FlowLayout.Navigation
{
    /// <summary>A link to a web address.</summary>
    public class LinkUri
    {
        public LinkUri(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; }
    }
}

namespace Apitron.PDF.Kit.FlowLayout.Content
{
    /// <summary>
    /// An element of the flow layout. Its own settings win over those of the style registered for
    /// its Class (".Class"); unset font, colour, alignment and line height come from its container.
    /// </summary>
    public abstract class ContentElement
    {
        internal readonly Style Own = new Style();

        public string Class { get; set; }
        public int ColSpan { get; set; } = 1;
        public int RowSpan { get; set; } = 1;

        public Align Align { get => Own.Align; set => Own.Align = value; }
        public VerticalAlign VerticalAlign { get => Own.VerticalAlign; set => Own.VerticalAlign = value; }
        public Font Font { get => Own.Font; set => Own.Font = value; }
        public Color Color { get => Own.Color; set => Own.Color = value; }
        public Length LineHeight { get => Own.LineHeight; set => Own.LineHeight = value; }
        public Length TextIndent { get => Own.TextIndent; set => Own.TextIndent = value; }
        public Length Width { get => Own.Width; set => Own.Width = value; }
        public Length Height { get => Own.Height; set => Own.Height = value; }
        public Thickness Margin { get => Own.Margin; set => Own.Margin = value; }
        public Thickness Padding { get => Own.Padding; set => Own.Padding = value; }
        public Thickness CellPadding { get => Own.CellPadding; set => Own.CellPadding = value; }
        public Border Border { get => Own.Border; set => Own.Border = value; }
        public Border BorderLeft { get => Own.BorderLeft; set => Own.BorderLeft = value; }
        public Border BorderTop { get => Own.BorderTop; set => Own.BorderTop = value; }
        public Border BorderRight { get => Own.BorderRight; set => Own.BorderRight = value; }
        public Border BorderBottom { get => Own.BorderBottom; set => Own.BorderBottom = value; }
        public Color BorderColor { get => Own.BorderColor; set => Own.BorderColor = value; }
        public Border InnerBorder { get => Own.InnerBorder; set => Own.InnerBorder = value; }
        public Color InnerBorderColor { get => Own.InnerBorderColor; set => Own.InnerBorderColor = value; }

        /// <summary>Inline elements flow side by side in lines; the others stack as blocks.</summary>
        internal virtual bool IsInline => false;

        /// <summary>Lays the element out as blocks stacked in the given width.</summary>
        internal virtual List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            new List<Block> { LayoutInline(env, width, parent) };

        /// <summary>Lays an inline element out as one box no wider than maxWidth where it can.</summary>
        internal virtual Block LayoutInline(LayoutEnv env, double maxWidth, Style parent) => Block.Empty;
    }

    /// <summary>A container whose children flow in lines (inline ones) and stack (the others).</summary>
    public class Section : ContentElement
    {
        internal readonly List<ContentElement> Elements = new List<ContentElement>();

        public Section(params ContentElement[] elements)
        {
            Elements.AddRange(elements);
        }

        public void Add(ContentElement element) => Elements.Add(element);

        internal override List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            FlowLayoutEngine.LayoutSection(this, env, width, parent);
    }

    public class TextBlock : ContentElement
    {
        private readonly Func<PageContext, string> _textFactory;

        public TextBlock() : this(string.Empty) { }

        public TextBlock(string text)
        {
            Text = text ?? string.Empty;
        }

        /// <summary>Text made when the page is laid out, e.g. from the page number.</summary>
        public TextBlock(Func<PageContext, string> textFactory)
        {
            _textFactory = textFactory;
        }

        public string Text { get; }
        public LinkUri Link { get; set; }

        internal string GetText(LayoutEnv env) => _textFactory != null ? _textFactory(env.Page) : Text;

        internal override bool IsInline => true;

        internal override Block LayoutInline(LayoutEnv env, double maxWidth, Style parent) =>
            FlowLayoutEngine.LayoutText(this, GetText(env), env, maxWidth, parent, false);

        internal override List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            new List<Block> { FlowLayoutEngine.LayoutText(this, GetText(env), env, width, parent, true) };
    }

    /// <summary>The number of pages of the document, as text.</summary>
    public class PageCount : ContentElement
    {
        internal override bool IsInline => true;

        internal override Block LayoutInline(LayoutEnv env, double maxWidth, Style parent) =>
            FlowLayoutEngine.LayoutText(this, env.Page.PageCount.ToString(), env, maxWidth, parent, false);

        internal override List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            new List<Block> { FlowLayoutEngine.LayoutText(this, env.Page.PageCount.ToString(), env, width, parent, true) };
    }

    /// <summary>A registered image resource placed in the flow.</summary>
    public class Image : ContentElement
    {
        public Image(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; }

        internal override bool IsInline => true;

        internal override Block LayoutInline(LayoutEnv env, double maxWidth, Style parent) =>
            FlowLayoutEngine.LayoutImage(this, env, maxWidth, parent);
    }

    /// <summary>A registered fixed content (drawing) placed in the flow at its boundary size.</summary>
    public class ContentReference : ContentElement
    {
        public ContentReference(string resourceId)
        {
            ResourceId = resourceId;
        }

        public string ResourceId { get; }

        internal override bool IsInline => true;

        internal override Block LayoutInline(LayoutEnv env, double maxWidth, Style parent) =>
            FlowLayoutEngine.LayoutContentReference(this, env, parent);
    }

    /// <summary>Ends the current line.</summary>
    public class Br : ContentElement
    {
    }

    /// <summary>Continues the flow on a new page.</summary>
    public class PageBreak : ContentElement
    {
        internal override List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            new List<Block> { Block.NewPage };
    }

    /// <summary>A horizontal rule across the width; LineHeight is its thickness (1 pt unless set).</summary>
    public class Hr : ContentElement
    {
        internal override List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            FlowLayoutEngine.LayoutRule(this, env, width, parent);
    }

    /// <summary>A row of grid cells; a cell spans ColSpan columns and RowSpan rows.</summary>
    public class GridRow : ContentElement, IEnumerable<ContentElement>
    {
        internal readonly List<ContentElement> Cells = new List<ContentElement>();

        public GridRow(params ContentElement[] cells)
        {
            Cells.AddRange(cells);
        }

        public void Add(ContentElement cell) => Cells.Add(cell);

        public IEnumerator<ContentElement> GetEnumerator() => Cells.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A table of rows with the given column widths (points, percent of the width, or auto).</summary>
    public class Grid : ContentElement
    {
        internal readonly List<GridRow> Rows = new List<GridRow>();

        public Grid(params Length[] columnWidths)
        {
            ColumnWidths = new List<Length>(columnWidths);
        }

        public IList<Length> ColumnWidths { get; }

        public void Add(GridRow row) => Rows.Add(row);

        internal override List<Block> LayoutBlocks(LayoutEnv env, double width, Style parent) =>
            FlowLayoutEngine.LayoutGrid(this, env, width, parent);
    }
}
