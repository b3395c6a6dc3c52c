/*
 * Draws the door, window and plain wall-opening symbols of one sketch line into a fixed PDF
 * content block. When asked, it also draws measurement bars that split the line at each opening.
 * DrawWallOpenings converts every opening from world to sketch position, then into PDF coordinates
 * using the scaling, paper units and offsets of the shared DrawingContext. Each stroked path is
 * passed to CheckPaperLimits, which overwrites the instance field _checkLimits. DrawWallOpenings
 * returns that field, so it reports the last limit check. Because only the constructor sets the
 * field to true, its value carries from one call on an instance into the next.
 */
using Apitron.PDF.Kit;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Utilities.Geometry;
using System;
using Apitron.PDF.Kit.FixedLayout.Content;
using Zalvalix.Core.DistoMath;
using Zalvalix.Utilities.Geometry.CoordinateConverters;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    /// <summary>
    /// Zeichnet die Tür und Fensteröffnungen.
    /// </summary>
    class WallOpeningDrawer
    {
        private const double TextRise = 3.0;
        /// <summary>
        /// Window depth in sketch units; a window is shifted sideways by half of it, 0.1, before
        /// its rectangle is drawn.
        /// </summary>
        private const double WidowDepth = 0.2;


        /// <summary>
        /// Perpendicular gap between the line and the first row of bars; each opening that draws
        /// bars moves the next row out by the same step. Multiplied by PaperUnits only, not by
        /// ScalingFactor, so the gap on paper does not depend on the sketch scale.
        /// </summary>
        private const double MeasurementBarInkrement = 0.005;
        private const double MeasurementBarThickness = 0.0016666666666666668D;
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly ICoordinateConverter _coordinateConverter;
        private readonly DrawingContext _context;
        /// <summary>
        /// Per-call state: reset to the first step at the start of DrawWallOpenings and raised
        /// after every opening that draws bars. For example, the first such opening uses 0.005, the
        /// second 0.010.
        /// </summary>
        private double _measurementBarOffset;
        /// <summary>
        /// Carries the result of the most recent limit check; the current value is also passed into
        /// PdfDrawingHelper.CheckPaperLimits with every point tested.
        /// </summary>
        private bool _checkLimits;

        /// <summary>
        /// Neue <see cref="WallOpeningDrawer"/> Instanz.
        /// </summary>
        public WallOpeningDrawer(IBasicNumberLocalization numberLocalization, ICoordinateConverter coordinateConverter,
            DrawingContext context)
        {
            _numberLocalization = numberLocalization;
            _coordinateConverter = coordinateConverter;
            _context = context;
            _checkLimits = true;
        }

        /// <summary>
        /// Zeichnet die Türen, Fenster und Durchbrüche.
        /// </summary>
        /// <param name="line">Linie in der geprüft wird, ob wallOpenings vorhanden sind.</param>
        /// <param name="drawing">Die Sketch-Zeichnung.</param>
        /// <param name="sketchType">Der Typ des Sketches.</param>
        /// <param name="direction">Die Zeichenrichtung.</param>
        /// <param name="drawBars">Flag ob die Messbalken gezeichnet werden (false für Schedule)</param>
        public bool DrawWallOpenings(SketchLine line, FixedContent drawing, SketchType sketchType, EPolygonDirection direction, bool drawBars)
        {
            // Staircase sketches draw no openings and return true without touching _checkLimits.
            if (sketchType == SketchType.Staircase)
            {
                return true;
            }

            _measurementBarOffset = MeasurementBarInkrement;
            // The counter-clockwise-adjusted angle is used for the door arc, the window shift and
            // the rectangles. The measurement bars compute their own raw angle from the line end
            // points.
            var lineAngle = PdfDrawingHelper.GetCcwLineAngle(PdfDrawingHelper.GetAngle(line.StartPoint, line.EndPoint), direction);

            foreach (SketchWallOpening wallOpening in line.WallOpening)
            {
                // True when the width is unset (NaN) or a position on the line is set. Bars are
                // drawn only in the remaining case: a numeric width with PositionOnLine NaN.
                var isPositionOnWall = double.IsNaN(wallOpening.Width) || !double.IsNaN(wallOpening.PositionOnLine);
                var wallOpeningWidth = wallOpening.DrawingWidth;

                World2DPoint currentWallOpeningPosition = wallOpening.GetPosition(line, _coordinateConverter);
                SketchPoint wallOpeningMiddlePoint = _coordinateConverter.Convert(currentWallOpeningPosition);

                if (drawBars && !isPositionOnWall)
                {
                    this.GetWallOpeningMeasurementBar(line, drawing, direction, wallOpeningMiddlePoint, wallOpeningWidth);
                    // Raised only after bars were drawn, so openings without bars leave the next
                    // row's offset unchanged.
                    _measurementBarOffset += MeasurementBarInkrement;
                }

                Point2D startPoint = this.GetDrawingCoordinates(wallOpeningMiddlePoint);

                // Sketch width to PDF length: for example, a width of 0.9 with ScalingFactor 0.02
                // and PaperUnits 100 gives 1.8.
                var wallOpeningWidthPdfMeter = wallOpeningWidth * _context.ScalingFactor * _context.PaperUnits;

                switch (wallOpening.WallOpeningType)
                {
                    case WallOpeningType.Door:

                        // The door arc radius equals the full opening width on paper, and its
                        // start point is the opening middle point.
                        var radius = wallOpeningWidthPdfMeter;
                        var tangenteAngle = ExportDrawingWallOpeningHelper.WallOpeningCaseToAngle(wallOpening);
                        var path = PdfDrawingHelper.DrawDoorPath(radius, tangenteAngle, lineAngle, startPoint);
                        this.CheckPaperLimits(path);
                        drawing.Content.StrokePath(path);
                        break;

                    case WallOpeningType.Window:

                        // Outside directions give +1 and every other direction -1, so the
                        // rectangle is offset by 0.1 sketch units to one side or the other of the
                        // line before conversion.
                        var sign = this.WindowSign(wallOpening.DoorDirectionType);
                        var shiftMetric = sign * WidowDepth / 2;
                        var offsetPositionWithSign = PdfDrawingHelper.GetPerpendicularOffsetPoint(wallOpeningMiddlePoint, shiftMetric, lineAngle);
                        var offsetStartPoint = this.GetDrawingCoordinates(offsetPositionWithSign);
                        var windowPath = this.WindowPath(offsetStartPoint, wallOpeningWidthPdfMeter, lineAngle);
                        this.CheckPaperLimits(windowPath);
                        drawing.Content.StrokePath(windowPath);
                        break;

                    case WallOpeningType.WallOpening:

                        // A plain opening uses the same rectangle as a window but at the unshifted
                        // middle point, so it straddles the line.
                        var genericPath = this.WindowPath(startPoint, wallOpeningWidthPdfMeter, lineAngle);
                        this.CheckPaperLimits(genericPath);
                        drawing.Content.StrokePath(genericPath);
                        break;
                }
            }

            return _checkLimits;
        }

        private void CheckPaperLimits(Apitron.PDF.Kit.FixedLayout.Content.Path path)
        {
            var topLeft = new Point2D(path.Boundary.Left, path.Boundary.Top);
            var bottomRight = new Point2D(path.Boundary.Right, path.Boundary.Bottom);

            // Both corners of the path boundary must pass; because of &&, the bottom-right corner
            // is not tested when the top-left one fails, and the field then becomes false.
            _checkLimits = this.CheckPaperLimits(topLeft) && this.CheckPaperLimits(bottomRight);
        }

        private bool CheckPaperLimits(Point2D point)
        {
            return PdfDrawingHelper.CheckPaperLimits(point, _context.PaperBox, _checkLimits, _context.LimitBox);
        }

        private void GetWallOpeningMeasurementBar(
            SketchLine line,
            FixedContent drawing,
            EPolygonDirection direction,
            SketchPoint wallOpeningMiddlePoint,
            double wallOpeningWidth)
        {
            // Splits the line into the part before the opening, the opening and the part after it,
            // and draws a bar centred on each. For example, with a line length of 5, an opening
            // middle 2 from the start and a width of 1, the first part is 2 - 0.5 = 1.5 and the
            // second is 5 - 1.5 - 1 = 2.5.
            var lineAngle = PdfDrawingHelper.GetAngle(line.StartPoint, line.EndPoint);
            var lineLength = line.GetProjectedLength(_coordinateConverter);
            var firstPartLength = _coordinateConverter.CalculateDistance(line.StartPoint, wallOpeningMiddlePoint) - wallOpeningWidth / 2;
            var secondPartLength = lineLength - firstPartLength - wallOpeningWidth;

            // Bar middle points: the first part's middle lies half its length from the start
            // point, for example 0.75. The second part's middle lies half its length back from the
            // end point, for example 1.25 before it.
            var firstBarStartPointInMeter = PdfDrawingHelper.ShiftSketchPoint(line.StartPoint, firstPartLength / 2, lineAngle);
            var secondBarStartPointInMeter = PdfDrawingHelper.ShiftSketchPoint(
                line.EndPoint,
                -secondPartLength / 2,
                lineAngle);

            this.DrawBar(drawing, direction, firstBarStartPointInMeter, lineAngle, firstPartLength);
            this.DrawBar(drawing, direction, secondBarStartPointInMeter, lineAngle, secondPartLength);
            this.DrawBar(
                drawing,
                direction,
                wallOpeningMiddlePoint,
                lineAngle,
                wallOpeningWidth);
        }

        private void DrawBar(
            FixedContent drawing,
            EPolygonDirection direction,
            SketchPoint middlePointMeter,
            double lineAngle,
            double length)
        {
            // The bar length is scaled to paper like the opening width, while the offset uses only
            // PaperUnits; the perpendicular side follows the polygon direction.
            var drawingLength = length * _context.ScalingFactor * _context.PaperUnits;
            var barOffsetPdfMeter = _measurementBarOffset * _context.PaperUnits;

            Point2D offsetMiddle = PdfDrawingHelper.GetPerpendicularOffsetPoint(
                this.GetDrawingCoordinates(middlePointMeter),
                barOffsetPdfMeter,
                lineAngle,
                direction);

            // The start and end points lie half the paper length on either side of the offset
            // middle point, along the line angle.
            Point2D startPointBar = PdfDrawingHelper.ShiftPoint(
                offsetMiddle,
                -drawingLength / 2,
                lineAngle);

            Point2D endPointBar = PdfDrawingHelper.ShiftPoint(
                offsetMiddle,
                drawingLength / 2,
                lineAngle);

            this.GetMeasurementBar(startPointBar, endPointBar, lineAngle, drawing);

            this.GetBarText(drawing, startPointBar, endPointBar, length, direction);
        }

        private void GetBarText(FixedContent drawing, Point2D startPoint, Point2D endPoint, double length, EPolygonDirection direction)
        {
            // The label shows the unscaled sketch length, for example 1.5 for the first part, not
            // the paper length of the bar.
            string text = MeasurementLabelHelper.GetSimpleMeasurementText(_numberLocalization, length);

            TextObject drawingText = PdfDrawingHelper.GetAlignedTextObjectForSketch(
                startPoint,
                endPoint,
                text,
                direction,
                TextRise,
                _context.TextMeter,
                false);

            drawing.Content.AppendText(drawingText);
            drawing.Content.SaveGraphicsState();
        }

        private void GetMeasurementBar(Point2D startPoint, Point2D endPoint, double lineAngle, FixedContent drawing)
        {
            // Half the tick length on paper; each end tick reaches barHeight to both sides of its
            // bar end point.
            double barHeight = MeasurementBarThickness / 2 * _context.PaperUnits;
            // The names as they stand hold cos θ in sinus and sin θ in cosinus, so the tick offset
            // (cosinus·h, −sinus·h) is (sin θ, −cos θ)·h, perpendicular to the bar direction (cos
            // θ, sin θ). At angle 0 a tick runs from (x, y−h) to (x, y+h).
            double sinus = Math.Cos(lineAngle);
            double cosinus = Math.Sin(lineAngle);

            Apitron.PDF.Kit.FixedLayout.Content.Path path = new Apitron.PDF.Kit.FixedLayout.Content.Path(startPoint.X, startPoint.Y);
            path.AppendLine(
                endPoint.X,
                endPoint.Y);
            drawing.Content.StrokePath(path);

            Apitron.PDF.Kit.FixedLayout.Content.Path barStart = new Apitron.PDF.Kit.FixedLayout.Content.Path(startPoint.X + (cosinus * barHeight), startPoint.Y - (sinus * barHeight));
            barStart.AppendLine(startPoint.X - (cosinus * barHeight), startPoint.Y + (sinus * barHeight));
            drawing.Content.StrokePath(barStart);

            Apitron.PDF.Kit.FixedLayout.Content.Path barEnd = new Apitron.PDF.Kit.FixedLayout.Content.Path(endPoint.X + (cosinus * barHeight), endPoint.Y - (sinus * barHeight));
            barEnd.AppendLine(endPoint.X - (cosinus * barHeight), endPoint.Y + (sinus * barHeight));
            drawing.Content.StrokePath(barEnd);

            // All three paths are already stroked when they are checked, so a bar outside the
            // paper is still drawn and only changes the returned flag.
            this.CheckPaperLimits(path);
            this.CheckPaperLimits(barStart);
            this.CheckPaperLimits(barEnd);
        }

        private Apitron.PDF.Kit.FixedLayout.Content.Path WindowPath(Point2D startPoint, double wallOpeningWidth, double angle)
        {
            // The depth is scaled like the width, so with ScalingFactor 0.02 and PaperUnits 100
            // the 0.2 depth becomes 0.4 on paper.
            double windowDepth = WidowDepth * _context.ScalingFactor * _context.PaperUnits;
            double x = startPoint.X;
            double y = startPoint.Y;

            var rectangle = PdfDrawingHelper.GetRectangle(x, y, wallOpeningWidth, windowDepth, angle);

            return PdfDrawingHelper.GetClosedPath(rectangle);
        }

        /// <summary>
        /// Only the two Outside… directions place the window on the positive side; every other value,
        /// including unset ones, gives −1.
        /// </summary>
        private double WindowSign(DoorOpeningDirectionType type)
        {
            if (type == DoorOpeningDirectionType.OutsideLeft || type == DoorOpeningDirectionType.OutsideRight)
            {
                return 1;
            }

            return -1;
        }

        private Point2D GetDrawingCoordinates(SketchPoint sketchPoint)
        {
            // Every sketch-to-PDF conversion goes through here, so the symbols, shifts and bars
            // all use the same scale and offsets from the shared DrawingContext.
            return PdfDrawingHelper.GetDrawingCoordinates(sketchPoint, _coordinateConverter, _context.ScalingFactor, _context.PaperUnits, _context.OffsetX, _context.OffsetY, _context.CenteringOffsetX, _context.CenteringOffsetY);
        }
    }
}
