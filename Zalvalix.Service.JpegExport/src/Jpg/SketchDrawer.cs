/*
 * Base for drawing sketch exports onto a Skia canvas. It builds the shared text paints, draws the
 * bottom bar with app name and timestamp, and draws point dots, doors, openings and document-place
 * markers. It also decides on which side of a line a measurement label goes. Subclasses supply
 * path drawing, rotated line labels, multi-line text output and marker drawing, and may override
 * the text size and the marker size. Most sizes derive from the canvas local clip bounds, so a
 * wider canvas gives thicker lines, larger text and larger marker icons.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace Zalvalix.Service.JpegExport.Jpg
{
    public abstract class SketchDrawer
    {
        /// <summary>
        /// Fixed radius in pixels for DrawSinglePoint; it is not scaled with the canvas.
        /// </summary>
        private const int CircleRadius = 30;

        /// <summary>
        /// Separator used by GetTextLines; only this character splits lines.
        /// </summary>
        protected const string NewLine = "\n";
        public SKCanvas _canvas;
        protected int _sketchBottomBarHeight;
        /// <summary>
        /// Text size chosen once in the constructor; all three paints are created with it.
        /// </summary>
        protected int _textSize;
        /// <summary>
        /// Left-aligned paint for free text; DrawText(string, ...) centers text by shifting x
        /// itself.
        /// </summary>
        protected SKPaint _leftTextPaint;
        protected SKPaint _centeredTextPaint;
        /// <summary>
        /// Centered paint for line measurement labels; its TextSize also sets the gap below a line
        /// in DrawMeasurementUpOrDown.
        /// </summary>
        protected SKPaint _lineMeasurementTextPaint;

        internal SketchDrawer(SKCanvas canvas, int bottomBarHeigth, PdfFontSizes fontSizes)
        {
            _canvas = canvas;
            _sketchBottomBarHeight = bottomBarHeigth;

            // This must run before the paints are built, because they read _textSize. Default
            // example: a clip width of 2000 gives 2000 / 40 = 50, and Small scales that to
            // (int)(50 * 0.75) = 37.
            _textSize = CalculateAndSetTextSize(fontSizes);

            _leftTextPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                TextSize = _textSize,
                TextAlign = SKTextAlign.Left,
            };

            _centeredTextPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                TextSize = _textSize,
                TextAlign = SKTextAlign.Center,
            };

            _lineMeasurementTextPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.Black,
                TextSize = _textSize,
                TextAlign = SKTextAlign.Center,
            };
        }

        /// <summary>
        /// Formats the local current time in invariant culture, with 24-hour time followed by
        /// day.month.year; the overload below draws any given timestamp string.
        /// </summary>
        internal void DrawBottomBar(ExportValues exportValues, int barHeight, int exportWidth, int exportHeight)
        {
            var now = DateTime.Now;
            var dateTimeStr = now.ToString("H:mm:ss dd.MM.yyyy", CultureInfo.InvariantCulture);
            DrawBottomBar(exportValues, dateTimeStr, barHeight, exportWidth, exportHeight);
        }

        internal void DrawBottomBar(ExportValues exportValues, string dateTimeStr, int barHeight, int exportWidth, int exportHeight)
        {
            var backgroundColor = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.Red,
            };

            // Full-width red band of height barHeight along the bottom of the export, given as x,
            // y, width and height.
            _canvas.DrawRect(0, exportHeight - barHeight, exportWidth, barHeight, backgroundColor);

            // Integer division: barHeight 100 gives margin 20 and text size 60, and barHeight 103
            // gives margin 20 and text size 63.
            var margin = barHeight / 5;
            var textSize = barHeight - (2 * margin);
            var textPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                TextSize = textSize,
                TextAlign = SKTextAlign.Right,
            };

            var appName = exportValues.AppName;
            // For the plan app a configured footer text takes precedence over the branded name,
            // and every other app gets a fixed label. These texts are left-aligned at the margin,
            // while the timestamp is right-aligned at exportWidth - margin on the same baseline.
            if (appName == AppName.ZalvalixPlan)
            {
                if (!string.IsNullOrEmpty(exportValues.JpgExportFooterText))
                {
                    DrawText(exportHeight, margin, textSize, exportValues.JpgExportFooterText);
                }
                else
                {
                    DrawDistoPlanName(exportHeight, margin, textSize);
                }
            }
            else
            {
                DrawText(exportHeight, margin, textSize, "BLK3D");
            }

            _canvas.DrawText(dateTimeStr, exportWidth - margin, exportHeight - margin, textPaint);
        }

        internal void DrawPoints(float startX, float startY, float endX, float endY, int lineThickness, int startPointColor, int endPointColor)
        {
            // The dot radius is two thirds of the scaled line thickness: clip width 2000 with
            // thickness level 0 gives 7 / 1.5, about 4.7 pixels.
            var radius = GetLineThickness(lineThickness) / 1.5f;

            var startPointPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.StrokeAndFill,
                Color = GetColor(startPointColor),
            };

            var endPointPaint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.StrokeAndFill,
                Color = GetColor(endPointColor),
            };

            _canvas.DrawCircle(startX, startY, radius, startPointPaint);
            _canvas.DrawCircle(endX, endY, radius, endPointPaint);
        }

        internal abstract SKPath CreateAndDrawPath(float startX, float startY, float endX, float endY, SketchLineStyle lineStyle, bool isMeasured);
        internal abstract void DrawTextOnLines(string lineMeasurement, SKPath path, float lineAngleInDegrees, bool isClosedPolygon, bool isFliped, int lineThickness);

        protected abstract void DrawText(string[] textLines, float itemX, float itemY, SKPaint paint);
        internal abstract void DrawMarker(string markerDescription, float markerX, float markerY, ILogger logger);

        internal void DrawText(string text, float itemX, float itemY)
        {
            var textLines = GetTextLines(text);

            var longestLineLength = 0f;

            for (int index = 0; index < textLines.Length; index++)
            {
                longestLineLength = Math.Max(longestLineLength, _leftTextPaint.MeasureText(textLines[index]));
            }

            itemX -= longestLineLength / 2;
            itemY -= textLines.Length * _leftTextPaint.TextSize;

            DrawText(textLines, itemX, itemY, _leftTextPaint);
        }

        /// <summary>
        /// Returns early on empty text; only the first line's width is used for centering, and y is
        /// not adjusted, unlike DrawText(string, ...).
        /// </summary>
        internal void DrawAreaAndCircumference(string text, float itemX, float itemY)
        {
            if (text.Length <= 0)
            {
                return;
            }

            var textLines = GetTextLines(text);
            var textWidth = _leftTextPaint.MeasureText(textLines[0]);
            DrawText(textLines, itemX - (textWidth / 2), itemY, _leftTextPaint);
        }

        /// <summary>
        /// The color goes through TryGetIntColor and then GetColor, so values outside the known
        /// colors draw black; the radius is always CircleRadius.
        /// </summary>
        internal void DrawSinglePoint(SketchPointStyle pointStyle, float pointX, float pointY)
        {
            var paint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.StrokeAndFill,
                Color = GetColor(ColorConverter.TryGetIntColor(pointStyle.PointColor)),
            };

            _canvas.DrawCircle(pointX, pointY, CircleRadius, paint);
        }

        /// <summary>
        /// Marks the label as crossing the right edge when the line's MidX plus the scaled
        /// thickness, or that sum plus the text size, exceeds the local clip width; the flag forces
        /// the alternative side in DrawMeasurementUpOrDown.
        /// </summary>
        protected float GetLineMeasurementY(bool isClosedPolygon, bool isFliped, SKPath linePath, int originalLineThickness, float textSize)
        {
            var lineThickness = GetLineThickness(originalLineThickness);

            float verticalPosition = linePath.Bounds.MidX + lineThickness;
            float rightVerticalPosition = verticalPosition + textSize;

            float rightEndOfCanvas = _canvas.LocalClipBounds.Width;

            var textBreachesHorizontalBoundaries = verticalPosition > rightEndOfCanvas || rightVerticalPosition > rightEndOfCanvas;

            return DrawMeasurementUpOrDown(isClosedPolygon, isFliped, linePath, textSize, lineThickness, textBreachesHorizontalBoundaries);
        }

        private float DrawMeasurementUpOrDown(bool isClosedPolygon, bool isFliped, SKPath linePath, float textSize, float lineThickness, bool textBreachesHorizontalBoundaries)
        {
            // Both candidates are baselines: "above" sits the scaled thickness over the line's
            // middle, and "below" sits one text size plus half the thickness under it. MidY 300,
            // thickness 7 and text size 44 give 293 and 347.5.
            var positionAbove = linePath.Bounds.MidY - lineThickness;
            var positionBelow = linePath.Bounds.MidY + _lineMeasurementTextPaint.TextSize + (lineThickness / 2);

            // Closed polygons default to below, or to above when flipped, while open lines default
            // to above. In both cases the other side is returned as is when the first does not fit
            // vertically or the horizontal flag is set.
            if (isClosedPolygon)
            {
                var measurementPosition = isFliped ? positionAbove : positionBelow;

                if (IsTextOutsideCanvas(measurementPosition, textSize) | textBreachesHorizontalBoundaries)
                {
                    measurementPosition = isFliped ? positionBelow : positionAbove;
                }

                return measurementPosition;
            }

            var position = positionAbove;

            if (IsTextOutsideCanvas(position, textSize) | textBreachesHorizontalBoundaries)
            {
                position = positionBelow;
            }

            return position;
        }

        /// <summary>
        /// Text spans from textPosition - textSize down to the baseline, and both ends must lie
        /// within 0 to (clip height - bottom bar height). Clip height 1000 with bar 100 gives a
        /// limit of 900; a baseline of 30 at size 44 has its top at -14 and counts as outside.
        /// </summary>
        private bool IsTextOutsideCanvas(float textPosition, float textSize)
        {
            var bottomEndOfCanvas = _canvas.LocalClipBounds.Height - _sketchBottomBarHeight;
            var positionAbove = textPosition - textSize;

            return positionAbove < 0 || textPosition < 0 || textPosition > bottomEndOfCanvas || positionAbove > bottomEndOfCanvas;
        }

        /// <summary>
        /// Converts a thickness level to pixels from the clip width: base = width / 1000,
        /// multiplied by 3.5 for level 0, by 3 for levels up to 3 and by 2.5 above, then by (level
        /// + 1). Width 2000 gives 7 for level 0, 18 for level 2 and 30 for level 5.
        /// </summary>
        protected float GetLineThickness(int lineThickness)
        {
            var base_ = _canvas.LocalClipBounds.Width / 1000;

            if (lineThickness == 0)
                base_ *= 3.5f;
            else if (lineThickness <= 3)
                base_ *= 3;
            else
                base_ *= 2.5f;

            return (lineThickness + 1) * base_;
        }

        /// <summary>
        /// Maps the integer color code to a fixed RGB color; shouldBlackBeWhite only affects black,
        /// and codes outside the listed colors draw black.
        /// </summary>
        protected SKColor GetColor(int lineColor, bool shouldBlackBeWhite = false)
        {
            switch ((SketchElementColor)lineColor)
            {
                case SketchElementColor.Black:
                    return shouldBlackBeWhite ? SKColors.White : SKColors.Black;
                case SketchElementColor.Blue:
                    return new SKColor(0, 0, 255);
                case SketchElementColor.Green:
                    return new SKColor(0, 255, 0);
                case SketchElementColor.Grey:
                    return new SKColor(126, 119, 119);
                case SketchElementColor.Orange:
                    return new SKColor(230, 74, 25);
                case SketchElementColor.Red:
                    return new SKColor(204, 05, 36);
                case SketchElementColor.Yellow:
                    return new SKColor(255, 255, 0);
                default:
                    return SKColors.Black;
            }
        }

        /// <summary>
        /// Draws the branded name in three parts on one baseline: the main text, a half-size
        /// superscript lifted by its own size, then the trailing word placed after the measured
        /// widths of the first two. Text size 60 gives a 30 pixel superscript drawn 30 pixels above
        /// the baseline.
        /// </summary>
        private void DrawDistoPlanName(int exportHeight, int margin, int textSize)
        {
            var blackText = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                TextSize = textSize,
                TextAlign = SKTextAlign.Left,
            };

            var smallTextSize = textSize / 2;
            var superscript = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                TextSize = smallTextSize,
                TextAlign = SKTextAlign.Left,
            };

            const string text1 = "Alrinor DISTO";
            const string text2 = "TM";
            const string text3 = " Plan";

            var bottomMargin = exportHeight - margin;
            _canvas.DrawText(text1, margin, bottomMargin, blackText);
            var boldText2X = margin + blackText.MeasureText(text1);
            _canvas.DrawText(text2, boldText2X, bottomMargin - smallTextSize, superscript);
            boldText2X += superscript.MeasureText(text2);

            _canvas.DrawText(text3, boldText2X, bottomMargin, blackText);
        }

        /// <summary>
        /// White, left-aligned text at the margin on the bar's baseline, exportHeight - margin.
        /// </summary>
        private void DrawText(int exportHeight, int margin, int textSize, string text)
        {
            var blackText = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Fill,
                Color = SKColors.White,
                TextSize = textSize,
                TextAlign = SKTextAlign.Left,
            };

            _canvas.DrawText(text, margin, exportHeight - margin, blackText);
        }

        /// <summary>
        /// Default base size: the clip width divided by 40, truncated.
        /// </summary>
        protected virtual int CalculateAndSetTextSize()
        {
            return (int)(_canvas.LocalClipBounds.Width / 40);
        }

        /// <summary>
        /// Applies the font size factor and truncates to int; a PdfFontSizes value not listed in
        /// GetFontSize throws ArgumentOutOfRangeException, which ends construction.
        /// </summary>
        protected virtual int CalculateAndSetTextSize(PdfFontSizes pdfFontSizes)
        {
            return (int)(CalculateAndSetTextSize() * GetFontSize(pdfFontSizes));
        }

        private static double GetFontSize(PdfFontSizes pdfFontSize)
        {
            switch (pdfFontSize)
            {
                case PdfFontSizes.Small:
                    {
                        return 0.75;
                    }

                case PdfFontSizes.Default:
                    {
                        return 1;
                    }

                case PdfFontSizes.Large:
                    {
                        return 1.25;
                    }

                case PdfFontSizes.Largest:
                    {
                        return 1.5;
                    }

                default:
                    throw new ArgumentOutOfRangeException("pdfFontSize", pdfFontSize, null);
            }
        }

        /// <summary>
        /// Splits on '\n' only; an empty string yields one empty line, so DrawText still counts one
        /// line.
        /// </summary>
        protected string[] GetTextLines(string text)
        {
            return text.Split(NewLine.ToCharArray());
        }

        /// <summary>
        /// Picks an icon resolution from the marker size: up to 1000 gives 26x26, the bands up to
        /// 2000, 3000, 3500 and 4000 give 52, 78, 104 and 130, and anything larger gives 156. A
        /// 1600 by 1200 clip gives 1600 and the 52x52 icon.
        /// </summary>
        protected byte[] GetMarkerIcon(ILogger logger)
        {
            var size = GetMarkerAndPlaceHolderSize();

            string resourceName;

            if (size <= 1000)
            {
                resourceName = "ic_marker_26x26.png";
            }
            else if (size > 1000 && size <= 2000)
            {
                resourceName = "ic_marker_52x52.png";
            }
            else if (size > 2000 && size <= 3000)
            {
                resourceName = "ic_marker_78x78.png";
            }
            else if (size > 3000 && size <= 3500)
            {
                resourceName = "ic_marker_104x104.png";
            }
            else if (size > 3500 && size <= 4000)
            {
                resourceName = "ic_marker_130x130.png";
            }
            else
            {
                resourceName = "ic_marker_156x156.png";
            }

            return JpgResourceHelper.GetImageByResourceName(resourceName, logger);
        }

        /// <summary>
        /// Uses the same bands as GetMarkerIcon but stops at 104 for any size above 3000, so a size
        /// of 5000 gives a 156 icon and a 104 placeholder.
        /// </summary>
        protected int GetPlaceHolderSize()
        {
            var size = GetMarkerAndPlaceHolderSize();

            if (size <= 1000)
            {
                return 26;
            }
            else if (size > 1000 && size <= 2000)
            {
                return 52;
            }
            else if (size > 2000 && size <= 3000)
            {
                return 78;
            }
            else
            {
                return 104;
            }
        }

        /// <summary>
        /// Draws a door as one stroked outline: from the perpendicular end to the anchor, on to the
        /// parallel end, then a small arc back to the perpendicular end. The arc's radius is the
        /// anchor-to-parallel distance, and counterClockWise picks its sweep direction.
        /// </summary>
        internal void DrawDoor(SKPoint anchorPoint, SKPoint perpendicularPosition, SKPoint paralellPosition, bool counterClockWise, float angleOfOpening, int lineThickness)
        {
            var thickness = GetLineThickness(lineThickness);

            var paint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Black,
                StrokeWidth = thickness,
            };

            var a = new SKPoint(anchorPoint.X, anchorPoint.Y);
            var b = new SKPoint(paralellPosition.X, paralellPosition.Y);

            var radius = SKPoint.Distance(a, b);
            var direction = counterClockWise ? SKPathDirection.CounterClockwise : SKPathDirection.Clockwise;

            var path = new SKPath();

            path.MoveTo(perpendicularPosition.X, perpendicularPosition.Y);
            path.LineTo(anchorPoint.X, anchorPoint.Y);
            path.LineTo(paralellPosition.X, paralellPosition.Y);
            path.ArcTo(radius, radius, angleOfOpening, SKPathArcSize.Small, direction, perpendicularPosition.X, perpendicularPosition.Y);
            path.Close();

            _canvas.DrawPath(path, paint);
        }

        /// <summary>
        /// Null or empty lists draw nothing; otherwise the points form one closed stroked outline
        /// with the scaled wall thickness.
        /// </summary>
        internal void DrawOpening(List<SKPoint> openingPoints, int lineThickness)
        {
            if (openingPoints == null || openingPoints.Count <= 0)
                return;

            var wall2DThickness = GetLineThickness(lineThickness);

            var paint = new SKPaint
            {
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                Color = SKColors.Black,
                StrokeWidth = wall2DThickness,
            };

            var path = new SKPath();

            for (var i = 0; i < openingPoints.Count; i++)
            {
                if (i == 0)
                    path.MoveTo(openingPoints[i].X, openingPoints[i].Y);
                else
                    path.LineTo(openingPoints[i].X, openingPoints[i].Y);
            }

            path.Close();

            _canvas.DrawPath(path, paint);
        }

        /// <summary>
        /// Builds a red square of side size, rotated by angle, with white centered text: the
        /// reference count, or a bold "+" when the count is zero or less. The bitmap is the
        /// bounding box of the rotated square, each side being size * (|sin| + |cos|). Size 78 at
        /// 45 degrees gives (int)(78 * 1.414) = 110, and at 0 degrees it stays 78. Both sides use
        /// the same formula, so the bitmap is square.
        /// </summary>
        protected static SKBitmap CreateMarkerBitmap(int size, double angle, int sceneRefCount)
        {
            var theta = angle;
            var cosine = (float)Math.Abs(Math.Sin(theta));
            var sine = (float)Math.Abs(Math.Cos(theta));

            var currentWidth = size;
            var currentHeight = size;

            var resultWidth = (int)((sine * currentWidth) + (cosine * currentHeight));
            var resultHeight = (int)((sine * currentHeight) + (cosine * currentWidth));

            var bitmap = new SKBitmap(resultWidth, resultHeight);

            using (var canvas = new SKCanvas(bitmap))
            {
                // Clears to transparent, so the corners outside the rotated square stay
                // see-through.
                canvas.Clear();

                // Moves to the bitmap center, rotates, then moves back by half the square, so the
                // square is drawn rotated about the bitmap center.
                canvas.Translate(resultWidth / 2.0f, resultHeight / 2.0f);
                canvas.RotateRadians((float)angle);
                canvas.Translate(-currentWidth / 2.0f, -currentHeight / 2.0f);

                var rectPaint = new SKPaint
                {
                    Color = SKColors.Red,
                    Style = SKPaintStyle.Fill,
                };

                canvas.DrawRect(new SKRect(0, currentHeight, currentWidth, 0), rectPaint);

                var text = new SKPaint
                {
                    Color = SKColors.White,
                };

                string textToPaint;
                if (sceneRefCount > 0)
                {
                    textToPaint = sceneRefCount.ToString();
                }
                else
                {
                    textToPaint = "+";
                    text.FakeBoldText = true;
                }

                float measuredText = text.MeasureText(textToPaint);
                // Rescales the font so the text width becomes half the square's side, based on the
                // width measured at the paint's initial size.
                text.TextSize = (0.5f * size * text.TextSize) / measuredText;
                SKRect textBounds = new SKRect();
                text.MeasureText(textToPaint, ref textBounds);
                // The first value is used as x and the second as y: subtracting the text bounds'
                // center from the square's center centers the glyphs in the square.
                var height = (size / 2.0f) - textBounds.MidX;
                var width = (size / 2.0f) - textBounds.MidY;

                canvas.DrawText(textToPaint, height, width, text);
            }

            return bitmap;
        }

        /// <summary>
        /// Looks up the line the place refers to; when no line is found the angle is 0.
        /// </summary>
        protected double GetMarkerAngle(Sketch sketch, IdType lineId)
        {
            var line = sketch.GetPolygonAndLineByLineId(lineId)?.Item2;
            if (line != null)
            {
                var angleRad = JpgDrawingHelper.GetAngle(line, SketchExtensions.GetCoordinateConverter(sketch));
                var angle = JpgDrawingHelper.GetPointedAngle(angleRad, Math.PI / 50);
                return angle;
            }

            return 0;
        }

        protected void SetInwardImageDisplacement(Point2D position, SketchPolygon polygon, SketchLine line, double offset, ICoordinateConverter coordinateConverter)
        {
            // Open polygons are treated as counter-clockwise, and closed ones use the winding
            // computed through the converter.
            var direction = EPolygonDirection.CounterClockwise;
            if (polygon.IsClosed)
            {
                direction = polygon.GetPolygonDirection(coordinateConverter);
            }

            var angle = JpgDrawingHelper.GetAngle(line, coordinateConverter);
            JpgDrawingHelper.GetPerpendicularOffsetPoint(position, -offset, angle, direction);
        }

        /// <summary>
        /// Places a document-place marker on its line when it is attached and the line exists,
        /// otherwise at its stored position, then draws the rotated marker bitmap centered there.
        /// </summary>
        internal void DrawDocumentPlace(ICoordinateConverter converter, Sketch sketch, DocumentPlace place, double moveX, double moveY, double scale, double offsetW, double offsetH)
        {
            var polygonAndLine = sketch.GetPolygonAndLineByLineId(place.LineId);
            var placeHolderSize = GetPlaceHolderSize();
            var shiftSceneRefSize = placeHolderSize / 2.0;

            var position = new Point2D();
            if (place.IsAttachedToLine && polygonAndLine != null)
            {
                // The marker sits 0.75 of the placeholder size away from the line, toward the
                // inside for Inside places and outward otherwise; a 78 placeholder gives 58.5.
                var offsetAbs = shiftSceneRefSize * 1.5;
                var offset = place.Type == PlacePositionType.Inside ? offsetAbs : -offsetAbs;
                var polygon = polygonAndLine.Item1;
                var line = polygonAndLine.Item2;
                var point = JpgDrawingHelper.GetLineRelativePoint(line, place.PositionOnLine);
                position.X = JpgContext.GetExportXCoordinate(converter, point, moveX, scale, offsetW);
                position.Y = JpgContext.GetExportYCoordinate(converter, point, moveY, scale, offsetH);
                SetInwardImageDisplacement(position, polygon, line, offset, sketch.GetCoordinateConverter());
            }
            else
            {
                var pos = place.Position;
                var point = new SketchPoint(pos.X, pos.Y, 0);
                // For Surface3D sketches the stored Y goes into the third coordinate and the
                // second is set to 0.
                if (sketch.SketchType == SketchType.Surface3D)
                {
                    point = new SketchPoint(pos.X, 0, pos.Y);
                }

                position.X = JpgContext.GetExportXCoordinate(converter, point, moveX, scale, offsetW);
                position.Y = JpgContext.GetExportYCoordinate(converter, point, moveY, scale, offsetH);
            }

            var angle = GetMarkerAngle(sketch, place.LineId);

            // The line angle is negated for the bitmap rotation.
            var bitmap = CreateMarkerBitmap(placeHolderSize, -angle, place.SceneReferences.Count);

            // The bitmap is square, so half its width centers it on both axes; the integer casts
            // truncate the position.
            var halfWidth = bitmap.Width / 2;
            this._canvas.DrawBitmap(bitmap, (int)position.X - halfWidth, (int)position.Y - halfWidth, null);
        }

        /// <summary>
        /// Defaults to the larger clip dimension; a subclass may return a fixed size instead.
        /// </summary>
        protected virtual float GetMarkerAndPlaceHolderSize()
        {
            return Math.Max(_canvas.LocalClipBounds.Width, _canvas.LocalClipBounds.Height);
        }
    }
}
