/*
 * Renders measurement sketches into JPEG images: a sketch over its own photo, a sketch over an
 * imported plan image, a scene over a photo, and a standalone sketch plan on a white canvas. Each
 * public export method first sets the shared coordinate converter. It then sizes an SKSurface with
 * a bottom bar one twentieth of the relevant width and paints any base bitmap first. Element
 * drawing goes to a drawer object, the bar is drawn, and the surface is encoded. The private
 * coordinate helpers shift, flip Y, scale and offset converted world points, so they must only run
 * after an export has set the converter.
 */
namespace Zalvalix.Service.JpegExport.Jpg
{
    using Zalvalix.Core.DistoMath;
    using Zalvalix.Core.DistoMath.Spatial;
    using Zalvalix.DataModel.Common.DistoFileModel;
    using Zalvalix.DataModel.Disto;
    using Zalvalix.DataModel.Export;
    using Zalvalix.DataModel.Export.SceneExport;
    using Zalvalix.DataModel.Localization;
    using Zalvalix.Utilities.Geometry;
    using Zalvalix.Utilities.Geometry.CoordinateConverters;
    using Microsoft.Extensions.Logging;
    using SkiaSharp;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public partial class JpgContext
    {
        /// <summary>
        /// Minimum side length in pixels of the sketch-plan bitmap; a smaller padded extent is
        /// scaled up to fill at least this size.
        /// </summary>
        private const int ExportSketchDimention = 3000;
        /// <summary>
        /// Target pixel length for the longer side of the import-plan drawing box; GetScaleFactor
        /// divides this by that side.
        /// </summary>
        private const int MaxJpgSize = 3648;

        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly ICalculatorFactory _calculatorFactory;
        private readonly ExportConfig _exportConfig;

        /// <summary>
        /// Each public export method sets this before any drawing, and the private coordinate
        /// overloads and calculator calls read it. It therefore reflects the export currently
        /// running; before the first export it is null.
        /// </summary>
        private ICoordinateConverter _coordinateConverter;

        /// <summary>
        /// Static, so one paint object is shared by every instance and every export.
        /// </summary>
        private static readonly SKPaint _wallGreyPaint = new SKPaint
        {
            IsAntialias = true,
            Style = SKPaintStyle.Fill,
            Color = SKColor.Parse("BFBFBF"),
            StrokeWidth = 5
        };

        /// <summary>
        /// Fill paint that DrawRoom uses for the room areas of wall sketches; static and shared
        /// like the grey paint.
        /// </summary>
        private static readonly SKPaint _roomAlrinorRedPaint = new SKPaint
        {
            IsAntialias = true,
            Style = SKPaintStyle.Fill,
            Color = SKColor.Parse("FFCBD6"),
            StrokeWidth = 5
        };

        /// <summary>
        /// Only stores collaborators; _coordinateConverter stays unset until an export method runs.
        /// </summary>
        public JpgContext(IBasicNumberLocalization numberLocalization, ICalculatorFactory calculatorFactory, ExportConfig exportConfig)
        {
            _numberLocalization = numberLocalization;
            _calculatorFactory = calculatorFactory;
            _exportConfig = exportConfig;
        }

        /// <summary>
        /// Draws the sketch over its own photo at scale 1, so sketch coordinates are taken as photo
        /// pixels. The canvas is the photo plus a bottom bar: a 4000 by 3000 photo gets a 200 pixel
        /// bar and a 4000 by 3200 surface.
        /// </summary>
        public void ExportSketchOnPhoto(JpgImage image, Document document, ExportValues exportValues, Stream output, ILogger logger)
        {
            Sketch sketch = document.Sketch;
            _coordinateConverter = sketch.GetCoordinateConverter();

            using SKBitmap bitmapImage = SKBitmap.Decode(image.Data);
            int imageWidth = bitmapImage.Width;
            int imageHeight = bitmapImage.Height;

            int bottomBarHeight = CalculateBottomBarHeight(imageWidth);
            int fullImageHeight = imageHeight + bottomBarHeight;

            using SKSurface surface = SKSurface.Create(new SKImageInfo(imageWidth, fullImageHeight));
            SKCanvas canvas = surface.Canvas;
            SketchOnPhotoDrawer sketchOnPhotoDrawer = new SketchOnPhotoDrawer(canvas, bottomBarHeight, _exportConfig.PdfFontSize);

            canvas.DrawBitmap(bitmapImage, 0, 0);//draw bitmap first, as we are paying to base image box
            // Passing imageHeight rather than fullImageHeight anchors the flipped Y axis to the
            // photo's bottom edge, not to the bar's bottom edge.
            DrawSketchOnPhotoElements(sketchOnPhotoDrawer, document, 1, imageHeight, logger);
            // The bar is drawn last, below the photo and across the full width.
            sketchOnPhotoDrawer.DrawBottomBar(exportValues, bottomBarHeight, imageWidth, fullImageHeight);
            SaveExport(surface, output);
        }

        /// <summary>
        /// Draws the sketch over an imported plan image. The drawing box covers the image, the
        /// sketch and the places, and is scaled so its longer side becomes MaxJpgSize pixels. The
        /// plan bitmap is resampled by the same factor and positioned so that world Y from 0 to
        /// image.Height covers it.
        /// </summary>
        public void ExportImportPlan(JpgImage image, Document document, ExportValues exportValues, Stream output, ILogger logger)
        {
            Sketch sketch = document.Sketch;
            _coordinateConverter = sketch.GetCoordinateConverter();

            using SKBitmap tmpImage = SKBitmap.Decode(image.Data);
            // The pixel data is dropped once decoded; the later steps only read image.Width and
            // image.Height.
            image.Data = null;
            Box2D drawingBox = GetDrawingBox(image, sketch.GetBoundingBox2D(), document);

            double scaleFactor = GetScaleFactor(drawingBox);

            // The plan bitmap is resampled here rather than scaled at draw time. With factor
            // 3.648, a 1000 by 800 image becomes 3648 by 2918 after truncation.
            int importPlanImageWidth = (int)(tmpImage.Width * scaleFactor);
            int importPlanImageHeight = (int)(tmpImage.Height * scaleFactor);

            using SKBitmap bitmapImage = new SKBitmap(new SKImageInfo(importPlanImageWidth, importPlanImageHeight));
            tmpImage.ScalePixels(bitmapImage, SKFilterQuality.High);

            // exportHeight receives the scaled box width and is passed on as the surface width.
            // exportWidth receives the scaled box height and, once the bar is added, becomes the
            // surface height.
            int exportHeight = (int)(drawingBox.Width * scaleFactor);
            int exportWidth = (int)(drawingBox.Height * scaleFactor);

            int bottomBarHeight = CalculateBottomBarHeight(exportHeight);
            exportWidth += bottomBarHeight;

            using SKSurface surface = SKSurface.Create(new SKImageInfo(exportHeight, exportWidth));
            SKCanvas canvas = surface.Canvas;
            canvas.Clear(SKColors.White);
            SketchOnPhotoDrawer sketchOnPhotoDrawer = new SketchOnPhotoDrawer(canvas, bottomBarHeight, _exportConfig.PdfFontSize);

            // These offsets shift the box's minimum corner to the canvas origin. Example: MinX
            // -100, MinY -50, Height 1200 and image height 1000 give offsets 100 and 50.
            // baseImageOffsetY is then 1200 - 50 - 1000 = 150, the distance from the box top (MaxY
            // 1150) down to the image top.
            int bitmapOffsetX = (int)(-drawingBox.MinX);
            int bitmapOffsetY = (int)(-drawingBox.MinY);
            int baseImageOffsetY = (int)(drawingBox.Height - bitmapOffsetY - image.Height);

            // Both offsets are multiplied by the scale factor so the resampled bitmap lines up
            // with the scaled sketch.
            canvas.DrawBitmap(bitmapImage, (int)(bitmapOffsetX * scaleFactor), (int)(baseImageOffsetY * scaleFactor));//draw bitmap first, we're painting to base image box
            // drawingBox.Height minus bitmapOffsetY gives moveY = MaxY, so the sketch uses the
            // same flip that placed the bitmap.
            DrawImportPlanElements(sketchOnPhotoDrawer, document, scaleFactor, (int)drawingBox.Height, bitmapOffsetX, bitmapOffsetY, logger);
            sketchOnPhotoDrawer.DrawBottomBar(exportValues, bottomBarHeight, exportHeight, exportWidth);
            SaveExport(surface, output);
        }

        /// <summary>
        /// Picks the longer box side and returns MaxJpgSize divided by it. Example: a 1000 by 500
        /// box has ratio 2, so the factor is 3648 / 1000 = 3.648. A square box takes the height
        /// branch, with the same result.
        /// </summary>
        private double GetScaleFactor(Box2D box)
        {
            if ((box.Width / box.Height) > 1)
            {
                return MaxJpgSize / box.Width;
            }

            return MaxJpgSize / box.Height;
        }

        /// <summary>
        /// Unions the sketch's bounding box with the image rectangle, from the origin to the image
        /// size, and with every place position, so nothing drawn falls outside. Cloning leaves the
        /// sketch's own box unchanged.
        /// </summary>
        private Box2D GetDrawingBox(JpgImage image, Box2D sketchBox, Document document)
        {
            Box2D resultBox = sketchBox.Clone();
            resultBox.AddPoint(new Point2D(0, 0));
            resultBox.AddPoint(new Point2D(image.Width, image.Height));

            foreach (DocumentPlace documentPlace in document.Places)
            {
                // Place positions are added as stored, without the conversion that
                // ExportSketchPlan applies through GetSketchPoint.
                resultBox.AddPoint(documentPlace.Position);
            }

            // Padding of a tenth of each dimension is added only when the sketch or places reach
            // beyond the image. A sketch and places lying entirely on the image leave the box
            // equal to the image rectangle.
            if (resultBox.Width > image.Width || resultBox.Height > image.Height)
            {
                double widthBorder = CalculateBorderSize(resultBox.Width);
                double heightBorder = CalculateBorderSize(resultBox.Height);
                return resultBox.GetBoxWithPadding(widthBorder, heightBorder);
            }

            return resultBox;
        }

        /// <summary>
        /// Draws a scene over a photo using the default converter rather than one taken from a
        /// sketch. The exportConfig parameter goes to element drawing, while the font size comes
        /// from the instance's own configuration.
        /// </summary>
        public void ExportScene(Scene scene, JpgImage image, ExportValues exportValues, string dateTimeStr, Stream output, ILogger logger, ExportConfig exportConfig)
        {
            _coordinateConverter = new DefaultCoordinateConverter();

            using SKBitmap bitmapImage = SKBitmap.Decode(image.Data);
            int imageWidth = bitmapImage.Width;
            int imageHeight = bitmapImage.Height;

            int bottomBarHeight = CalculateBottomBarHeight(imageWidth);
            int fullImageHeight = imageHeight + bottomBarHeight;

            using SKSurface surface = SKSurface.Create(new SKImageInfo(imageWidth, fullImageHeight));
            SKCanvas canvas = surface.Canvas;
            canvas.DrawBitmap(bitmapImage, 0, 0);//draw bitmap first, as we are paying to base image box

            // SceneDrawer receives imageHeight for its own Y mapping and draws both the elements
            // and the bar.
            SceneDrawer sceneDrawer = new SceneDrawer(canvas, _numberLocalization, imageHeight, bottomBarHeight, _exportConfig.PdfFontSize);
            sceneDrawer.DrawSceneElements(scene, logger, exportConfig);
            sceneDrawer.DrawBottomBar(exportValues, dateTimeStr, bottomBarHeight, imageWidth, fullImageHeight);
            SaveExport(surface, output);
        }

        /// <summary>
        /// Renders the sketch alone on a white canvas at least ExportSketchDimention pixels per
        /// side. The sketch is scaled to fit the width and the height left above the bottom bar,
        /// then centred by DrawSketchElements.
        /// </summary>
        public void ExportSketchPlan(Document document, ExportValues exportValues, Stream output, ILogger logger)
        {
            Sketch sketch = document.Sketch;
            _coordinateConverter = sketch.GetCoordinateConverter();

            // The box starts from the sketch and grows to cover every place, each converted into
            // the same world plane as the sketch.
            Box2D box = sketch.GetBoundingBox2D();
            foreach (DocumentPlace documentPlace in document.Places)
            {
                box.AddPoint(GetSketchPoint(documentPlace.Position));
            }

            // A tenth of each dimension is passed as padding; for example, a 10 by 6 box gives
            // borders of 1 and 0.6.
            double widthBorder = CalculateBorderSize(box.Width);
            double heightBorder = CalculateBorderSize(box.Height);

            Box2D newBox = box.GetBoxWithPadding(widthBorder, heightBorder);
            double sketchWidth = newBox.Width;
            double sketchHeight = newBox.Height;

            //for export we are padding 1% overlay, so no objects will be cutted off
            sketchWidth += sketchWidth / 100;
            sketchHeight += sketchHeight / 100;

            // Ceiling keeps any fraction of the padded extent, so a width of 12.1 becomes 13.
            int exportWidth = (int)Math.Ceiling(sketchWidth);
            int exportHeight = (int)Math.Ceiling(sketchHeight);

            // Small extents get the fixed minimum size and are scaled up. Larger extents keep
            // their own size in pixels, so the width ratio in the scale is never below 1.
            int bitmapWidth = Math.Max(exportWidth, ExportSketchDimention);
            int bitmapHeight = Math.Max(exportHeight, ExportSketchDimention);

            SKSurface surface = SKSurface.Create(new SKImageInfo(bitmapWidth, bitmapHeight));
            SKCanvas canvas = surface.Canvas;
            canvas.Clear(SKColors.White);

            // The bar height follows the bitmap width (3000 / 20 = 150 at the minimum size) and is
            // taken out of the bitmap height rather than added to it.
            int bottomBarHeight = CalculateBottomBarHeight(bitmapWidth);

            SketchPlanDrawer sketchPlanDrawer = new SketchPlanDrawer(canvas, bottomBarHeight, _exportConfig.PdfFontSize);

            // A sketch with no extent has nothing to scale: the export fails and writes nothing.
            if (exportWidth == 0 && exportHeight == 0)
            {
                throw new DivideByZeroException("The sketch has no extent to scale.");
            }

            // The scale is the smaller of the two axis ratios, so the sketch fits both the width
            // and the height left above the bottom bar.
            double scale = Math.Min((double)bitmapWidth / exportWidth, (double)(bitmapHeight - bottomBarHeight) / exportHeight);

            // Example: an extent of 12 by 8 on a 3000 by 3000 bitmap with a 150 pixel bar gives
            // scale min(250, 356.25) = 250. If only one extent is zero, its ratio is infinite and
            // the other ratio wins. The drawable height passed on excludes the bar.
            DrawSketchElements(sketchPlanDrawer, document, scale, bitmapWidth, bitmapHeight - bottomBarHeight, logger);
            sketchPlanDrawer.DrawBottomBar(exportValues, bottomBarHeight, bitmapWidth, bitmapHeight);
            SaveExport(surface, output);
        }

        /// <summary>
        /// Lifts a 2D place position into a sketch point: X is kept, the middle component is 0, and
        /// the place's Y becomes the third component. The current converter then maps it into the
        /// same world plane as the sketch.
        /// </summary>
        private Point2D GetSketchPoint(Point2D placePosition)
        {
            SketchPoint placeSketchPoint = new SketchPoint(placePosition.X, 0, placePosition.Y);
            World2DPoint convertedPoint = _coordinateConverter.Convert(placeSketchPoint);

            return new Point2D(convertedPoint.X, convertedPoint.Y);
        }
        /// <summary>
        /// Encodes a snapshot of the whole surface as JPEG at quality 100 and writes the bytes to
        /// output.
        /// </summary>
        private void SaveExport(SKSurface surface, Stream output)
        {
            surface.Snapshot().Encode(SKEncodedImageFormat.Jpeg, 100).SaveTo(output);
        }

        /// <summary>
        /// Draws import-plan elements in painter's order: places first, then for each polygon its
        /// fill, edges and circumference label, then markers, labels and points on top. moveX and
        /// moveY are the box's -MinX and MaxY; no centring offset applies because the canvas
        /// already matches the box.
        /// </summary>
        private void DrawImportPlanElements(SketchDrawer sketchDrawer, Document document, double scale, int imageHeight, int bitmapOffsetX, int bitmapOffsetY, ILogger logger)
        {
            Sketch sketch = document.Sketch;
            double moveX = bitmapOffsetX;
            double moveY = imageHeight - bitmapOffsetY;

            foreach (DocumentPlace documentPlace in document.Places)
            {
                sketchDrawer.DrawDocumentPlace(_coordinateConverter, sketch, documentPlace, moveX, moveY, scale, 0, 0);
            }

            foreach (SketchPolygon sketchPolygon in sketch.Polygons)
            {
                // Only closed polygons get a fill, and only when the drawer is the photo drawer.
                // The fill comes before the edges so the lines stay visible.
                if (sketchPolygon.IsClosed && sketchDrawer is SketchOnPhotoDrawer sketchOnPhotoDrawer)
                {
                    DrawArea(sketchOnPhotoDrawer, sketchPolygon, moveX, moveY, scale);
                }

                foreach (SketchLine line in sketchPolygon.PolyLines)
                {
                    EPolygonDirection polygonDirection = sketchPolygon.GetPolygonDirection(_coordinateConverter);
                    // The scaled flag is passed as false here; DrawLine only uses it for sketch
                    // types other than SketchOnPhoto and RayPath.
                    DrawLine(sketchDrawer, sketch.SketchType, line, polygonDirection, sketchPolygon.IsClosed, false, moveX, moveY, scale);
                }

                DrawSketchOnPhotoCircumference(sketchDrawer, sketch, sketchPolygon, moveX, moveY, scale);
            }

            foreach (SketchMarker marker in sketch.Markers)
            {
                float x = GetExportXCoordinate(marker.Position, moveX, scale);
                float y = GetExportYCoordinate(marker.Position, moveY, scale);
                sketchDrawer.DrawMarker(marker.Description, x, y, logger);
            }

            foreach (SketchLabel label in sketch.Labels)
            {
                float x = GetExportXCoordinate(label.Position, moveX, scale);
                float y = GetExportYCoordinate(label.Position, moveY, scale);
                sketchDrawer.DrawText(label.LabelText, x, y);
            }

            foreach (SketchPoint point in sketch.Points)
            {
                float x = GetExportXCoordinate(point, moveX, scale);
                float y = GetExportYCoordinate(point, moveY, scale);
                sketchDrawer.DrawSinglePoint(point.PointStyle, x, y);
            }
        }

        /// <summary>
        /// Draws the standalone plan. DetermineMoveCoordinates maps the top-left corner of the
        /// sketch box to the origin, and offsetW and offsetH split the leftover space to centre the
        /// sketch. Example: a box with X from 2 to 12 at scale 250 gives newMaxX 2500, so on a 3000
        /// pixel width offsetW is 250.
        /// </summary>
        private void DrawSketchElements(SketchDrawer sketchDrawer, Document document, double scale, int exportWidth, int exportHeight, ILogger logger)
        {
            Sketch sketch = document.Sketch;

            DetermineMoveCoordinates(sketch, out double moveX, out double moveY, out double maxX, out double minY);

            double newMaxX = GetExportXCoordinate(maxX, moveX, scale);
            double offsetW = (exportWidth - newMaxX) / 2;

            // newMinY is the scaled box height, because the flip turns MinY into (MaxY - MinY) *
            // scale.
            double newMinY = GetExportYCoordinate(minY, moveY, scale);
            double offsetH = (exportHeight - newMinY) / 2;

            // Wall sketches get their wall and room fills first, so every line, label and marker
            // drawn later paints over them.
            if (sketch.SketchType == SketchType.Wall)
            {
                CombinedWallPolygonContainer combinedWallPolygonContainer = new CombinedWallPolygonContainer(sketch.Polygons);
                DrawWall(sketchDrawer, combinedWallPolygonContainer, scale, moveX, moveY, offsetW, offsetH);
                DrawRoom(sketchDrawer, combinedWallPolygonContainer, scale, moveX, moveY, offsetW, offsetH);
            }

            foreach (DocumentPlace documentPlace in document.Places)
            {
                sketchDrawer.DrawDocumentPlace(_coordinateConverter, sketch, documentPlace, moveX, moveY, scale, offsetW, offsetH);
            }

            foreach (SketchPolygon sketchPolygon in sketch.Polygons)
            {
                foreach (SketchLine line in sketchPolygon.PolyLines)
                {
                    // Openings are drawn before their line so the line lies over the opening
                    // shapes.
                    DrawOpenings(sketchDrawer, line, _coordinateConverter, sketchPolygon, moveX, moveY, scale, offsetW, offsetH);
                    EPolygonDirection polygonDirection = sketchPolygon.GetPolygonDirection(_coordinateConverter);
                    // HasAnyMeasuredLine is forwarded as the scaled flag that
                    // MeasurementLabelHelper uses for non-photo sketch types.
                    DrawLine(sketchDrawer, sketch.SketchType, line, polygonDirection, sketchPolygon.IsClosed, sketch.HasAnyMeasuredLine, moveX, moveY, scale, offsetW, offsetH);
                }

                DrawAreaAndCircumference(sketchDrawer, sketch, sketchPolygon, moveX, moveY, scale, offsetW, offsetH);
            }

            // An excavation adds its inner lines, its outline and a volume label after the
            // ordinary polygons.
            if (sketch.Excavation is { } excavation)
            {
                SketchPolygon innerLines = excavation.InnerLinesSketch2D;
                foreach (SketchLine line in innerLines.PolyLines)
                {
                    EPolygonDirection innerPolygonDirection = innerLines.GetPolygonDirection(_coordinateConverter);
                    // The final true marks these as inner lines, so DrawLine draws only their
                    // path, with no endpoint dots or distance labels.
                    DrawLine(sketchDrawer, sketch.SketchType, line, innerPolygonDirection, innerLines.IsClosed, true, moveX, moveY, scale, offsetW, offsetH, true);
                }

                SketchPolygon outline = excavation.Outline;
                foreach (SketchLine line in outline.PolyLines)
                {
                    EPolygonDirection outlinePolygonDirection = outline.GetPolygonDirection(_coordinateConverter);
                    DrawLine(sketchDrawer, sketch.SketchType, line, outlinePolygonDirection, outline.IsClosed, true, moveX, moveY, scale, offsetW, offsetH);
                }

                DrawVolume(sketchDrawer, excavation, moveX, moveY, scale, offsetW, offsetH);
            }

            foreach (SketchMarker marker in sketch.Markers)
            {
                float x = GetExportXCoordinate(marker.Position, moveX, scale, offsetW);
                float y = GetExportYCoordinate(marker.Position, moveY, scale, offsetH);
                sketchDrawer.DrawMarker(marker.Description, x, y, logger);
            }

            foreach (SketchLabel label in sketch.Labels)
            {
                float x = GetExportXCoordinate(label.Position, moveX, scale, offsetW);
                float y = GetExportYCoordinate(label.Position, moveY, scale, offsetH);
                sketchDrawer.DrawText(label.LabelText, x, y);
            }

            foreach (SketchPoint point in sketch.Points)
            {
                float x = GetExportXCoordinate(point, moveX, scale, offsetW);
                float y = GetExportYCoordinate(point, moveY, scale, offsetH);
                sketchDrawer.DrawSinglePoint(point.PointStyle, x, y);
            }
        }

        /// <summary>
        /// Draws sketch-on-photo elements in the same order as the import plan. moveX of 0 and
        /// moveY equal to the image height put world Y 0 on the photo's bottom row: with
        /// imageHeight 1000 and scale 1, a point at Y 200 lands on canvas row 800.
        /// </summary>
        private void DrawSketchOnPhotoElements(SketchDrawer sketchDrawer, Document document, double scale, int imageHeight, ILogger logger)
        {
            Sketch sketch = document.Sketch;
            //scaling with bitmap image positioned to upper left, no need to move it
            double moveX = 0;
            double moveY = imageHeight;

            foreach (DocumentPlace documentPlace in document.Places)
            {
                sketchDrawer.DrawDocumentPlace(_coordinateConverter, sketch, documentPlace, moveX, moveY, scale, 0, 0);
            }

            foreach (SketchPolygon sketchPolygon in sketch.Polygons)
            {
                if (sketchPolygon.IsClosed && sketchDrawer is SketchOnPhotoDrawer sketchOnPhotoDrawer)
                {
                    DrawArea(sketchOnPhotoDrawer, sketchPolygon, moveX, moveY, scale);
                }

                foreach (SketchLine line in sketchPolygon.PolyLines)
                {
                    // The polygon direction, together with the line's canvas endpoints, decides
                    // the label angle and side in DrawLine.
                    EPolygonDirection polygonDirection = sketchPolygon.GetPolygonDirection(_coordinateConverter);
                    DrawLine(sketchDrawer, sketch.SketchType, line, polygonDirection, sketchPolygon.IsClosed, false, moveX, moveY, scale);
                }

                DrawSketchOnPhotoCircumference(sketchDrawer, sketch, sketchPolygon, moveX, moveY, scale);
            }

            foreach (SketchMarker marker in sketch.Markers)
            {
                float x = GetExportXCoordinate(marker.Position, moveX, scale);
                float y = GetExportYCoordinate(marker.Position, moveY, scale);
                sketchDrawer.DrawMarker(marker.Description, x, y, logger);
            }

            foreach (SketchLabel label in sketch.Labels)
            {
                float x = GetExportXCoordinate(label.Position, moveX, scale);
                float y = GetExportYCoordinate(label.Position, moveY, scale);
                sketchDrawer.DrawText(label.LabelText, x, y);
            }

            foreach (SketchPoint point in sketch.Points)
            {
                float x = GetExportXCoordinate(point, moveX, scale);
                float y = GetExportYCoordinate(point, moveY, scale);
                sketchDrawer.DrawSinglePoint(point.PointStyle, x, y);
            }
        }

        /// <summary>
        /// Draws each opening on a line from vertices computed by SketchLinePointCalculationHelper.
        /// Doors also need the line's angle and their door direction. Windows and plain wall
        /// openings share one outline drawing, and any other opening type draws nothing.
        /// </summary>
        private void DrawOpenings(SketchDrawer sketchDrawer, SketchLine line, ICoordinateConverter coordinateConverter,
            SketchPolygon polygon,  double moveX, double moveY, double scale, double offsetW, double offsetH)
        {
            foreach (SketchWallOpening opening in line.WallOpening)
            {
                World2DPoint[] vertices = SketchLinePointCalculationHelper.CalculateOpening(polygon, line, opening, coordinateConverter);

                switch (opening.WallOpeningType)
                {
                    case WallOpeningType.Door:
                        // The angle runs from the line's start point to its end point, using the
                        // sketch points as stored rather than canvas coordinates.
                        float angleOfOpening = (float)JpgDrawingHelper.GetAngle(line.StartPoint, line.EndPoint);
                        DoorOpeningDirectionType doorDirection = opening.DoorDirectionType;
                        DrawDoor(sketchDrawer, vertices, doorDirection, angleOfOpening, line.LineStyle.LineThickness, moveX, moveY, scale, offsetW, offsetH);
                        break;
                    case WallOpeningType.Window:
                    case WallOpeningType.WallOpening:
                        DrawWallOpening(sketchDrawer, vertices, moveX, moveY, scale, offsetW, offsetH, line.LineStyle.LineThickness);
                        break;
                }
            }
        }

        /// <summary>
        /// Fills every base polygon of each combined wall polygon into one even-odd path, so
        /// regions covered an odd number of times are filled and regions covered an even number of
        /// times are left empty. Each contour is built from the start points of a base polygon's
        /// lines.
        /// </summary>
        private void DrawRoom(SketchDrawer sketchDrawer, CombinedWallPolygonContainer combinedWallPolygonContainer,
            double scale, double moveX, double moveY, double offsetW, double offsetH)
        {
            using (SKPath areaPath = new SKPath())
            {
                areaPath.FillType = SKPathFillType.EvenOdd;
                foreach (CombinedWallPolygon combinedWallPolygon in combinedWallPolygonContainer.CombinedWallPolygons)
                {
                    foreach (SketchPolygon basePolygon in combinedWallPolygon.GetAllBasePolygons())
                    {
                        List<SketchPoint> sketchPoints = new List<SketchPoint>();
                        basePolygon.PolyLines.ForEach(line => { sketchPoints.Add(line.StartPoint); });
                        DrawAreaPath(scale, moveX, offsetW, moveY, offsetH, sketchPoints, areaPath);
                    }

                    // Closes the current contour before painting; the fill treats any other open
                    // contours as closed.
                    areaPath.Close(); //Explicitly close path
                    // Paints with the canvas held by the drawer and the static room paint.
                    sketchDrawer._canvas.DrawPath(areaPath, _roomAlrinorRedPaint);
                }
            }
        }        

        /// <summary>
        /// Adds one contour by moving to the first point and drawing a line to each remaining one.
        /// The first point is removed from the list, which changes the caller's list, and an empty
        /// list makes First throw.
        /// </summary>
        private void DrawAreaPath(double scale, double moveX, double offsetW, double moveY, double offsetH, List<SketchPoint> sketchPoints, SKPath areaPath)
        {
            float x = GetExportXCoordinate(sketchPoints.First(), moveX, scale, offsetW);
            float y = GetExportYCoordinate(sketchPoints.First(), moveY, scale, offsetH);
            areaPath.MoveTo(x, y);
            sketchPoints.RemoveAt(0);
            foreach (SketchPoint point in sketchPoints)
            {
                float x1 = GetExportXCoordinate(point, moveX, scale, offsetW);
                float y1 = GetExportYCoordinate(point, moveY, scale, offsetH);
                areaPath.LineTo(x1, y1);
            }
        }

        /// <summary>
        /// Draws one edge and, unless it is an excavation inner line, its endpoint dots and
        /// distance label. The offsets default to 0, which is what the photo and import-plan
        /// exports use.
        /// </summary>
        private void DrawLine(SketchDrawer sketchDrawer, SketchType sketchType, SketchLine line, EPolygonDirection polygondirection, bool isPolygonClosed, bool isSketchScaled, double moveX, double moveY, double scale, double offsetW = 0, double offsetH = 0, bool isExcavationInnerLine = false)
        {
            float startXCoord = GetExportXCoordinate(line.StartPoint, moveX, scale, offsetW);
            float startYCoord = GetExportYCoordinate(line.StartPoint, moveY, scale, offsetH);
            float endXCoord = GetExportXCoordinate(line.EndPoint, moveX, scale, offsetW);
            float endYCoord = GetExportYCoordinate(line.EndPoint, moveY, scale, offsetH);

            // The returned path is passed on to DrawTextOnLines so the label follows the drawn
            // segment.
            SKPath path = sketchDrawer.CreateAndDrawPath(startXCoord, startYCoord, endXCoord, endYCoord, line.LineStyle, line.IsMeasured);

            if (isExcavationInnerLine is false)
            {
                sketchDrawer.DrawPoints(startXCoord, startYCoord, endXCoord, endYCoord, line.LineStyle.LineThickness,
                    line.StartPoint.PointStyle.PointColor.TryGetIntColor(), line.EndPoint.PointStyle.PointColor.TryGetIntColor());
                                                                                                                                               // Draw text on line if needed
                float angle = (float)JpgDrawingHelper.GetTextAngle(
                    new Point2D(startXCoord, startYCoord),
                    new Point2D(endXCoord, endYCoord),
                    polygondirection,
                    out bool rotate);

                // Room sketches invert the rotation flag that GetTextAngle chose.
                rotate = sketchType is SketchType.Room ? !rotate : rotate;

                // Converts radians to degrees: pi / 2 gives 90.
                float angleDegrees = (angle * 180) / (float)Math.PI;

                string percentageText;
                // Photo sketches and ray paths show the raw stored measurement. Other sketch types go
                // through MeasurementLabelHelper, which also uses the converter and the scaled
                // flag.
                if (sketchType is SketchType.SketchOnPhoto || sketchType is SketchType.RayPath)
                {
                    percentageText = _numberLocalization.GetText(line.Measurement, MeasureType.Length);
                }
                else
                {
                    percentageText = MeasurementLabelHelper.GetMeasurementText(_numberLocalization, line, _coordinateConverter, isSketchScaled);
                }

                // The label text is computed in every case but drawn only when distance labels are
                // enabled.
                if (_exportConfig.ShowDistanceLabels)
                {
                    sketchDrawer.DrawTextOnLines(percentageText, path, angleDegrees, isPolygonClosed, rotate, line.LineStyle.LineThickness);
                }
            }
        }

        /// <summary>
        /// Places the polygon's area and circumference text at its middle point. The calculator is
        /// built with the shared converter and the measured-line flag, and JpgDrawingHelper formats
        /// its results according to the export configuration.
        /// </summary>
        private void DrawAreaAndCircumference(SketchDrawer sketchDrawer, Sketch sketch, SketchPolygon polygon, double moveX, double moveY, double scale, double offsetW, double offsetH)
        {
            SketchPoint middlePoint = JpgDrawingHelper.GetPolygonMiddlePoint(polygon);
            // The middle point goes through the sketch's own converter before scaling.
            World2DPoint tmpPoint = sketch.GetCoordinateConverter().Convert(middlePoint);
            float x = GetExportXCoordinate(tmpPoint.X, moveX, scale, offsetW);
            float y = GetExportYCoordinate(tmpPoint.Y, moveY, scale, offsetH);

            IPolygonCalculator calculator = _calculatorFactory.CreatePolygonCreator(_coordinateConverter, sketch.HasAnyMeasuredLine);
            string areaAndCircumference = JpgDrawingHelper.GetAreaAndCircumference(polygon, calculator, _numberLocalization, _exportConfig);

            sketchDrawer.DrawAreaAndCircumference(areaAndCircumference, x, y);
        }

        /// <summary>
        /// Computes the excavation volume from the outline vertices, the slope angle and the bottom
        /// height, with NaN as the third argument. The text goes at the outline's middle point,
        /// converted by the shared converter rather than the sketch's own converter.
        /// </summary>
        private void DrawVolume(SketchDrawer sketchDrawer, SketchExcavation excavation, double moveX, double moveY, double scale, double offsetW, double offsetH)
        {
            double volume = _calculatorFactory.CreateExcavationVolumeCalculator().GetVolume(excavation.GetOutlineVertices(), excavation.SlopeAngleDegrees,
                double.NaN, excavation.BottomZ);
            SketchPoint middlePoint = JpgDrawingHelper.GetPolygonMiddlePoint(excavation.Outline);
            float x = GetExportXCoordinate(middlePoint, moveX, scale, offsetW);
            float y = GetExportYCoordinate(middlePoint, moveY, scale, offsetH);

            string volumeString = _numberLocalization.GetText(volume, MeasureType.Volume);
            sketchDrawer.DrawAreaAndCircumference(volumeString, x, y);
        }

        /// <summary>
        /// Labels a photo polygon with its circumference only. A NaN circumference or disabled
        /// circumference labels still call the drawer, with empty text.
        /// </summary>
        private void DrawSketchOnPhotoCircumference(SketchDrawer sketchDrawer, Sketch sketch, SketchPolygon polygon, double moveX, double moveY, double scale)
        {
            IPolygonCalculator calculator = _calculatorFactory.CreatePolygonCreator(_coordinateConverter, sketch.HasAnyMeasuredLine);
            double circumference = calculator.GetCircumferenceForSketchOnPhoto(polygon);

            SketchPoint middlePoint = JpgDrawingHelper.GetPolygonMiddlePoint(polygon);
            float x = GetExportXCoordinate(middlePoint, moveX, scale);
            float y = GetExportYCoordinate(middlePoint, moveY, scale);

            string text = string.Empty;
            if (!double.IsNaN(circumference) && _exportConfig.ShowCircumferenceLabels)
            {
                text = _numberLocalization.GetText(circumference, MeasureType.Length);
            }
            sketchDrawer.DrawAreaAndCircumference(text, x, y);
        }

        /// <summary>
        /// Builds a fill area from the first line's start point followed by each line's end point,
        /// so three lines add the start point plus three end points. With no lines, FinishArea is
        /// called without StartDrawingArea.
        /// </summary>
        private void DrawArea(SketchOnPhotoDrawer sketchOnPhotoDrawer, SketchPolygon polygon, double moveX, double moveY, double scale)
        {
            for (int i = 0; i < polygon.PolyLines.Count; i++)
            {
                SketchLine line = polygon.PolyLines[i];

                // first 
                if (i == 0)
                {
                    float startPointX = GetExportXCoordinate(line.StartPoint, moveX, scale);
                    float startPointY = GetExportYCoordinate(line.StartPoint, moveY, scale);
                    sketchOnPhotoDrawer.StartDrawingArea(startPointX, startPointY);
                }

                float endPointX = GetExportXCoordinate(line.EndPoint, moveX, scale);
                float endPointY = GetExportYCoordinate(line.EndPoint, moveY, scale);
                sketchOnPhotoDrawer.AddPointToArea(endPointX, endPointY);
            }

            sketchOnPhotoDrawer.FinishArea();
        }

        /// <summary>
        /// Maps the three door vertices to canvas points, so vertices must hold at least three
        /// entries. The drawer receives them in the order bottom, opening end, horizontal end.
        /// </summary>
        private void DrawDoor(SketchDrawer sketchDrawer, World2DPoint[] vertices, DoorOpeningDirectionType doorDirection, float angleOfOpening, int lineThickness, double moveX, double moveY, double scale, double offsetW, double offsetH)
        {

            // Bottom of the door
            World2DPoint pA = vertices[0];

            // Horizontal end
            World2DPoint pB = vertices[1];

            // Opening end
            World2DPoint pC = vertices[2];

            float pAx = GetExportXCoordinate(pA.X, moveX, scale, offsetW);
            float pAy = GetExportYCoordinate(pA.Y, moveY, scale, offsetH);

            SKPoint pA2 = new SKPoint(pAx, pAy);

            float pBx = GetExportXCoordinate(pB.X, moveX, scale, offsetW);
            float pBy = GetExportYCoordinate(pB.Y, moveY, scale, offsetH);

            SKPoint pB2 = new SKPoint(pBx, pBy);

            float pCx = GetExportXCoordinate(pC.X, moveX, scale, offsetW);
            float pCy = GetExportYCoordinate(pC.Y, moveY, scale, offsetH);

            SKPoint pC2 = new SKPoint(pCx, pCy);

            // InsideLeft and OutsideRight (the two the wall opening's offset flips) count as not
            // reversed. Every other direction draws the door swing mirrored.
            bool isOpeningNotReversed = doorDirection is DoorOpeningDirectionType.OutsideRight
                || doorDirection is DoorOpeningDirectionType.InsideLeft;

            sketchDrawer.DrawDoor(pA2, pC2, pB2, isOpeningNotReversed, angleOfOpening, lineThickness);
        }

        /// <summary>
        /// Maps every vertex, whatever their count, and passes the resulting outline to the drawer
        /// with the line's thickness.
        /// </summary>
        private void DrawWallOpening(SketchDrawer sketchDrawer, World2DPoint[] vertices, double moveX, double moveY, double scale, double offsetW, double offsetH, int lineThickness)
        {
            List<SKPoint> points = new List<SKPoint>();
            for (int i = 0; i < vertices.Length; i++)
            {
                World2DPoint vertex = vertices[i];

                float exportX = GetExportXCoordinate(vertex.X, moveX, scale, offsetW);
                float exportY = GetExportYCoordinate(vertex.Y, moveY, scale, offsetH);

                points.Add(new SKPoint(exportX, exportY));
            }

            sketchDrawer.DrawOpening(points, lineThickness);
        }

        /// <summary>
        /// Integer division: a 4000 pixel width gives 200, and widths below 20 give 0.
        /// </summary>
        private int CalculateBottomBarHeight(int exportWidth)
        {
            return exportWidth / 20;
        }

        /// <summary>
        /// A tenth of the dimension, so 10 gives 1.
        /// </summary>
        private double CalculateBorderSize(double dimension)
        {
            return dimension / 10;
        }

        /// <summary>
        /// The static overloads let callers holding their own converter apply the same mapping that
        /// the instance overloads apply with the shared converter.
        /// </summary>
        public static float GetExportXCoordinate(ICoordinateConverter converter, SketchPoint sketchPoint, double moveX, double scale, double offset = 0)
        {
            World2DPoint convertedPoint = converter.Convert(sketchPoint);
            return GetExportXCoordinate(convertedPoint.X, moveX, scale, offset);
        }

        private float GetExportXCoordinate(SketchPoint sketchPoint, double moveX, double scale, double offset = 0)
        {
            World2DPoint convertedPoint = _coordinateConverter.Convert(sketchPoint);

            return GetExportXCoordinate(convertedPoint.X, moveX, scale, offset);
        }

        /// <summary>
        /// Shifts X by moveX, scales it, then adds the centring offset. Example: x 5, moveX -2,
        /// scale 250 and offset 250 give 3 * 250 + 250 = 1000.
        /// </summary>
        private static float GetExportXCoordinate(double x, double moveX, double scale, double offset = 0)
        {
            return (float)((x + moveX) * scale + offset);
        }

        public static float GetExportYCoordinate(ICoordinateConverter converter, SketchPoint sketchPoint, double moveY, double scale, double offset = 0)
        {
            World2DPoint convertedPoint = converter.Convert(sketchPoint);
            return GetExportYCoordinate(convertedPoint.Y, moveY, scale, offset);
        }

        private float GetExportYCoordinate(SketchPoint sketchPoint, double moveY, double scale, double offset = 0)
        {
            World2DPoint convertedPoint = _coordinateConverter.Convert(sketchPoint);

            return GetExportYCoordinate(convertedPoint.Y, moveY, scale, offset);
        }

        /// <summary>
        /// Flips Y because the canvas grows downward. Example: y 200, moveY 1000, scale 1 and
        /// offset 0 give -(200 - 1000) = 800, and a point at moveY itself maps to the offset.
        /// </summary>
        public static float GetExportYCoordinate(double y, double moveY, double scale, double offset = 0)
        {
            return (float)(((y - moveY) * (-1)) * scale + offset);
        }

        /// <summary>
        /// Reads only the sketch's bounding box, without places or padding. moveX = -MinX and moveY
        /// = MaxY put the box's top-left corner at the origin, and maxX and minY are returned so
        /// the caller can measure the scaled extent. Example: X from 2 to 12 and Y from -3 to 5
        /// give moveX -2 and moveY 5.
        /// </summary>
        private void DetermineMoveCoordinates(Sketch sketch, out double moveX, out double moveY, out double maxX, out double minY)
        {
            Box2D box = sketch.GetBoundingBox2D();
            maxX = box.MaxX;
            minY = box.MinY;
            double maxY = box.MaxY;
            double minX = box.MinX;
            moveX = minX * -1;
            moveY = maxY;
        }
    }
}
