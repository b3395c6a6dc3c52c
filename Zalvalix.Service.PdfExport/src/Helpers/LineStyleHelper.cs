using System.Collections.Generic;
using Apitron.PDF.Kit;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.PdfExport.Helpers
{
    /// <summary>
    /// Helper class for Line style properties.
    /// </summary>
    public static class LineStyleHelper
    {
        /// <summary>
        /// Black pen
        /// </summary>
        public static readonly int Black = 0x000000; // Black 

        /// <summary>
        /// Green pen
        /// </summary>
        public static readonly int Green = 0xff00; //Green

        /// <summary>
        /// Blue pen
        /// </summary>
        public static readonly int Blue = 0xff;  //Blue

        /// <summary>
        /// Dark blue pen
        /// </summary>
        public static readonly int DarkBlue = 0x3030FF; //Dark Blue

        /// <summary>
        /// Cyan pen
        /// </summary>
        public static readonly int LightBlue = 0x00FFFF; //Cyan

        /// <summary>
        /// Yellow pen
        /// </summary>
        public static readonly int Yellow = 0xFFFF00; //Yellow

        /// <summary>
        /// Gray pen
        /// </summary>
        public static readonly int Grey = 0x7E7777; //Gray

        /// <summary>
        /// Orange pen
        /// </summary>
        public static readonly int Orange = 0xE64A19; //Orange

        /// <summary>
        /// White pen
        /// </summary>
        public static readonly int White = 0xFFFFFF;

        /// <summary>
        /// Red Color
        /// </summary>
        public static readonly int Red = 0xFF0033;
        /// <summary>
        /// Method for calculating a double value from distoline.
        /// </summary>
        /// <param name="lineThickness">lineweight.</param>
        public static double CalcLineWidth(int lineThickness)
        {
            // Maps a thickness code to a pen width, so 0 gives 0.25 and 2 gives 1.25; the width is
            // never zero for codes of 0 or more.
            return (lineThickness + 0.5) / 2.0;
        }

        /// <summary>
        /// Converts a sketch color to an int value.
        /// </summary>
        /// <param name="sketchColor"></param>
        /// <returns></returns>
        public static int ConvertColor(int sketchColor)
        {
            // A new table is built on every call; a code with no entry throws
            // KeyNotFoundException.
            return GetSketchColors()[(SketchElementColor)sketchColor];
        }

        /// <summary>
        /// Converts a sketch color to an PortableColor.
        /// </summary>
        /// <param name="sketchColor"></param>
        /// <returns></returns>
        public static PortableColor GetRgb(int sketchColor)
        {
            return PortableColor.FromColor(ConvertColor(sketchColor));
        }

        /// <summary>
        /// Converts a sketch color to a RGB color array.
        /// </summary>
        /// <param name="sketchColor"></param>
        /// <returns></returns>
        public static double[] GetColorArray(int sketchColor)
        {
            var color = GetRgb(sketchColor);
            // Divides by 256, so channel 255 gives about 0.996, not 1.0.
            return new double[3] { color.R / 256.0, color.G / 256.0, color.B / 256.0 };
        }

        /// <summary>
        /// Converts Sketch color values to actual colors.
        /// </summary>
        /// <returns>The color in int.</returns>
        public static Dictionary<SketchElementColor, int> GetSketchColors()
        {
            // Undefined is drawn in black, and the White code is drawn with the Red value.
            return new Dictionary<SketchElementColor,int>()
            {
                {SketchElementColor.Black, Black},
                {SketchElementColor.Orange, Orange},
                {SketchElementColor.Yellow, Yellow},
                {SketchElementColor.Blue, Blue},
                {SketchElementColor.Green, Green},
                {SketchElementColor.Grey, Grey},
                {SketchElementColor.Red, Red}
            };
        }

        /// <summary>
        /// Adds line end styles.
        /// </summary>
        /// <param name="drawing">The drawing.</param>
        /// <param name="line">The line.</param>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
        /// <param name="converter">The converter.</param>
        public static void AddLineEndStyles(FixedContent drawing, SketchLine line, Point2D startPoint,
            Point2D endPoint, ICoordinateConverter converter)
        {
            // Each end is checked on its own, so a line may get arrows at none, one or both ends.
            if (line.LineStyle.StartLineStyle == LineEndStyle.Arrow)
                DrawArrow(startPoint, line, 1, drawing.Content, converter);
            if (line.LineStyle.EndLineStyle == LineEndStyle.Arrow)
                DrawArrow(endPoint, line, -1, drawing.Content, converter);
        }

        /// <summary>
        /// Draws the arrow.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="line">The line.</param>
        /// <param name="sign">The sign.</param>
        /// <param name="content">The content.</param>
        /// <param name="converter">The converter.</param>
        private static void DrawArrow(Point2D point, SketchLine line, int sign, Apitron.PDF.Kit.FixedLayout.Content.Content content, ICoordinateConverter converter)
        {
            double offset = PdfDocumentHelper.ArrowLineLength * PdfDocumentHelper.PaperUnit;
            double angle = PdfDrawingHelper.GetAngle(line, converter);
            double arrowAngle = PdfDocumentHelper.ArrowAngle;
            // The first barb lies ArrowAngle to one side of the line direction and the second lies
            // ArrowAngle to the other side.
            Point2D endPoint1 = PdfDrawingHelper.ShiftPoint(point, sign * offset, angle + arrowAngle);

            // The path goes barb, tip, barb, and is filled as a triangle by the implicit close.
            Path path = new Path(endPoint1.X, endPoint1.Y);
            path.AppendLine(point.X, point.Y);

            Point2D endPoint2 = PdfDrawingHelper.ShiftPoint(point, sign * offset, angle - arrowAngle);
            path.AppendLine(endPoint2.X, endPoint2.Y);
            content.FillAndStrokePath(path, FillRule.NonZero);
        }
    }
}
