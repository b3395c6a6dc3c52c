/*
 * Draws an exported scene onto a Skia canvas over a photo, using the sketch drawing base for
 * paths, text and markers. DrawSceneElements is the entry point. It converts every scene
 * coordinate through one SceneItemConverter, then draws areas (fill, edges, area value), scene
 * lines, model lines, markers and free labels in that order, so later items paint over earlier
 * ones. Line labels go through the overridden DrawTextOnLines, which rotates the canvas around the
 * line's midpoint and puts a translucent box behind the length text. Text size and marker size are
 * fixed values here rather than being derived from the canvas size.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace Zalvalix.Service.JpegExport.Jpg
{
    public class SceneDrawer : SketchOnPhotoDrawer
    {
        private readonly IBasicNumberLocalization _localization;
        /// <summary>
        /// Maps scene coordinates to canvas pixels; every Convert call and the area helpers go
        /// through it, so all drawn items share one mapping.
        /// </summary>
        private SceneItemConverter _converter;
        /// <summary>
        /// Style for scene lines and area edges: the color is left at its default and the thickness
        /// is 0.
        /// </summary>
        private SketchLineStyle _sceneLineStyle;
        /// <summary>
        /// Style for model lines: red with thickness 0, so model lines are drawn in a different
        /// color from scene lines.
        /// </summary>
        private SketchLineStyle _modeLineStyle;
        /// <summary>
        /// Share of the scaled line thickness by which a line label's baseline is lifted above the
        /// line's middle; used in GetLineMeasurementY.
        /// </summary>
        private const float LabelLineDistanceFactor = 0.3f;
        private const int TextSize = 44;
        /// <summary>
        /// Returned by GetMarkerAndPlaceHolderSize, so the base picks marker icons and placeholders
        /// from this fixed value: 2640 falls in the band above 2000 and up to 3000, which gives the
        /// 78x78 icon and a 78 pixel placeholder.
        /// </summary>
        private const int MarkerSize = 2640;

        /// <summary>
        /// The base constructor calls the virtual CalculateAndSetTextSize, so the fixed 44 is used
        /// before this body runs. With PdfFontSizes.Large the text size becomes (int)(44 * 1.25) =
        /// 55.
        /// </summary>
        public SceneDrawer(SKCanvas canvas, IBasicNumberLocalization localization, int imageHeigth, int bottomBarHeigth, PdfFontSizes fontSize)
            : base(canvas, bottomBarHeigth, fontSize)
        {
            _localization = localization;
            _converter = new SceneItemConverter(1, imageHeigth, false);
            _modeLineStyle = new SketchLineStyle();
            _sceneLineStyle = new SketchLineStyle();

            _modeLineStyle.LineColor = ColorConverter.GetColorString(SketchElementColor.Red);
            _modeLineStyle.LineThickness = 0;
            _sceneLineStyle.LineThickness = 0;
        }

        public void DrawSceneElements(Scene scene, ILogger logger, ExportConfig exportConfig)
        {
            // Areas and scene lines are drawn only when this flag is set; markers and labels below
            // are drawn regardless of both flags.
            if (exportConfig.ExportSceneLines)
            {
                foreach (var area in scene.Areas)
                {
                    // The fill is drawn first, so the edges and the area text paint over the
                    // surface.
                    DrawAreaSurface(area);
                    DrawAreaLines(area);
                    DrawAreaText(area);
                }

                foreach (var sceneLine in scene.Lines)
                {
                    DrawSceneLineWithLabel(sceneLine);
                }
            }

            if (exportConfig.ExportModelLines)
            {
                foreach (var modelLine in scene.ModelLines)
                {
                    DrawModelLineWithLabel(modelLine);
                }
            }

            foreach (var marker in scene.Markers)
            {
                var convertedMarkerPosition = _converter.Convert(marker.Position);
                DrawMarker(marker.Description, (float)convertedMarkerPosition.X, (float)convertedMarkerPosition.Y, logger);
            }

            foreach (var label in scene.Labels)
            {
                var convertedLabelPostion = _converter.Convert(label.Position);
                // The label is pushed down by one text size; DrawText(string, ...) then lifts it
                // by line count times text size, so a one-line label ends up at its converted Y
                // and a two-line label is raised by one line.
                var convertedY = (float)convertedLabelPostion.Y + _leftTextPaint.TextSize;
                DrawText(label.LabelText, (float)convertedLabelPostion.X, convertedY);
            }
        }

        protected override int CalculateAndSetTextSize()
        {
            return TextSize;
        }

        /// <summary>
        /// The first vertex opens the area and each later vertex extends it before FinishArea
        /// closes it; with no vertices only FinishArea is called.
        /// </summary>
        public void DrawAreaSurface(SceneArea area)
        {
            bool first = true;
            foreach (var point in area.Vertices)
            {
                if (first)
                {
                    var convertedPoint = _converter.Convert(point);
                    StartDrawingArea((float)convertedPoint.X, (float)convertedPoint.Y);
                    first = false;
                }
                else
                {
                    var convertedPoint = _converter.Convert(point);
                    AddPointToArea((float)convertedPoint.X, (float)convertedPoint.Y);
                }
            }

            FinishArea();
        }

        public void DrawAreaLines(SceneArea area)
        {
            // Pairs each vertex with the next one and wraps the last back to index 0: with 4
            // vertices the edges are (0,1), (1,2), (2,3) and (3,0), each drawn with its own length
            // label.
            var nextPointIndex = 1;

            for (int currentPointIndex = 0; currentPointIndex < area.Vertices.Count; currentPointIndex++)
            {
                var line = _converter.GetSceneLine(area, currentPointIndex, nextPointIndex);
                DrawSceneLineWithLabel(line);

                nextPointIndex++;
                nextPointIndex %= area.Vertices.Count;
            }
        }

        public void DrawAreaText(SceneArea area)
        {
            var centralPoint = _converter.GetAreaCenterPoint(area);
            // An area without a computation result is labeled with the localized text for 0; the
            // label is shifted down one text size, like free labels.
            double areaSize = area.ComputationResult?.Area ?? 0;
            var areaSizeAsStr = _localization.GetText(areaSize, MeasureType.Area);
            var y = (float)centralPoint.Y + _leftTextPaint.TextSize;

            DrawText(areaSizeAsStr, (float)centralPoint.X, y);
        }

        /// <summary>
        /// Same steps as DrawSceneLineWithLabel, but uses the red model line style.
        /// </summary>
        private void DrawModelLineWithLabel(ModelLine modelLine)
        {
            var convertedStart = _converter.Convert(modelLine.StartPoint);
            var convertedEnd = _converter.Convert(modelLine.EndPoint);

            var path = CreateAndDrawPath((float)convertedStart.X, (float)convertedStart.Y, (float)convertedEnd.X, (float)convertedEnd.Y, _modeLineStyle, true);

            var text = GetLineText(modelLine);

            var isEnglisfed = false;
            // The text angle comes back in radians and is converted to degrees for
            // DrawTextOnLines; the label is placed with thickness level 5, independent of the
            // style's thickness of 0.
            var angleInDegrees = (float)JpgDrawingHelper.GetTextAngle(convertedStart, convertedEnd, EPolygonDirection.CounterClockwise, out isEnglisfed) * 180f / (float)Math.PI;
            DrawTextOnLines(text, path, angleInDegrees, false, false, 5);
        }

        public void DrawSceneLineWithLabel(SceneLine line)
        {
            var convertedStart = _converter.Convert(line.StartPoint);
            var convertedEnd = _converter.Convert(line.EndPoint);

            var path = CreateAndDrawPath((float)convertedStart.X, (float)convertedStart.Y, (float)convertedEnd.X, (float)convertedEnd.Y, _sceneLineStyle, true);

            var text = GetLineText(line);

            var isEnglisfed = false;
            var angleInDegrees = (float)JpgDrawingHelper.GetTextAngle(convertedStart, convertedEnd, EPolygonDirection.CounterClockwise, out isEnglisfed) * 180f / (float)Math.PI;
            DrawTextOnLines(text, path, angleInDegrees, false, false, 5);
        }

        /// <summary>
        /// Draws the label rotated with its line. The canvas is rotated around the center of the
        /// path bounds, a translucent light-grey box is drawn, and the text is centered on the same
        /// X. Save and Restore keep the rotation from affecting later drawing.
        /// </summary>
        internal override void DrawTextOnLines(string lineMeasurement, SKPath path, float lineAngleInDegrees, bool isClosedPolygon, bool isFliped, int lineThickness)
        {
            var borderColor = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = new SKColor(241, 241, 241, 100),
            };

            _canvas.Save();
            _canvas.RotateDegrees(lineAngleInDegrees, path.Bounds.MidX, path.Bounds.MidY);

            float horizontalPadding = 10f;
            // Holds the measured pixel width of the label text.
            var measuredColor = _lineMeasurementTextPaint.MeasureText(lineMeasurement);
            // The box is centered on MidX with 10 pixels of padding on each side: text 100 wide at
            // MidX 500 gives a box from 440 to 560.
            var textX = path.Bounds.MidX - (measuredColor / 2) - horizontalPadding;
            var textY = GetLineMeasurementY(path, lineThickness, _lineMeasurementTextPaint.TextSize);

            // Used as the rectangle's y: the box runs from one text size above textY down to
            // lineThickness below it, while the text baseline sits lineThickness above textY.
            var blockX = textY - _lineMeasurementTextPaint.TextSize;

            _canvas.DrawRect(textX, blockX, (measuredColor + (2 * horizontalPadding)), _textSize + lineThickness, borderColor);
            _canvas.DrawText(lineMeasurement, path.Bounds.MidX, textY - lineThickness, _lineMeasurementTextPaint);
            _canvas.Restore();
        }

        /// <summary>
        /// Lifts the baseline above the line's middle by 0.3 of the scaled thickness: with a clip
        /// width of 2000 and thickness level 5, GetLineThickness gives 30 and the baseline lands 9
        /// pixels above MidY.
        /// </summary>
        protected float GetLineMeasurementY(SKPath linePath, int originalLineThickness, float textSize)
        {
            var lineThickness = GetLineThickness(originalLineThickness);

            return linePath.Bounds.MidY - LabelLineDistanceFactor * lineThickness;
        }

        private string GetLineText(ModelLine line)
        {
            // A missing length result becomes NaN and is passed to the localization as is; the
            // laser-measured length is appended when present.
            double lengthAsDouble = line.ComputationResult?.Length?.Value ?? double.NaN;
            return _localization.GetText(lengthAsDouble, MeasureType.Length) + DistoMeasurementModelLineText(line);
        }

        private string GetLineText(SceneLine line)
        {
            double lengthAsDouble = line.ComputationResult?.Length?.Value ?? double.NaN;
            return _localization.GetText(lengthAsDouble, MeasureType.Length) + DistoMeasurementSceneLineText(line);
        }

        private string DistoMeasurementModelLineText(ModelLine line)
        {
            string text = string.Empty;

            var laser = line.MeasuredLength;
            text += GetTextForMeasurement(laser);
            return text;
        }

        /// <summary>
        /// Returns " (" + measured text + ")" for a measured length. It returns an empty string
        /// when the value is NaN or its magnitude is not above double.Epsilon, so a zero
        /// measurement adds nothing to the label.
        /// </summary>
        private string GetTextForMeasurement(double laser)
        {
            string text;
            if (!double.IsNaN(laser) && Math.Abs(laser) > double.Epsilon)
            {
                text = " (" + _localization.GetText(laser, MeasureType.Length) + ")";
            }
            else
            {
                text = string.Empty;
            }

            return text;
        }

        private string DistoMeasurementSceneLineText(SceneLine line)
        {
            string text = string.Empty;

            double laser = line.MeasuredLength;
            text += GetTextForMeasurement(laser);
            return text;
        }

        protected override float GetMarkerAndPlaceHolderSize()
        {
            return MarkerSize;
        }
    }
}
