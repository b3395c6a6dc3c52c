/*
 * Draws sketch elements over a photo with SkiaSharp and puts a backing under lines and labels.
 * Line segments get a black stroke with a narrower coloured stroke on top. Measurement labels and
 * marker descriptions get a translucent light rectangle behind them, and a marker's description is
 * drawn below its icon. A closed area takes three calls that share the _areaPath and
 * _areaPathStroke fields: StartDrawingArea, then AddPointToArea for each vertex, then FinishArea,
 * which fills the shape and clears both fields.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace Zalvalix.Service.JpegExport.Jpg
{
    public class SketchOnPhotoDrawer : SketchDrawer
    {
        /// <summary>
        /// StartDrawingArea sets both fields and FinishArea clears them; while either one is null,
        /// AddPointToArea and FinishArea do nothing.
        /// </summary>
        private SKPaint? _areaPathStroke;
        private SKPath? _areaPath;

        internal SketchOnPhotoDrawer(SKCanvas canvas, int bottomBarHeigth, PdfFontSizes pdfFontSize) : base(canvas, bottomBarHeigth, pdfFontSize)
        {
        }

        internal override SKPath CreateAndDrawPath(float startX, float startY, float endX, float endY, SketchLineStyle lineStyle, bool isMeasured)
        {
            //draw line background
            float strokeWidth = GetLineThickness(lineStyle.LineThickness);

            // The full-width black stroke is drawn first and the coloured stroke, 2 narrower, goes
            // over it, which leaves a 1-unit black edge on each side. For example, a thickness of
            // 6 leaves a colour band 4 wide.
            var pathBackgroundPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Black,
                StrokeWidth = strokeWidth,
            };

            //draw painted line
            var pathPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.StrokeAndFill,
                Color = GetColor(ColorConverter.TryGetIntColor(lineStyle.LineColor), true),
                StrokeWidth = strokeWidth - 2,
            };

            SKPath path = new SKPath();
            // The path always starts at the endpoint with the smaller X, or at the end point when
            // both X values are equal, so the returned path runs left to right. Its bounds, which
            // DrawTextOnLines uses, are the same either way.
            if (startX < endX)
            {
                path.MoveTo(startX, startY);
                path.LineTo(endX, endY);
            }
            else
            {
                path.MoveTo(endX, endY);
                path.LineTo(startX, startY);
            }
            _canvas.DrawPath(path, pathBackgroundPaint);
            _canvas.DrawPath(path, pathPaint);
            return path;
        }

        internal override void DrawTextOnLines(string lineMeasurement, SKPath path, float lineAngleInDegrees, bool isClosedPolygon, bool isFliped, int lineThickness)
        {

            //measurement text
            SKPaint areaPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = new SKColor(byte.Parse("241"), byte.Parse("241"), byte.Parse("241"), byte.Parse("100"))
            };

            // Save and Restore keep the rotation about the path midpoint from affecting later
            // drawing.
            _canvas.Save();

            _canvas.RotateDegrees(lineAngleInDegrees, path.Bounds.MidX, path.Bounds.MidY);

            float padding = 10f;
            float textWidth = _lineMeasurementTextPaint.MeasureText(lineMeasurement);

            // The rectangle reaches 10 past half the text width on each side of the path midpoint.
            // For example, a textWidth of 80 gives x = MidX - 50 and a width of 100. Its top sits
            // one TextSize above the baseline y.
            float x = path.Bounds.MidX - (textWidth / 2f) - padding;

            float y = GetLineMeasurementY(isClosedPolygon, isFliped, path, lineThickness, _lineMeasurementTextPaint.TextSize);
            float top = y - _lineMeasurementTextPaint.TextSize;

            _canvas.DrawRect(x, top, textWidth + (2f * padding), _textSize + lineThickness, areaPaint);

            // The baseline is raised by lineThickness, the same amount that is added to the
            // rectangle's height.
            _canvas.DrawText(lineMeasurement, path.Bounds.MidX, y - lineThickness, _lineMeasurementTextPaint);

            _canvas.Restore();
        }

        internal void StartDrawingArea(float startX, float startY)
        {
            _areaPathStroke = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.StrokeAndFill,
                Color = new SKColor(byte.Parse("255"), byte.Parse("255"), byte.Parse("255"), byte.Parse("100")),
                StrokeWidth = 5f,
            };

            // The EvenOdd fill leaves the overlapping regions of a self-crossing outline unfilled.
            _areaPath = new SKPath() { FillType = SKPathFillType.EvenOdd };
            _areaPath.MoveTo(startX, startY);
        }

        internal void AddPointToArea(float x, float y)
        {
            if (_areaPath is null || _areaPathStroke is null)
            {
                return;
            }

            _areaPath.LineTo(x, y);
        }

        internal void FinishArea()
        {
            if (_areaPath is null || _areaPathStroke is null)
            {
                return;
            }

            // Close adds the edge back to the start point, so callers do not repeat the first
            // vertex. The fields are cleared afterwards, so the next area needs StartDrawingArea
            // again.
            _areaPath.Close();

            _canvas.DrawPath(_areaPath, _areaPathStroke);
            _areaPath = null;
            _areaPathStroke = null;
        }

        protected override void DrawText(string[] textLines, float itemX, float itemY, SKPaint paint)
        {
            DrawTextBackground(textLines, itemX, itemY, paint);

            for (int i = 0; i < textLines.Length; i++)
            {
                // The baseline of line i is itemY + (i + 1) * _textSize, so itemY is the top of
                // the block and matches the top of the background rectangle.
                float lineY = itemY + ((i + 1) * _textSize);
                SKPoint itemPoints = new SKPoint { X = itemX, Y = lineY };
                _canvas.DrawText(textLines[i], itemPoints, paint);
            }
        }

        private void DrawTextBackground(string[] textLines, float itemX, float itemY, SKPaint textPaint)
        {
            SKPaint areaPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = new SKColor(byte.Parse("241"), byte.Parse("241"), byte.Parse("241"), byte.Parse("100"))
            };

            float rectStartY = 0f;
            float rectStartX = 0f;
            float rectEndY = 0f;
            float rectEndX = 0f;

            float paddingX = 10;
            float paddingY = 10;

            for (int i = 0; i < textLines.Length; i++)
            {
                float textWidth = textPaint.MeasureText(textLines[i]);
                rectEndX = Math.Max(rectEndX, textWidth);
                rectEndY += textPaint.TextSize;

                if (i == 0)
                {
                    rectStartY = itemY;
                    rectStartX = itemX;
                }

                if (i == textLines.Length - 1)
                {
                    rectEndY += paddingY;
                }
            }

            rectStartX -= paddingX;
            rectEndX += 2 * paddingX;
            _canvas.DrawRect(rectStartX, rectStartY, rectEndX, rectEndY, areaPaint);
        }

        internal override void DrawMarker(string markerDescription, float markerX, float markerY, ILogger logger)
        {
            SKBitmap bitmap = SKBitmap.Decode(GetMarkerIcon(logger));
            int markerLineHeight = bitmap.Height;
            int markerWidth = bitmap.Width;

            float itemX = markerX;
            // The icon's bottom sits on markerY and the icon is centred on markerX. The
            // description block starts at markerY, just below the icon, and is centred on markerX
            // by its widest line.
            float itemY = markerY - markerLineHeight;

            if (!string.IsNullOrEmpty(markerDescription))
            {
                string[] markerDescriptionText = GetTextLines(markerDescription);

                float textWidth = 0f;
                for (int i = 0; i < markerDescriptionText.Length; i++)
                {
                    textWidth = Math.Max(textWidth, _leftTextPaint.MeasureText(markerDescriptionText[i]));
                }

                DrawText(markerDescriptionText, itemX - (textWidth / 2), itemY + markerLineHeight, _leftTextPaint);
            }

            itemX = markerX - (markerWidth / 2f);
            _canvas.DrawBitmap(bitmap, itemX, itemY);
        }
    }
}
