// Stand-in for Apitron.PDF.Kit.Styles (Length, Thickness, Border, Color, RgbColors, Style, StyleManager),
// Apitron.PDF.Kit.Styles.Appearance (Align, VerticalAlign) and Apitron.PDF.Kit.Styles.Text (Font):
// only the members Zalvalix.Service.PdfExport calls. Lengths are kept in points (1/72 inch).
using System.Collections.Generic;
using Apitron.PDF.Kit.Styles.Appearance;
using Apitron.PDF.Kit.Styles.Text;

namespace Apitron.PDF.Kit.Styles.Appearance
{
    public sealed class Align
    {
        private Align(string name) { Name = name; }
        internal string Name { get; }
        public static Align Left { get; } = new Align("Left");
        public static Align Center { get; } = new Align("Center");
        public static Align Right { get; } = new Align("Right");
        public override string ToString() => Name;
    }

    public sealed class VerticalAlign
    {
        private VerticalAlign(string name) { Name = name; }
        internal string Name { get; }
        public static VerticalAlign Top { get; } = new VerticalAlign("Top");
        public static VerticalAlign Middle { get; } = new VerticalAlign("Middle");
        public static VerticalAlign Bottom { get; } = new VerticalAlign("Bottom");
        public override string ToString() => Name;
    }
}

namespace Apitron.PDF.Kit.Styles.Text
{
    /// <summary>A font by the resource id it was registered under, and its size in points.</summary>
    public class Font
    {
        public Font(string resourceId, double size)
        {
            ResourceId = resourceId;
            Size = size;
        }

        public string ResourceId { get; }
        public double Size { get; }
    }
}

namespace Apitron.PDF.Kit.Styles
{
    public enum LengthUnit { Point, Percent, Auto }

    /// <summary>A length in points, a percentage of the space of the container, or automatic.</summary>
    public class Length
    {
        private const double PointsPerCentimeter = 72.0 / 2.54;
        private const double PointsPerPixel = 72.0 / 96.0;

        private Length(double value, LengthUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        /// <summary>The number in its own unit: points, or percent for percentages.</summary>
        public double Value { get; }
        public LengthUnit Unit { get; }

        public static Length Auto => new Length(0, LengthUnit.Auto);
        public static Length Zero => new Length(0, LengthUnit.Point);

        public static Length FromPoints(double points) => new Length(points, LengthUnit.Point);
        public static Length FromCentimeters(double centimeters) => new Length(centimeters * PointsPerCentimeter, LengthUnit.Point);
        public static Length FromPixels(double pixels) => new Length(pixels * PointsPerPixel, LengthUnit.Point);
        public static Length FromPercentage(double percent) => new Length(percent, LengthUnit.Percent);

        /// <summary>Plain numbers are points.</summary>
        public static implicit operator Length(double points) => FromPoints(points);

        /// <summary>The length in points inside a container of the given size (0 for Auto).</summary>
        internal double Resolve(double containerSize) =>
            Unit == LengthUnit.Percent ? containerSize * Value / 100.0 : Unit == LengthUnit.Auto ? 0 : Value;

        public override string ToString() => Unit == LengthUnit.Auto ? "auto" : Unit == LengthUnit.Percent ? Value + "%" : Value + "pt";
    }

    /// <summary>Four lengths in the order left, top, right, bottom.</summary>
    public class Thickness
    {
        public Thickness(Length all) : this(all, all, all, all) { }

        public Thickness(Length left, Length top, Length right, Length bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public Length Left { get; }
        public Length Top { get; }
        public Length Right { get; }
        public Length Bottom { get; }
    }

    /// <summary>A solid border line of the given width in points.</summary>
    public class Border
    {
        public Border(double width)
        {
            Width = width;
        }

        public double Width { get; }

        public static Border None => new Border(0);
        public static Border Solid => new Border(1);
    }

    /// <summary>An RGB colour with components from 0 to 1, or transparent.</summary>
    public class Color
    {
        internal Color(double r, double g, double b, bool transparent = false)
        {
            R = r;
            G = g;
            B = b;
            IsTransparent = transparent;
        }

        internal double R { get; }
        internal double G { get; }
        internal double B { get; }
        internal bool IsTransparent { get; }

        public static Color Transparent => new Color(0, 0, 0, true);
    }

    public static class RgbColors
    {
        public static Color Black => new Color(0, 0, 0);
        public static Color Blue => new Color(0, 0, 1);
        public static Color DarkGray => new Color(0.6627, 0.6627, 0.6627);
        public static Color Transparent => Color.Transparent;
    }

    /// <summary>
    /// A set of appearance settings. Unset settings are null; font, colour, alignment and line
    /// height are inherited from the containing element, the others are not.
    /// </summary>
    public class Style
    {
        public Align Align { get; set; }
        public VerticalAlign VerticalAlign { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; }
        public Length LineHeight { get; set; }
        public Length TextIndent { get; set; }
        public Length Width { get; set; }
        public Length Height { get; set; }
        public Thickness Margin { get; set; }
        public Thickness Padding { get; set; }
        public Thickness CellPadding { get; set; }
        public Border Border { get; set; }
        public Border BorderLeft { get; set; }
        public Border BorderTop { get; set; }
        public Border BorderRight { get; set; }
        public Border BorderBottom { get; set; }
        public Color BorderColor { get; set; }
        public Border InnerBorder { get; set; }
        public Color InnerBorderColor { get; set; }
    }

    /// <summary>Styles by selector; the flow layout applies ".name" to elements whose Class is "name".</summary>
    public class StyleManager
    {
        private readonly Dictionary<string, Style> _styles = new Dictionary<string, Style>();

        public IDictionary<string, Style> RegisteredStyles => _styles;

        /// <summary>A selector registered again replaces the earlier style.</summary>
        public void RegisterStyle(string selector, Style style)
        {
            _styles[selector] = style;
        }

        internal Style GetClassStyle(string className)
        {
            if (string.IsNullOrEmpty(className)) return null;
            return _styles.TryGetValue("." + className, out var style) ? style : null;
        }
    }
}
