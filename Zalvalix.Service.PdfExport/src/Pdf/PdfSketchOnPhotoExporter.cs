/*
 * Renders a sketch on top of a photo into the PDF. The photo becomes an image inside a named
 * fixed-content block. Closed-polygon fills, lines, points, measurement labels, markers and free
 * text are then painted over it in photo coordinates, and the block is referenced into the flowing
 * document by name. The public report methods first store the sketch's coordinate converter and
 * the scaled flag, which vertex, direction, centroid and label code read later. DrawSketchOnPhoto
 * calls SetLimitBox to put the scaling factor and limit box into the shared DrawingContext.
 * DrawLayout reuses whatever factor and limit box that context already holds, and draws document
 * places instead of labels and markers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.GraphicsStates;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Content;
using Image = Apitron.PDF.Kit.FixedLayout.Resources.XObjects.Image;
using Path = Apitron.PDF.Kit.FixedLayout.Content.Path;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Pdf.Drawing;
using Zalvalix.Service.PdfExport.Pdf.Tables;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;
using Point2D = Zalvalix.Core.DistoMath.Point2D;
using Document = Zalvalix.DataModel.Common.DistoFileModel.Document;

namespace Zalvalix.Service.PdfExport.Pdf
{
    public class PdfSketchOnPhotoExporter : PdfExporterBase
    {
        /// <summary>
        /// Not used for drawing here; it is only handed on to TableFactorySketchOnPhoto when the
        /// measurement table is built.
        /// </summary>
        private readonly ICalculatorFactory _calculatorFactory;
        /// <summary>
        /// Prefix of the polygon circumference label, giving text of the form "c =
        /// &lt;measurement&gt;".
        /// </summary>
        private const string CircumferenceSymbol = "c";
        /// <summary>
        /// Taken from the sketch by the report methods and read whenever polygon vertices,
        /// directions or centroids are computed, so it must be set before any polygon is drawn.
        /// </summary>
        private ICoordinateConverter _coordinateConverter;
        /// <summary>
        /// Maps keys built by GetKey from a sketch type and measure type to icon file names; filled
        /// once by the constructor and passed to the table factory.
        /// </summary>
        private readonly Dictionary<string, string> _itemSymbolByType;
        /// <summary>
        /// True when the sketch has any measured line; forwarded to the measurement label helpers
        /// for every line and circumference label.
        /// </summary>
        private bool _isSketchScaled;
        private readonly MarkerDrawer _markerDrawer;
        private readonly ExportConfig _exportConfig;


        public PdfSketchOnPhotoExporter(
            IBasicTextLocalization textLocalization,
            IBasicNumberLocalization numberLocalization,
            IExportGeoProvider geoProvider,
            DrawingContext drawingContext,
            PdfContext pdfContext,
            ICalculatorFactory calculatorFactory,
            ExportConfig exportConfig,
            ILogger logger)
            : base(textLocalization, numberLocalization, geoProvider, drawingContext, pdfContext, logger)
        {
            // Fields are assigned before LoadDistoItemSymbolsForSketch runs, and the dictionary
            // must exist first because that method adds into it.
            _exportConfig = exportConfig;
            _calculatorFactory = calculatorFactory;

            _itemSymbolByType = new Dictionary<string, string>();
            _markerDrawer = new MarkerDrawer(PdfResourceManager, drawingContext, exportConfig, Logger);

            // Dictionary.Add throws on a duplicate key, so calling this a second time on the same
            // instance would fail on the first entry.
            LoadDistoItemSymbolsForSketch();
        }

        /// <summary>
        /// returns the box for scaling
        /// </summary>
        public Box2D LimitBox => DrawingContext.LimitBox;

        /// <summary>
        /// Writes only the title and the annotated photo, with no table and no page break; with a
        /// null picture only the title is written.
        /// </summary>
        public void GetSketchOnPhotoBasicReport(Document document, JpgImage picture)
        {
            var sketch = document.Sketch;

            _coordinateConverter = sketch.GetCoordinateConverter();
            _isSketchScaled = sketch.HasAnyMeasuredLine;

            AddSketchTitel(document);
            DrawSketchOnPhoto(document, picture, 0);
        }

        /// <summary>
        /// Full report: title, annotated photo, then either the measurement table or a page break.
        /// </summary>
        public void GetSketchOnPhotoReport(Document document, JpgImage picture)
        {
            var sketch = document.Sketch;

            _coordinateConverter = sketch.GetCoordinateConverter();
            _isSketchScaled = sketch.HasAnyMeasuredLine;

            AddSketchTitel(document);
            DrawSketchOnPhoto(document, picture, 0);

            // The table is built only when the sketch has something to list; an empty sketch ends
            // its section with a page break instead.
            if (sketch.Polygons.Any() || sketch.Points.Any() || sketch.Labels.Any() || sketch.Markers.Any())
            {
                AddMeasurementTable(sketch);
            }
            else
            {
                AddPageBreak();
            }
        }

        /// <summary>
        /// Produces nothing at all, not even the title, when the document has no places.
        /// </summary>
        public void AddSketchImportPlanLayout(Document document, JpgImage picture)
        {
            if (!document.Places.Any())
            {
                return;
            }

            AddLayoutTitle(document);
            DrawLayout(document, picture);
            AddPageBreak();
        }

        private void AddLayoutTitle(Document document)
        {
            CreateLocalizedTitel("export.pdf.document.titel", document.Name);
        }

        /// <summary>
        /// Builds one box holding the sketch bounding box, places not attached to a line, the
        /// origin and the photo's far corner, so the box always spans the whole photo from (0,0)
        /// and grows only where sketch content lies outside it.
        /// </summary>
        private void SetLimitBox(Document document, Image picture)
        {
            var scalingBox = document.Sketch.GetBoundingBox2D(false).Clone();
            AddPlaces(document, scalingBox);

            // NOTE don't use  AddBoundaryToScaling(true); For sketch export the scaling is equal with the image.
            // Otherwise if the sketch is smaller as the image, the sketch is not positioned correctly
            scalingBox.AddPoint(new Point2D(0, 0));
            // Example: a 2000 x 1000 photo with the sketch fully inside yields the box
            // (0,0)-(2000,1000) whatever the sketch's own extent.
            scalingBox.AddPoint(new Point2D(picture.Width, picture.Height));
            // size of picture
            DrawingContext.ScalingFactor = PdfResourceHelper.GetImageScalingFactor(scalingBox, DrawingContext.BoundarySize);

            // The limit box is the scaled box in PDF units; if the helper returns 0.25 and a
            // vertex lies at x = -100, MinX becomes -25 and MaxX 500 for that 2000-wide photo.
            LimitBox.AddPoint(new Point2D(scalingBox.MinX * DrawingContext.ScalingFactor, scalingBox.MinY * DrawingContext.ScalingFactor));
            LimitBox.AddPoint(new Point2D(scalingBox.MaxX * DrawingContext.ScalingFactor, scalingBox.MaxY * DrawingContext.ScalingFactor));

            // Offsets are zeroed because Convert applies only the scaling factor; shifting into
            // the visible area comes from the translation set in GetFixedContentWithImage.
            DrawingContext.OffsetX = 0;
            DrawingContext.OffsetY = 0;
            DrawingContext.CenteringOffsetX = 0;
            DrawingContext.CenteringOffsetY = 0;
            DrawingContext.AddBoundaryToLimitBox();
        }

        /// <summary>
        /// Only unattached places count toward the scaling box; places attached to a line are
        /// skipped.
        /// </summary>
        private static void AddPlaces(Document document, Box2D scalingBox)
        {
            var points = document.Places.FindAll(p => !p.IsAttachedToLine).Select(p => p.Position).ToList();
            foreach (var point in points)
            {
                scalingBox.AddPoint(point);
            }
        }

        /// <summary>
        /// Returns without output for a null picture. Layers are painted in call order, so the
        /// half-transparent fills lie under the lines, points sit on the lines and places are drawn
        /// last on top.
        /// </summary>
        private void DrawLayout(Document document, JpgImage picture)
        {
            if (picture == null)
            {
                return;
            }

            // These names identify the image and the content block as resources; the
            // ContentReference below finds the block only by this name.
            const string layoutName = "SketchOnPhotoLayout";
            const string pictureName = "SketchOnPhotoPicture";

            var sketch = document.Sketch;

            var image = GetImage(pictureName, picture);
            var imageContent = GetFixedContentWithImage(layoutName, pictureName, image);

            DrawSketchAreas(sketch, imageContent);
            DrawSketchLines(sketch, imageContent);
            DrawSketchPoints(sketch, imageContent);

            AddDocumentPlaces(document, imageContent);

            // The block must be registered before the document references it by the same name.
            PdfResourceManager.RegisterResource(imageContent);
            Document.Add(new ContentReference(layoutName));
        }

        private void AddDocumentPlaces(Document document, FixedContent imageContent)
        {
            _markerDrawer.DrawDocumentPlaces(document.Places, document.Sketch, imageContent);
        }

        /// <summary>
        /// The title text comes from the metadata entry "Name" rather than from the document's own
        /// name, unlike the layout title.
        /// </summary>
        private void AddSketchTitel(Document document)
        {
            var sketchName = document.MetaData.GetValue("Name");
            CreateLocalizedTitel("export.pdf.sketch.titel", sketchName);
        }

        /// <summary>
        /// sceneIndex is formatted into both resource names, so 0 gives "SketchOnPhotoImageContent
        /// 0" and "SketchOnPhotoPicture0"; the callers here always pass 0.
        /// </summary>
        private void DrawSketchOnPhoto(Document document, JpgImage picture, double sceneIndex)
        {
            if (picture == null)
            {
                return;
            }

            var imageContentName = string.Format("SketchOnPhotoImageContent {0}", sceneIndex);
            var pictureName = string.Format("SketchOnPhotoPicture{0}", sceneIndex);

            var image = GetImage(pictureName, picture);
            // Must run before GetFixedContentWithImage, which reads the ScalingFactor and LimitBox
            // that this call sets.
            SetLimitBox(document, image);

            var imageContent = GetFixedContentWithImage( imageContentName, pictureName, image);

            var sketch = document.Sketch;
            DrawSketchAreas(sketch, imageContent);
            DrawSketchLines(sketch, imageContent);
            DrawSketchPoints(sketch, imageContent);
           
            // Point drawing leaves stroke and fill in the last point's colour; resetting to black
            // here means the labels, markers and text that follow start from black.
            SetDefaultDrawingStyle(imageContent);

            DrawLabels(sketch, imageContent);
            AddMarkers(sketch, imageContent);
            AddText(sketch, imageContent);
            PdfResourceManager.RegisterResource(imageContent);
            Document.Add(new ContentReference(imageContentName));
        }

        /// <summary>
        /// Wraps the JPEG bytes in a memory stream and builds the image under the given resource
        /// name.
        /// </summary>
        private Image GetImage(string imageName, JpgImage picture)
        {
            using (Stream ms = new MemoryStream(picture.Data))
            {
                return new Image(imageName, ms);
            }
        }

        /// <summary>
        /// GetMarkerResource returns the width used for every marker icon; each icon is centred
        /// horizontally on its position, e.g. x = 100 with width 12 puts its left edge at 94.
        /// </summary>
        private void AddMarkers(Sketch sketch, FixedContent imageContent)
        {
            var elementName = "ic_Marker_sketchOnPhoto";
            var markerSize = GetMarkerResource(elementName);
           
            foreach (var marker in sketch.Markers)
            {
                var position = Convert(marker.Position);
                var imagePosX = position.X - (markerSize / 2);
                var imagePosY = position.Y;
                var centeringTextOffset = PdfDrawingHelper.GetCenteringTextOffset(marker.Description,
                    TextMeter,
                    _exportConfig.PdfFontSize);
                // The same -9 offset goes to both the background and the text object, so the
                // description and its backdrop stay aligned relative to the marker position.
                var verticalTextOffset = -9d;
                var text = PdfDrawingHelper.GetCorrectedTextPosition(position, marker.Description, TextMeter);

                // An empty description gets no background, but the text object is still appended.
                if (!string.IsNullOrEmpty(marker.Description))
                {
                    AddTextBackGround(text, marker.Description, imageContent, verticalTextOffset, _exportConfig);
                }

                imageContent.Content.AppendImage(elementName, imagePosX, imagePosY,
                    markerSize, DrawingContext.MarkerHeight);
                imageContent.Content.AppendText(PdfDrawingHelper.GetTextObject(position, 0, marker.Description, centeringTextOffset,
                                                                          verticalTextOffset, _exportConfig));
            }
        }

        /// <summary>
        /// For every label a background box is drawn first and the centred text is appended after
        /// it, so the text is painted over its backdrop.
        /// </summary>
        public void AddText(Sketch sketch, FixedContent imageContent)
        {
            foreach (var label in sketch.Labels)
            {
                var position = Convert(label.Position);
                var text = PdfDrawingHelper.GetCorrectedTextPosition(position, label.LabelText, TextMeter);

                AddTextBackGround(text, label.LabelText, imageContent, 0, _exportConfig);
                var centeringTextOffset = PdfDrawingHelper.GetCenteringTextOffset(label.LabelText, TextMeter, _exportConfig.PdfFontSize);
                imageContent.Content.AppendText(PdfDrawingHelper.GetTextObject(position, 0, label.LabelText, centeringTextOffset, 0, _exportConfig));
            }
        }

        /// <summary>
        /// The block is sized to the limit box. Translating by the negative minimum moves the box's
        /// lower corner to the block origin, so with MinX = -25 the photo starts 25 units in and
        /// content left of the photo stays visible.
        /// </summary>
        private FixedContent GetFixedContentWithImage(string fixedContentName, string imageName, Image photo)
        {
            var widthPhoto = photo.Width * DrawingContext.ScalingFactor;
            var heightPhoto = photo.Height * DrawingContext.ScalingFactor;
            var boundaryContent = new Boundary(0, 0, LimitBox.Width,
                LimitBox.Height, BoundaryUnits.Point);   

            var imageContent = new FixedContent(fixedContentName, boundaryContent);
            // Initial colours: black fill and white stroke, in effect until the first drawing call
            // changes them.
            imageContent.Content.SetDeviceNonStrokingColor(0, 0, 0);
            imageContent.Content.SetDeviceStrokingColor(1, 1, 1);
            imageContent.Content.SetTranslation(-LimitBox.MinX, -LimitBox.MinY);
            imageContent.Content.AppendImage(imageName, 0, 0, widthPhoto, heightPhoto);
            PdfResourceManager.RegisterResource(photo);
            return imageContent;
        }

        /// <summary>
        /// Lines of open polygons get a dark outline so they stand out against the photo; lines of
        /// closed polygons are drawn plain over their half-transparent fill.
        /// </summary>
        private void DrawSketchLines(Sketch sketch, FixedContent imageContent)
        {
            foreach (var polygon in sketch.Polygons)
            {
                foreach (var line in polygon.PolyLines)
                {
                    if (!polygon.IsClosed)
                    {
                        DrawContrastedLine(imageContent, line);
                    }
                    else
                    {
                        DrawAreaLine(imageContent, line);
                    }
                }
            }
        }

        /// <summary>
        /// polygonIndex starts at 1 and lineIndex at 0, and lineIndex advances for every line,
        /// measured or not, so a line's name reflects its position within the polygon even when
        /// earlier lines have no label.
        /// </summary>
        private void DrawLabels(Sketch sketch, FixedContent imageContent)
        {
            var polygonIndex = 1;
            foreach (var polygon in sketch.Polygons)
            {
                var lineIndex = 0;
                // The winding direction is computed once per polygon and decides which side of
                // each line its label is aligned to.
                var polygonDirection = polygon.GetPolygonDirection(_coordinateConverter);

                // The circumference label requires a measured, closed polygon and the config
                // switch; distance labels below depend only on the line being measured and their
                // own switch.
                if (polygon.IsMeasured && polygon.IsClosed && _exportConfig.ShowCircumferenceLabels)
                {
                    AppendTextToPolygon(imageContent, polygon, polygonDirection);
                }

                foreach (var line in polygon.PolyLines)
                {
                    if (line.IsMeasured && _exportConfig.ShowDistanceLabels)
                    {
                        AppendText(imageContent, line, lineIndex, polygonIndex, polygonDirection);
                    }
                    lineIndex++;
                }

                polygonIndex++;
            }
        }

        /// <summary>
        /// The label text object is built first so its text can size the background, which is
        /// painted before the text itself.
        /// </summary>
        private void AppendText(FixedContent imageContent,
            SketchLine line, int lineIndex, int polygonIndex, EPolygonDirection direction)
        {
            var text = GetLineText(line, lineIndex, polygonIndex, direction);
            AddLineTextBackGround(Convert(line.StartPoint), Convert(line.EndPoint), text.Text, direction, imageContent, _exportConfig);
            imageContent.Content.AppendText(text);
        }

        /// <summary>
        /// A polygon whose vertices enclose no area has no centroid and gets no circumference
        /// label.
        /// </summary>
        private void AppendTextToPolygon(FixedContent imageContent,
            SketchPolygon polygon, EPolygonDirection direction)
        {
            var centroidPoint = GetCentroid(polygon.GetVertices(_coordinateConverter));
            if (centroidPoint == null)
            {
                return;
            }

            var text = GetPolygonText(polygon, direction, _exportConfig);
            var centroid = Convert(centroidPoint);
            AddLineTextBackGround(centroid, centroid, text.Text, direction, imageContent, _exportConfig);
            imageContent.Content.AppendText(text);
        }

        /// <summary>
        /// Draws the line twice: black at 1.2 times the width, then its own colour at 0.8 times on
        /// top. For width 2 that is 2.4 then 1.6, leaving a black rim of 0.4 on each side.
        /// </summary>
        private void DrawContrastedLine(FixedContent imageContent, SketchLine line)
        {
            var lineWidth = LineStyleHelper.CalcLineWidth(line.LineStyle.LineThickness);
            var lineStrokeColor = LineStyleHelper.GetColorArray(line.LineStyle.LineColor.TryGetIntColor());

            imageContent.Content.SetDeviceStrokingColor(0, 0, 0);
            imageContent.Content.SetLineWidth(lineWidth * 1.2);

            DrawLine(imageContent, line);

            imageContent.Content.SetDeviceStrokingColor(lineStrokeColor);
            imageContent.Content.SetLineWidth(lineWidth * 0.8);

            DrawLine(imageContent, line);
        }

        private void DrawAreaLine(FixedContent imageContent, SketchLine line)
        {
            var lineWidth = LineStyleHelper.CalcLineWidth(line.LineStyle.LineThickness);
            var lineStrokeColor = LineStyleHelper.GetColorArray(line.LineStyle.LineColor.TryGetIntColor());

            imageContent.Content.SetDeviceStrokingColor(lineStrokeColor);
            imageContent.Content.SetLineWidth(lineWidth);

            DrawLine(imageContent, line);
        }

        /// <summary>
        /// Each line is a separate two-point path from the scaled start to the scaled end.
        /// </summary>
        private void DrawLine(FixedContent imageContent, SketchLine line)
        {
            var start = Convert(line.StartPoint);
            var end = Convert(line.EndPoint);
            var path = new Path(start.X, start.Y);

            AddToPath(end, path);

            // Projecting square caps extend each stroke by half its width past both ends, so
            // separately drawn neighbouring lines meet at corners without a notch.
            imageContent.Content.SetLineCapStyle(LineCapStyle.ProjectingSquare);
            imageContent.Content.FillAndStrokePath(path, FillRule.NonZero);
        }

        /// <summary>
        /// Registers a graphics state named "gs01" with opaque strokes and 0.5 fill alpha; only
        /// closed polygons get a filled area.
        /// </summary>
        private void DrawSketchAreas(Sketch sketch, FixedContent imageContent)
        {
            var graphicsState = new GraphicsState("gs01")
                                    {
                                        CurrentStrokingAlpha = 1,
                                        CurrentNonStrokingAlpha = 0.5 // opacity
                                    };

            PdfContext.ResourceManager.RegisterResource(graphicsState);

            foreach (var sketchPolygon in sketch.Polygons)
            {
                if (sketchPolygon.IsClosed)
                {
                    DrawAreaFromVertices(ConvertPolygonToList(sketchPolygon), imageContent, 0, 0.8);
                }
            }
        }

        /// <summary>
        /// Free sketch points are drawn first, then the polygon vertices that the helper gathers
        /// from the sketch.
        /// </summary>
        private void DrawSketchPoints(Sketch sketch, FixedContent drawing)
        {
            foreach (var sketchPoint in sketch.Points)
            {
                DrawSketchPoint(drawing, sketchPoint);
            }

            foreach (var vertex in PdfDrawingHelper.GetVertices(sketch))
            {
                DrawSketchPoint(drawing, vertex);
            }
        }

        private void DrawSketchPoint(FixedContent drawing, SketchPoint sketchPoint)
        {
            var point2D = Convert(sketchPoint);
            var pointStyle = sketchPoint.PointStyle;

            DrawPoint(drawing, point2D, pointStyle);
        }

        /// <summary>
        /// Each point is a circle of DrawingContext.PointRadius around the scaled position, stroked
        /// and filled in the point's own colour.
        /// </summary>
        private void DrawPoint(FixedContent drawing, Point2D point2D, SketchPointStyle pointStyle)
        {
            var path = PdfDrawingHelper.DrawCirclePath(DrawingContext.PointRadius, point2D);

            var strokeColor = LineStyleHelper.GetColorArray(pointStyle.PointColor.TryGetIntColor());

            drawing.Content.SetDeviceStrokingColor(strokeColor);
            drawing.Content.SetDeviceNonStrokingColor(strokeColor);
            drawing.Content.FillAndStrokePath(path, FillRule.NonZero);
        }

        private void SetDefaultDrawingStyle(FixedContent drawing)
        {
            drawing.Content.SetDeviceStrokingColor(new[] { LineStyleHelper.Black });
            drawing.Content.SetDeviceNonStrokingColor(new[] { LineStyleHelper.Black });
        }

        /// <summary>
        /// Builds text of the form "&lt;line name&gt; = &lt;measurement&gt;" and aligns it along
        /// the scaled start-to-end segment on the side given by the direction, with an offset of 5.
        /// </summary>
        private TextObject GetLineText(SketchLine line, int lineIndex, int polygonIndex, EPolygonDirection direction)
        {
            var lineName = PdfItemNumberingHelper.GetNameFromIndex(lineIndex, polygonIndex);
            var messurementText = MeasurementLabelHelper.GetMeasurementText(NumberLocalization, line, double.NaN, _isSketchScaled, true);


            var text = lineName + " = " + messurementText; //No non-breaking space in PDF

            var start = Convert(line.StartPoint);
            var end = Convert(line.EndPoint);

            return PdfDrawingHelper.GetAlignedTextObject(start, end, text, direction, 5,TextMeter, _exportConfig);
        }

        /// <summary>
        /// Shoelace centroid in world coordinates. Each vertex i is paired with the previous one j,
        /// starting with the last, and the cross products sum to twice the signed area. Example:
        /// for the square (0,0),(1,0),(1,1),(0,1) the area sum is -2 and both coordinate sums are
        /// -3; dividing by -2 * 3 gives (0.5, 0.5). The sign cancels, so vertex order does not
        /// matter.
        /// </summary>
        private SketchPoint GetCentroid(IList<World2DPoint> poly)
        {
            float accumulatedArea = 0.0f;
            float centerX = 0.0f;
            float centerY = 0.0f;

            for (int i = 0, j = poly.Count - 1; i < poly.Count; j = i++)
            {
                float temp = (float)(poly[i].X * poly[j].Y - poly[j].X * poly[i].Y);
                accumulatedArea += temp;
                centerX += (float)((poly[i].X + poly[j].X) * temp);
                centerY += (float)((poly[i].Y + poly[j].Y) * temp);
            }

            // An empty list, a single point or collinear vertices all give a near-zero area sum
            // and therefore null.
            if (Math.Abs(accumulatedArea) < 1E-7f)
            {
                return null;  // Avoid division by zero
            }

            // The coordinate sums must be divided by six times the area; the sum already holds
            // twice the area, so multiplying it by 3 completes the divisor.
            accumulatedArea *= 3f;
            return new SketchPoint(centerX / accumulatedArea, centerY / accumulatedArea, 0);
        }

        /// <summary>
        /// Convenience overload using the default export configuration.
        /// </summary>
        private TextObject GetPolygonText(SketchPolygon polygon, EPolygonDirection direction)
        {
            return GetPolygonText(polygon, direction, ExportConfig.Default);
        }

        /// <summary>
        /// Text is "c = &lt;circumference&gt;"; start and end are both the centroid, so the label
        /// is aligned at the polygon's centre rather than along an edge.
        /// </summary>
        private TextObject GetPolygonText(SketchPolygon polygon, EPolygonDirection direction, ExportConfig exportConfig)
        {
            var polygonName = CircumferenceSymbol;
            var messurementText = MeasurementLabelHelper.GetPolygonMeasurementText(NumberLocalization, 
                                                                                polygon, double.NaN, _isSketchScaled, true);

            var text = polygonName + " = " + messurementText;    // No non-breaking space in PDF

            var start = Convert(GetCentroid(polygon.GetVertices(_coordinateConverter)));
            var end = Convert(GetCentroid(polygon.GetVertices(_coordinateConverter)));

            return PdfDrawingHelper.GetAlignedTextObject(start, end, text, direction, 5, TextMeter, exportConfig);
        }

        /// <summary>
        /// Adds spacing before the table; the table factory receives this exporter and the icon map
        /// filled by the constructor.
        /// </summary>
        private void AddMeasurementTable(Sketch sketch)
        {
            AddSpace();
            var tableFactorySketchOnPhoto = new TableFactorySketchOnPhoto(TextLocalization, NumberLocalization, this, PdfResourceManager, _itemSymbolByType, _calculatorFactory, Logger);
            tableFactorySketchOnPhoto.CreateSketchTable(sketch);
        }

        /// <summary>
        /// The marker icon is shared by areas and lines, and line distances and element middle
        /// points both use the distance icon.
        /// </summary>
        public void LoadDistoItemSymbolsForSketch()
        {
            _itemSymbolByType.Add(GetKey(SketchType.Area, SketchMeasureType.Area), "ic_area.png");
            _itemSymbolByType.Add(GetKey(SketchType.Area, SketchMeasureType.Distance), "ic_area_length.png");
            _itemSymbolByType.Add(GetKey(SketchType.Area, SketchMeasureType.Marker), "marker.png");
            _itemSymbolByType.Add(GetKey(SketchType.Line, SketchMeasureType.Circumference), "ic_circumference.png");
            _itemSymbolByType.Add(GetKey(SketchType.Line, SketchMeasureType.Distance), "ic_dist.png");
            _itemSymbolByType.Add(GetKey(SketchType.Line, SketchMeasureType.Marker), "marker.png");
            _itemSymbolByType.Add(GetKey(SketchType.Line, SketchMeasureType.Label), "ic_label.png");
            _itemSymbolByType.Add(GetKey(SketchType.Line, SketchMeasureType.ElementMiddlePoint), "ic_dist.png");
        }

        /// <summary>
        /// Conversion is a pure scale by the shared factor, with no offset and no axis flip;
        /// placement comes from the content translation.
        /// </summary>
        private Point2D Convert(SketchPoint point)
        {
            return new Point2D(point.X * DrawingContext.ScalingFactor, point.Y * DrawingContext.ScalingFactor);
        }


        private Point2D Convert(World2DPoint point)
        {
            return new Point2D(point.X * DrawingContext.ScalingFactor, point.Y * DrawingContext.ScalingFactor);
        }



        /// <summary>
        /// Takes the vertices through the stored coordinate converter and scales each one, so the
        /// report methods must have set the converter before this is called.
        /// </summary>
        public List<Point2D> ConvertPolygonToList(SketchPolygon polygon)
        {
            return polygon.GetVertices(_coordinateConverter).Select(Convert).ToList();
        }
    }
}
