/*
 * Draws sketch elements onto a plain plan with SkiaSharp, using single strokes and no text
 * backgrounds. Unmeasured lines are dashed and measurement labels are rotated onto their line.
 * Free text and marker descriptions are shifted to stay inside the canvas width and inside the
 * height above the bottom bar. DrawText and DrawMarker both work out a clamped position and pass
 * it to DrawTextOnCanvas, which treats its Y as the baseline of the first line.
 */
using System;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace Zalvalix.Service.JpegExport.Jpg
{
    internal class SketchPlanDrawer : SketchDrawer
    {
        internal SketchPlanDrawer(SKCanvas canvas, int bottomBarHeigth, PdfFontSizes fontSizes) : base(canvas, bottomBarHeigth, fontSizes)
        {
        }

        internal override SKPath CreateAndDrawPath(float startX, float startY, float endX, float endY, SketchLineStyle lineStyle, bool isMeasured)
        {
            float strokeWidth = GetLineThickness(lineStyle.LineThickness);

            //draw line
            var pathPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                Color = GetColor(ColorConverter.TryGetIntColor(lineStyle.LineColor), false),
                StrokeWidth = strokeWidth,
                StrokeCap = SKStrokeCap.Round,
            };

            // The dash and the gap are each twice the stroke width, so a width of 3 gives 6 on and
            // 6 off. Square caps extend each dash by half the width at both ends.
            if (!isMeasured)
            {
                pathPaint.StrokeCap = SKStrokeCap.Square;
                pathPaint.PathEffect = SKPathEffect.CreateDash(new float[] { strokeWidth * 2, strokeWidth * 2 }, 0);
            }

            SKPath path = new SKPath();
            // The path starts at the endpoint with the smaller X, or at the end point when the X
            // values are equal.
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
            _canvas.DrawPath(path, pathPaint);
            return path;
        }

        internal override void DrawTextOnLines(string lineMeasurement, SKPath path, float lineAngleInDegrees, bool isClosedPolygon, bool isFliped, int lineThickness)
        {
            //measurement text
            _canvas.Save();

            // No background is drawn; Save and Restore keep the rotation to this label only.
            _canvas.RotateDegrees(lineAngleInDegrees, path.Bounds.MidX, path.Bounds.MidY);
            float lineMeasurementY = GetLineMeasurementY(isClosedPolygon, isFliped, path, lineThickness, _lineMeasurementTextPaint.TextSize);

            _canvas.DrawText(lineMeasurement, path.Bounds.MidX, lineMeasurementY, _lineMeasurementTextPaint);

            _canvas.Restore();
        }

        private void DrawTextOnCanvas(string[] textLines, float itemX, float itemY, SKPaint paint)
        {
            for (int i = 0; i < textLines.Length; i++)
            {
                // The baseline of line i is itemY + i * _textSize, so itemY is the first baseline,
                // not the top of the block.
                float lineY = itemY + (i * _textSize);
                SKPoint itemPoints = new SKPoint { X = itemX, Y = lineY };
                _canvas.DrawText(textLines[i], itemPoints, paint);
            }
        }

        protected override void DrawText(string[] textLines, float itemX, float itemY, SKPaint paint)
        {
            float textWidth = 0f;
            for (int i = 0; i < textLines.Length; i++)
            {
                textWidth = Math.Max(textWidth, paint.MeasureText(textLines[i]));
            }

            // The clamps run left, top, right, then bottom. The right and bottom shifts come last,
            // so text wider or taller than the canvas ends up with a negative start.
            if (itemX < 0)
            {
                itemX = 0;
            }

            // Raising the first baseline to at least TextSize keeps the first line from starting
            // above the canvas.
            if (itemY < paint.TextSize)
            {
                itemY = paint.TextSize;
            }

            float measuredTextWidthX = itemX + textWidth;
            float canvasWidth = _canvas.LocalClipBounds.Width;

            if (measuredTextWidthX > canvasWidth)
            {
                float diff = measuredTextWidthX - canvasWidth;
                itemX = itemX - diff;
            }

            // measuredTextHeightY is the last baseline. With 3 lines at TextSize 20 and itemY 500
            // it is 540, so with 480 available the block moves up 60 to itemY 440.
            float textHeight = textLines.Length * paint.TextSize;
            float measuredTextHeightY = itemY + textHeight - paint.TextSize;
            float canvasHeight = _canvas.LocalClipBounds.Height - _sketchBottomBarHeight;

            if (measuredTextHeightY > canvasHeight)
            {
                float diff = measuredTextHeightY - canvasHeight;
                itemY = itemY - diff;
            }

            DrawTextOnCanvas(textLines, itemX, itemY, paint);
        }

        internal override void DrawMarker(string markerDescription, float markerX, float markerY, ILogger logger)
        {
            SKBitmap bitmap = SKBitmap.Decode(GetMarkerIcon(logger));
            int markerLineHeight = bitmap.Height;
            int markerWidth = bitmap.Width;

            float itemX = markerX;
            // The icon is centred vertically on markerY, using integer halving of its height, and
            // horizontally on itemX. The shifts below therefore move the icon too, but they run
            // only when there is a description.
            float itemY = markerY - (markerLineHeight / 2);

            if (!string.IsNullOrEmpty(markerDescription))
            {
                string[] markerDescriptionText = GetTextLines(markerDescription);

                float textWidth = 0f;
                for (int i = 0; i < markerDescriptionText.Length; i++)
                {
                    textWidth = Math.Max(textWidth, _leftTextPaint.MeasureText(markerDescriptionText[i]));
                }

                if (itemX < 0)
                {
                    itemX = 0;
                }

                // no negative x value
                var measuredWidthX = itemX - (textWidth / 2f);
                // The text is pushed right by the overshoot. For example, itemX 15 and textWidth
                // 60 give -15, so itemX becomes 30 and the text starts at 0.
                if (measuredWidthX < 0f)
                {
                    itemX = itemX - measuredWidthX;
                }

                //no negative  y value
                float measuredHeightY = markerY + markerLineHeight;
                if (itemY < 0)
                {
                    measuredHeightY = measuredHeightY - itemY;
                    itemY = 0;
                }

                var markerTextHeight = markerDescriptionText.Length * _leftTextPaint.TextSize;

                // no y value exceeding sketch height
                float measuredHeightEndY = measuredHeightY + markerTextHeight;
                var canvasHeight = _canvas.LocalClipBounds.Height - _sketchBottomBarHeight;

                if (measuredHeightEndY > canvasHeight)
                {
                    var tmp = measuredHeightEndY - canvasHeight;
                    itemY = itemY - tmp;
                    measuredHeightY = measuredHeightY - tmp;
                }

                //no x value exceeding sketch width
                float measuredWidthEndX = itemX + (textWidth / 2);
                float canvasWidth = _canvas.LocalClipBounds.Width;

                // A right-edge overflow moves both the text and the icon left by the overshoot.
                if (measuredWidthEndX > canvasWidth)
                {
                    float diff = measuredWidthEndX - canvasWidth;
                    itemX = itemX - diff;
                }

                DrawTextOnCanvas(markerDescriptionText, itemX - (textWidth / 2), measuredHeightY, _leftTextPaint);
            }

            float markerItemX = itemX - (markerWidth / 2);
            _canvas.DrawBitmap(bitmap, markerItemX, itemY);
        }
    }
}
