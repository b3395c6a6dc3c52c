/*
 * Builds the PDF pages for photo scenes. Each scene gets a title row, an optional GPS location
 * row, its photo scaled into a fixed-content block with drawings laid over it, and then either a
 * measurement table or a page break. The image must be added before any overlay is drawn, because
 * GetFixedContentWithImage creates the _converter that maps scene coordinates onto the scaled
 * picture. Every line, area, marker and label is placed through that converter. When scene lines
 * are exported, the shared config's font size is first reset to the default if any label polygon
 * collides. Areas, lines, label polygons, markers and free labels are then drawn in that order,
 * with model lines last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Apitron.PDF.Kit;
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Apitron.PDF.Kit.FlowLayout;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.FlowLayout.Navigation;
using Apitron.PDF.Kit.Styles;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Disto;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Service.PdfExport.Helpers.LabelCollisionDetection;
using Zalvalix.Service.PdfExport.Pdf.Common;
using Zalvalix.Service.PdfExport.Pdf.Drawing;
using Zalvalix.Service.PdfExport.Pdf.Tables;
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;
using Image = Apitron.PDF.Kit.FixedLayout.Resources.XObjects.Image;
using Path = Apitron.PDF.Kit.FixedLayout.Content.Path;

namespace Zalvalix.Service.PdfExport.Pdf
{
    public class PdfSceneExporter : PdfExporterBase
    {
        /// <summary>
        /// Maps the keys built by GetKey to icon file names. It is filled once in the constructor
        /// and handed to TableFactoryScene for the measurement table.
        /// </summary>
        private readonly Dictionary<string, string> _itemSymbolByType;
        private const int MaxSceneHeight = 3700;
        /// <summary>
        /// Upper bound in points for the scaled picture height. ScaleImage keeps lowering the scale
        /// factor until the height falls below it.
        /// </summary>
        private const int MaxScaledSceneHeight = 430;
        private readonly double _textSize = 10;
        /// <summary>
        /// Recreated by every GetFixedContentWithImage call and holds that image's scale factor and
        /// scaled height. Every draw for a scene must therefore follow the AddImage call of that
        /// same scene.
        /// </summary>
        private SceneItemConverter _converter;
        /// <summary>
        /// Supplies the font size used by the label helpers. The collision check overwrites its
        /// PdfFontSize, so that change persists into later scenes exported with this instance.
        /// </summary>
        private ExportConfig _exportConfig;

        /// <summary>
        /// The icon size and the gap after it add up to the width of the first column in the icon
        /// title grid.
        /// </summary>
        private double _titelIconSize = 23.40208;
        private double _titelIconToTextMargin = 3;

        public PdfSceneExporter(IBasicTextLocalization textLocalization,
                                IBasicNumberLocalization numberLocalization,
                                IExportGeoProvider geoProvider,
                                DrawingContext context,
                                PdfContext pdfContext,
                                ExportConfig exportConfig,
                                ILogger logger)
            : base(textLocalization, numberLocalization, geoProvider, context, pdfContext, logger)
        {
            _exportConfig = exportConfig;
            // The symbol map must exist before LoadDistoItemSymbolsForScene adds entries to it.
            _itemSymbolByType = new Dictionary<string, string>();
            LoadDistoItemSymbolsForScene();
        }

        #region Reality Capture Report

        /// <summary>
        /// Single-scene variant: a title without an icon, the image under scene index 1 and
        /// placeholder 0, and a table without a forced page break. No location row is added.
        /// </summary>
        internal void GetRealityCaptureReport(Scene scene, JpgImage picture, ExportConfig exportConfig)
        {
            AddRealityCapturePageTitle(scene.Name);
            AddRealityCaptureImage(scene, picture, 1, 0, exportConfig);
            AddRealityCaptureMeasurementTable(scene, false, exportConfig);
        }

        private void AddRealityCaptureLocation(Scene scene)
        {
            // Location comes from the scene's own metadata. When it is empty, nothing is added to
            // the document and only an error entry is logged.
            LocationData location = MetaDataHelper.GetLocation(scene.MetaData);
            if (!location.IsEmpty) {
                Section pageSection = SetUpPageSectionForRealityCapture();

                var grid = GetTwoColumnGrid();
                GeoLocation geoLocation = new GeoLocation() { Longitude = location.Longitude, Latitude = location.Latitude };
                // The coordinates become a clickable link, and the grid row count passed to the
                // separator is 1.
                AddGpsLocationToGrid(grid, "export.pdf.gps_location", GetLocationString(geoLocation), GetLocationLink(geoLocation), 1, _textSize);
                pageSection.Add(grid);
                Document.Add(pageSection);
            } else {
                Logger?.LogError(" Info: No Location Data available: Location Update needed while exporting sketch!");
            }
        }

        /// <summary>
        /// Adds one grid row of label, separator and blue linked coordinate text, using the given
        /// font size for the whole row.
        /// </summary>
        protected void AddGpsLocationToGrid(Grid grid, string labelKey, string coordinates, string link, int rowAmount, double fontSize)
        {
            var textblock = GetLabelBlock(labelKey);
            var separatorblock = GetSeparatorBlock(rowAmount);
            var locationCooridnatesBlock = GetTextBlock(coordinates);
            locationCooridnatesBlock.Color = RgbColors.Blue;
            locationCooridnatesBlock.Link = new LinkUri(link);

            grid.Add(new GridRow(textblock, separatorblock, locationCooridnatesBlock) { Font = CustomFontStyle(fontSize) });
        }

        /// <summary>
        /// Same as a normal page section but with zero padding, so the grid lines up with the image
        /// below it.
        /// </summary>
        private Section SetUpPageSectionForRealityCapture()
        {
            var pageSection = GetPageSection();
            pageSection.Padding = new Thickness(0);
            return pageSection;
        }
        #endregion

        /// <summary>
        /// Adds a Scene to the PDF-Document with title at the current context.
        /// </summary>
        /// <param name="scene">The scene to add</param>
        /// <param name="picture">The image to add</param>
        /// <param name="sceneIndex">the number of the scene</param>
        internal void AddRealityCaptureToDocument(Scene scene, JpgImage picture, int sceneIndex, int placeholderIndex, DistoFile distoFile, ExportConfig exportConfig)
        {
            // Each step appends to Document in turn, so this order is the visual order on the
            // page: title, location, image with overlays, then table.
            AddRealityCapturePageTitle(scene.Name, sceneIndex, placeholderIndex, distoFile);
            AddRealityCaptureLocation(scene);
            AddRealityCaptureImage(scene, picture, sceneIndex, placeholderIndex, exportConfig);
            AddRealityCaptureMeasurementTable(scene, true, exportConfig);
            Logger?.LogInformation($"Add Scene #{sceneIndex} complete!");
        }

        /// <summary>
        /// Preview variant: the bitmap is placed without any overlays. A table-safe page break is
        /// added after the table call whether or not a table was made.
        /// </summary>
        internal void AddScenePreviewToDocument(Scene scene, byte[] bitmap, int sceneIndex, int placeholderIndex, ExportConfig exportConfig)
        {
            AddRealityCapturePageTitle(scene.Name, sceneIndex, placeholderIndex);
            AddPreviewImage(bitmap, sceneIndex, placeholderIndex, scene.PictureOrientation);
            AddRealityCaptureMeasurementTable(scene, true, exportConfig);
            //table safe page break
            AddTableSafePageBreak();
            Logger?.LogInformation($"Add Scene #{sceneIndex} complete!");
        }

        private void AddRealityCapturePageTitle(string sceneName)
        {
            var titelBlock = GetTitelSection(sceneName);
            var grid = CreateTitel(titelBlock);
            Document.Add(grid);
        }

        private void AddRealityCapturePageTitle(string sceneName, int sceneIndex, int placeholderIndex)
        {
            var titelBlock = GetTitelSection(sceneName);
            var grid = CreateTitel(titelBlock);
            Document.Add(grid);
        }

        private void AddRealityCapturePageTitle(string sceneName, int sceneIndex, int placeholderIndex, DistoFile distoFile)
        {
            // A 12-point margin is used when the file metadata has no location, and 0 otherwise.
            // The same value goes on the icon, the title block and the grid.
            float margin = MetaDataHelper.GetLocation(distoFile.ContentMetaData).IsEmpty ? 12 : 0;
            var iconSection = GetIconSection(sceneIndex, placeholderIndex);
            iconSection.Margin = new Thickness(0, 0, 0, margin);
            var titelBlock = GetTitelSection(sceneName);
            titelBlock.Margin = new Thickness(0, 0, 0, margin);
            var grid = CreateTitelWithIcon(iconSection, titelBlock);
            grid.Margin = new Thickness(0, 0, 0, margin);
            Document.Add(grid);
        }

        private Section GetIconSection(int sceneIndex, int placeHolderIndex)
        {
            // Builds and registers the icon content first, so the ContentReference can resolve its
            // name.
            var titleReferenceName = GetTitleIcon(sceneIndex, placeHolderIndex);
            var titleReferenceNameCell = new ContentReference(titleReferenceName);
            var section = new Section(titleReferenceNameCell) { Class = "TitleIconStyle" };
            return section;
        }

        private string GetTitleIcon(int sceneIndex, int placeholderIndex)
        {
            // The resource name combines both indices. The box is icon size plus gap wide and icon
            // size high, leaving room to the right of the icon.
            string titleReferenceName = $"SceneTitleIcon{sceneIndex}{placeholderIndex}";
            FixedContent fixedContent = new FixedContent(titleReferenceName, new Boundary(_titelIconSize + _titelIconToTextMargin, _titelIconSize));
            string imageReference = "ic_scene_marker.png";
            string imageName = "sceneTitleImage";
            // Registers the marker picture at the icon height and returns the matching width
            // through iconWidth, which is then used for drawing and for placing the numbers.
            MarkerDrawer.RegisterImage(imageReference, imageName, out double iconWidth, _titelIconSize, PdfResourceManager, Logger);

            fixedContent.Content.AppendImage(imageName, 0, 0, iconWidth, _titelIconSize);

            AddNumbers(fixedContent, sceneIndex, placeholderIndex, iconWidth);

            PdfResourceManager.RegisterResource(fixedContent);
            return titleReferenceName;
        }

        /// <summary>
        /// The placeholder index is always drawn on the icon, while the scene count is drawn only
        /// when sceneIndex is not zero.
        /// </summary>
        private void AddNumbers(FixedContent icon, int sceneIndex, int placeholderIndex, double iconWidth)
        {
            MarkerDrawer.AddPlaceIndex(icon, placeholderIndex, iconWidth, Point2D.Origin);
            if (sceneIndex == 0) return;
            MarkerDrawer.AddNumberOfScenes(icon, sceneIndex, iconWidth, Point2D.Origin);
        }

        private Section GetTitelSection(string sceneName)
        {
            // The localized title template receives the scene name as its argument.
            string titleText = TextLocalization.GetLocalizedText("export.pdf.reality_capture_title", sceneName);
            return GetTitleSection(titleText);
        }

        private Grid CreateTitelWithIcon(Section iconSection, Section titelBlock)
        {
            // The first column is fixed to icon plus gap, and the second column takes the
            // remaining width for the title text.
            var grid = new Grid(Length.FromPoints(_titelIconSize + _titelIconToTextMargin), Length.Auto) { Class = "TitelGridStyle" };
            var titelRow = new GridRow(iconSection, titelBlock);
            grid.Add(titelRow);
            return grid;
        }

        private Grid CreateTitel(Section titelBlock)
        {
            var grid = new Grid(Length.Auto) { Class = "TitelGridStyle" };
            var titelRow = new GridRow(titelBlock);
            grid.Add(titelRow);
            return grid;
        }

        private void AddPreviewImage(byte[] bitmap, int sceneIndex, int placeholderIndex, SceneOrientation sceneOrientation)
        {
            // A missing bitmap puts a localized warning in place of the picture.
            if (bitmap == null) {
                AddErrorMessageTextBlock();
                return;
            } else {
                AddImage(bitmap, sceneIndex, placeholderIndex, sceneOrientation);
            }
        }

        private void AddRealityCaptureImage(Scene scene, JpgImage picture, int sceneIndex, int placeholderIndex, ExportConfig exportConfig)
        {
            // Without a picture, only the warning is added and no overlays are drawn, because no
            // converter exists for this scene.
            if (picture == null) {
                AddErrorMessageTextBlock();
                return;
            }
            FixedContent scaledImageContent = AddImage(picture.Data, sceneIndex, placeholderIndex, scene.PictureOrientation);
            // The area graphic state is defined after the image is registered and before any
            // surfaces are drawn.
            DefineAreaGraphicState();
            if (exportConfig.ExportSceneLines) {
                // Must run before the drawing calls, because they all read
                // _exportConfig.PdfFontSize.
                _exportConfig.PdfFontSize = CheckForCollisionResolution(scene, scaledImageContent);
                DrawSceneAreas(scene, scaledImageContent);
                DrawSceneLines(scene, scaledImageContent);
                DrawScenePolygons(scene, scaledImageContent);
                DrawMarkers(scene, scaledImageContent);
                AddText(scene, scaledImageContent);
            }
            if (exportConfig.ExportModelLines) {
                DrawModelLines(scene, scaledImageContent);
            }
        }

        /// <summary>
        /// Builds the label polygons for every scene line and every area edge without drawing them.
        /// If any polygon reports a colliding polygon, the default font size is returned, otherwise
        /// the configured size is kept. The detector's LabelPolygons are cleared so that the
        /// entries registered here do not remain when DrawScenePolygons builds them again.
        /// </summary>
        private PdfFontSizes CheckForCollisionResolution(Scene scene, FixedContent imageContent)
        {
            var polygons = GetLabelPolygonContainerForLines(scene);
            polygons = GetLabelPolygonContainerForAreas(scene, imageContent, polygons);
            var anyCollision = polygons.Any(polygon => polygon.CollidingPolygons.Count > 0);
            LabelCollisionDetector.LabelPolygons.Clear();
            if (anyCollision) {
                return PdfFontSizes.Default;
            }
            return _exportConfig.PdfFontSize;
        }

        /// <summary>
        /// Appends the edge labels of each area into the list passed in and returns that same list.
        /// Areas are numbered by their position in scene.Areas.
        /// </summary>
        private List<LabelPolygonContainer> GetLabelPolygonContainerForAreas(Scene scene, FixedContent imageContent, List<LabelPolygonContainer> polygons)
        {
            int areaIndex = 0;
            foreach (var area in scene.Areas) {
                PrintSceneAreaText(area, areaIndex, imageContent, polygons);
                areaIndex++;
            }
            return polygons;
        }

        /// <summary>
        /// Each model line is drawn and then labelled, with its position in ModelLines as the line
        /// name and no area prefix.
        /// </summary>
        private void DrawModelLines(Scene scene, FixedContent imageContent)
        {
            var lineIndex = 0;
            foreach (var line in scene.ModelLines) {
                DrawContrastedModelLine(imageContent, line);

                AddMeasurementTextObject(line, lineIndex, imageContent);
                lineIndex++;
            }
        }

        private void DrawSceneLines(Scene scene, FixedContent imageContent)
        {
            foreach (var line in scene.Lines) {
                DrawContrastedSceneLine(imageContent, line);
            }
        }

        /// <summary>
        /// Rebuilds the line and area label polygons, draws each polygon's outline with the
        /// opposite pair of values to DrawAreaSurface's (0, 0.8), and then appends its text. The
        /// text is built with the current _exportConfig, so the font size chosen by the collision
        /// check applies here.
        /// </summary>
        private void DrawScenePolygons(Scene scene, FixedContent imageContent)
        {
            var polygons = GetLabelPolygonContainerForLines(scene);
            polygons = GetLabelPolygonContainerForAreas(scene, imageContent, polygons);
            foreach (var polygon in polygons) {
                DrawAreaFromVertices(polygon.Vertices, imageContent, 0.6, 0);
                polygon.CreateTextObject(TextMeter, _exportConfig);
                imageContent.Content.AppendText(polygon.TextLineObject);
            }
        }

        /// <summary>
        /// For each scene line, computes its label text, its converted endpoints, and a clockwise
        /// text bounding box with rotation. ResolveLabelCollision then adds the result to the list.
        /// Lines get -1 as area index.
        /// </summary>
        private List<LabelPolygonContainer> GetLabelPolygonContainerForLines(Scene scene)
        {
            var lineIndex = 0;
            var polygons = new List<LabelPolygonContainer>();
            foreach (var line in scene.Lines) {
                var lineText = GetLineText(line, -1, lineIndex);

                var startPoint = _converter.Convert(line.StartPoint);
                var endPoint = _converter.Convert(line.EndPoint);
                var boundingBox = PdfDrawingHelper.GetLineTextBox(startPoint, endPoint, lineText, EPolygonDirection.Clockwise, TextMeter, out var rotation, _exportConfig);
                ResolveLabelCollision(boundingBox, lineText, startPoint, endPoint, rotation, polygons, _exportConfig);
                lineIndex++;
            }

            return polygons;
        }

        /// <summary>
        /// Both resource names include the scene and placeholder indices, so images from different
        /// scenes get separate names. The content is registered and referenced in the document flow
        /// before it is returned for drawing.
        /// </summary>
        private FixedContent AddImage(byte[] bitmap, int sceneIndex, int placeholderIndex, SceneOrientation sceneOrientation)
        {
            string fixedContentName = $"RealityCaptureImageContent {sceneIndex} {placeholderIndex}";
            string imageName = $"RealityCapturePicture{sceneIndex} {placeholderIndex}";
            FixedContent scaledImageContent = GetFixedContentWithImage(fixedContentName, imageName, bitmap, sceneOrientation);
            PdfResourceManager.RegisterResource(scaledImageContent);

            Document.Add(new ContentReference(fixedContentName));

            return scaledImageContent;
        }

        private void AddErrorMessageTextBlock()
        {
            var errorTextBlock = new TextBlock(TextLocalization.GetLocalizedText("export.pdf.error_loading_image"));
            var section = new Section(errorTextBlock) { Class = "WarningMessageStyle" };
            Document.Add(section);
        }

        /// <summary>
        /// Chooses a base value for GetImageScalingFactor: 0.12 when the image is at least 3700
        /// high or in a reversed orientation, and 1.5 otherwise. ScaleImage then caps the result.
        /// </summary>
        private FixedContent GetFixedContentWithImage(string fixedContentName, string imageName, byte[] picture, SceneOrientation orientation)
        {
            Stream imageStream = new MemoryStream(picture);
            Image image = new Image(imageName, imageStream, 0);
            double scalingFactor;
            const int maxHeight = 3700;

            // images in flip mode have too much height because of the metadata text inside of the picture return 0.12 here instead of 1.5
            if (image.Height >= maxHeight || orientation == SceneOrientation.ReverseLandscape
                || orientation == SceneOrientation.ReversePortrait) {
                scalingFactor = PdfResourceHelper.GetImageScalingFactor(image, 0.12);
            } else {
                scalingFactor = PdfResourceHelper.GetImageScalingFactor(image, 1.5);
            }
            ScaleImage(image, ref scalingFactor, out double scaledImageWidth, out double scaledImageHeight);
            // The converter gets the final, possibly reduced factor and height, so overlay
            // coordinates match the picture as placed.
            _converter = new SceneItemConverter(scalingFactor, scaledImageHeight);
            Boundary imageBoundary = new Boundary(0, 0, scaledImageWidth, scaledImageHeight);
            FixedContent fixedContent = new FixedContent(fixedContentName, imageBoundary);
            // Colour components here are on the 0 to 1 scale: black for fills and white for
            // strokes, set before the image is appended.
            fixedContent.Content.SetDeviceNonStrokingColor(new double[] { 0, 0, 0 });
            fixedContent.Content.SetDeviceStrokingColor(new double[] { 1, 1, 1 });
            fixedContent.Content.AppendImage(imageName, 0, 0, scaledImageWidth, scaledImageHeight);
            PdfResourceManager.RegisterResource(image);
            return fixedContent;
        }

        /// <summary>
        /// If the first scaled height reaches 430, the factor drops to 0.12 and then decreases in
        /// steps of 0.01. For example, a 4000-high image gives 480 at 0.12, 440 at 0.11 and 400 at
        /// 0.10, where the loop stops. The ref parameter returns that final factor.
        /// </summary>
        private static void ScaleImage(Image image, ref double scaleFactor, out double scaledImageWidth, out double scaledImageHeight)
        {
            scaledImageWidth = image.Width * scaleFactor;
            scaledImageHeight = image.Height * scaleFactor;
            if (scaledImageHeight >= MaxScaledSceneHeight) {
                scaleFactor = 0.12;
                scaledImageWidth = image.Width * scaleFactor;
                scaledImageHeight = image.Height * scaleFactor;

                while (scaledImageHeight >= MaxScaledSceneHeight) {
                    scaleFactor -= 0.01;
                    scaledImageWidth = image.Width * scaleFactor;
                    scaledImageHeight = image.Height * scaleFactor;
                }
            }
        }

        /// <summary>
        /// The wide outer stroke is drawn first and the narrow inner stroke on top. This leaves a
        /// (1.2 - 0.8) / 2 = 0.2 point dark rim on each side.
        /// </summary>
        private void DrawContrastedModelLine(FixedContent imageContent, ModelLine line)
        {
            imageContent.Content.SetDeviceStrokingColor(new double[] { 0, 0, 0 }); // Black chasis
            imageContent.Content.SetLineWidth(1.2);
            DrawLine(imageContent, line);
            imageContent.Content.SetDeviceStrokingColor(new double[] { 204, 0, 0 }); // red for inner line
            imageContent.Content.SetLineWidth(0.8);
            DrawLine(imageContent, line);
        }

        /// <summary>
        /// Same two-pass stroke as model lines, so scene lines show a white core with a dark rim.
        /// </summary>
        private void DrawContrastedSceneLine(FixedContent imageContent, SceneLine line)
        {
            imageContent.Content.SetDeviceStrokingColor(new double[] { 0, 0, 0 }); // Black chasis
            imageContent.Content.SetLineWidth(1.2);
            DrawLine(imageContent, line);
            imageContent.Content.SetDeviceStrokingColor(new double[] { 1, 1, 1 }); // White for inner line
            imageContent.Content.SetLineWidth(0.8);
            DrawLine(imageContent, line);
        }

        private void DrawLine(FixedContent imageContent, ModelLine line)
        {
            Point2D startPoint = _converter.Convert(line.StartPoint);
            Point2D endPoint = _converter.Convert(line.EndPoint);
            AddLineToImageContent(imageContent, startPoint, endPoint);
        }

        /// <summary>
        /// A one-segment path. The projecting square cap extends each end by half the line width,
        /// 0.6 for the outer pass and 0.4 for the inner, so the rim also shows at the ends. A
        /// two-point path encloses no area, so only the stroke is visible. The cap style stays set
        /// on the content for later drawing.
        /// </summary>
        private void AddLineToImageContent(FixedContent imageContent, Point2D startPoint, Point2D endPoint)
        {
            Path path = new Path(startPoint.X, startPoint.Y);
            AddToPath(endPoint, path);
            imageContent.Content.SetLineCapStyle(LineCapStyle.ProjectingSquare);
            imageContent.Content.FillAndStrokePath(path, FillRule.NonZero);
        }

        private void DrawLine(FixedContent imageContent, SceneLine line)
        {
            Point2D startPoint = _converter.Convert(line.StartPoint);
            Point2D endPoint = _converter.Convert(line.EndPoint);
            AddLineToImageContent(imageContent, startPoint, endPoint);
        }

        /// <summary>
        /// The first loop fills every area surface and runs the edge labels. The second loop
        /// appends the name and size texts only after all surfaces exist, so no later fill covers
        /// them.
        /// </summary>
        private void DrawSceneAreas(Scene scene, FixedContent imageContent, bool changeFontSize = false)
        {
            int areaIndex = 0;
            var polygons = new List<LabelPolygonContainer>();
            foreach (SceneArea area in scene.Areas) {
                DrawAreaSurface(imageContent, area);
                PrintSceneAreaText(area, areaIndex, imageContent, polygons);
                areaIndex++;
            }
            areaIndex = 0;
            foreach (SceneArea area in scene.Areas) {
                TextObject textLineObject = GetAreaText(area, areaIndex);
                imageContent.Content.AppendText(textLineObject);
                areaIndex++;
            }
        }

        private void DrawAreaSurface(FixedContent imageContent, SceneArea area)
        {
            // Area vertices go through the same converter as lines, so surfaces match the scaled
            // picture.
            List<Point2D> vertices = _converter.ConvertToList(area.Vertices);
            DrawAreaFromVertices(vertices, imageContent, 0, 0.8);
        }

        /// <summary>
        /// Walks each edge of the area, with the modulo closing the last edge back to vertex 0. For
        /// example, 4 vertices give edges 0-1, 1-2, 2-3 and 3-0. An area with no vertices never
        /// enters the loop.
        /// </summary>
        private void PrintSceneAreaText(SceneArea area, int areaIndex, FixedContent imageContent, List<LabelPolygonContainer> polygons)
        {
            for (var sceneLineIndex = 0; sceneLineIndex < area.Vertices.Count; sceneLineIndex++) {
                int nextIndex = (sceneLineIndex + 1) % area.Vertices.Count;
                var line = _converter.GetSceneLine(area, sceneLineIndex, nextIndex);
                AddMeasurementTextObject(line, areaIndex, sceneLineIndex, imageContent, polygons, _exportConfig, isSceneAreaLabel: true);
            }
        }

        /// <summary>
        /// Draws markers for the scene.
        /// </summary>
        private void DrawMarkers(Scene scene, FixedContent imageContent)
        {
            var markers = scene.Markers;
            var markerReferenceName = "ic_Marker_sketchOnPhoto";
            // The marker image is registered once and its width reused for every marker.
            var markerWidth = GetMarkerResource(markerReferenceName);

            foreach (var marker in markers) {
                DrawMarker(marker, markerWidth, markerReferenceName, imageContent);
            }
        }

        /// <summary>
        /// Draws marker on a given scene.
        /// </summary>
        private void DrawMarker(SceneMarker marker, double markerWidth, string referenceName, FixedContent imageContent)
        {
            var markerPosition = _converter.Convert(marker.Position);
            // Subtracting half the width centres the marker image horizontally on the converted
            // position.
            var xPos = markerPosition.X - (markerWidth / 2);
            var yPos = markerPosition.Y;

            var textKerning = PdfDrawingHelper.GetCenteringTextOffset(marker.Description, TextMeter, _exportConfig.PdfFontSize);

            // Description text is shifted 9 points down. Its background is drawn before the marker
            // image and the text, and only when there is a description.
            var offsetY = -9;
            var correctedTextPosition = PdfDrawingHelper.GetCorrectedTextPosition(markerPosition, marker.Description, TextMeter);
            if (!String.IsNullOrEmpty(marker.Description)) {
                AddTextBackGround(correctedTextPosition, marker.Description, imageContent, offsetY);
            }

            imageContent.Content.AppendImage(referenceName, xPos, yPos, markerWidth, DrawingContext.MarkerHeight);

            imageContent.Content.AppendText(PdfDrawingHelper.GetTextObject(markerPosition, 0, marker.Description, textKerning, offsetY, _exportConfig));
        }

        /// <summary>
        /// Each label gets a background and then centred text at its converted position, in
        /// scene.Labels order.
        /// </summary>
        public void AddText(Scene scene, FixedContent imageContent)
        {
            foreach (SceneLabel label in scene.Labels) {
                Point2D position = _converter.Convert(label.Position);
                var correctedTextPosition = PdfDrawingHelper.GetCorrectedTextPosition(position, label.LabelText, TextMeter);
                AddTextBackGround(correctedTextPosition, label.LabelText, imageContent, 0);
                var textKerning = PdfDrawingHelper.GetCenteringTextOffset(label.LabelText, TextMeter, _exportConfig.PdfFontSize);
                imageContent.Content.AppendText(PdfDrawingHelper.GetTextObject(position, 0, label.LabelText, textKerning, 0));
            }
        }

        #region Table
        /// <summary>
        /// A table is built only when TableFactoryScene.ShouldMakeTable allows it, with a space
        /// before it. Otherwise a page break is added only when alwaysAddPageBreak is set.
        /// </summary>
        private void AddRealityCaptureMeasurementTable(Scene scene, bool alwaysAddPageBreak, ExportConfig exportConfig)
        {
            if (TableFactoryScene.ShouldMakeTable(scene, exportConfig)) {
                AddSpace();
                var measurementItemFormatter = new TableFactoryScene(TextLocalization, NumberLocalization, this, PdfResourceManager, _itemSymbolByType, Logger);
                measurementItemFormatter.CreateSceneTable(scene, exportConfig);
            } else if (alwaysAddPageBreak) {
                //table safe page break
                AddTableSafePageBreak();
            }
        }
        #endregion

        /// <summary>
        /// Passes -1 as area index, the value the label code uses for lines outside any area.
        /// </summary>
        private void AddMeasurementTextObject(ModelLine line, int lineIndex, FixedContent imageContent)
        {
            AddMeasurementTextObject(line, -1, lineIndex, imageContent);
        }

        private void AddMeasurementTextObject(SceneLine line, int lineIndex, FixedContent imageContent)
        {
            AddMeasurementTextObject(line, -1, lineIndex, imageContent);
        }

        private void AddMeasurementTextObject(SceneLine line, int lineIndex, FixedContent imageContent, List<LabelPolygonContainer> polygons, ExportConfig exportConfig)
        {
            AddMeasurementTextObject(line, -1, lineIndex, imageContent, polygons, exportConfig);
        }

        private void AddMeasurementTextObject(ModelLine line, int areaIndex, int lineIndex, FixedContent imageContent)
        {
            var measurementText = GetLineText(line, areaIndex, lineIndex);
            Point2D startPoint = _converter.Convert(line.StartPoint);
            Point2D endPoint = _converter.Convert(line.EndPoint);
            AddTextObjectToImageContent(imageContent, startPoint, endPoint, measurementText);
        }

        /// <summary>
        /// The background is appended before the text so the text is drawn over it.
        /// </summary>
        private void AddTextObjectToImageContent(FixedContent imageContent, Point2D startPoint, Point2D endPoint, string lineText)
        {
            AddLineTextBackGround(startPoint, endPoint, lineText, imageContent);
            TextObject textLineObject = GetTextObject(startPoint, endPoint, lineText);
            imageContent.Content.AppendText(textLineObject);
        }

        /// <summary>
        /// Only registers the background and label polygon. No text object is appended here,
        /// because the text for these labels is appended in DrawScenePolygons.
        /// </summary>
        private void AddTextObjectToImageContent(FixedContent imageContent, Point2D startPoint, Point2D endPoint, string lineText, List<LabelPolygonContainer> polygons, ExportConfig exportConfig, bool isSceneAreaLabel = false)
        {
            AddLineTextBackGround(startPoint, endPoint, lineText, imageContent, polygons, exportConfig, isSceneAreaLabel);
        }


        private void AddMeasurementTextObject(SceneLine line, int areaIndex, int lineIndex, FixedContent imageContent)
        {
            var measurementText = GetLineText(line, areaIndex, lineIndex);
            Point2D startPoint = _converter.Convert(line.StartPoint);
            Point2D endPoint = _converter.Convert(line.EndPoint);
            AddTextObjectToImageContent(imageContent, startPoint, endPoint, measurementText);
        }

        private void AddMeasurementTextObject(SceneLine line, int areaIndex, int lineIndex, FixedContent imageContent, List<LabelPolygonContainer> polygons, ExportConfig exportConfig, bool isSceneAreaLabel = false)
        {
            var measurementText = GetLineText(line, areaIndex, lineIndex);
            Point2D startPoint = _converter.Convert(line.StartPoint);
            Point2D endPoint = _converter.Convert(line.EndPoint);
            AddTextObjectToImageContent(imageContent, startPoint, endPoint, measurementText, polygons, exportConfig, isSceneAreaLabel);
        }

        /// <summary>
        /// Uses the computed length, or NaN when the result or length is missing. The text is the
        /// area prefix and line name, " = ", and the formatted length, followed by the measured
        /// length in parentheses when one exists. For example, 2.5 computed and 2.48 measured give
        /// "&lt;name&gt; = &lt;2.5&gt; (&lt;2.48&gt;)".
        /// </summary>
        private string GetLineText(ModelLine line, int areaIndex, int lineIndex)
        {
            double lineLength = line.ComputationResult?.Length?.Value ?? double.NaN;
            return $"{GetAreaNameFromIndex(areaIndex)}{GetLineNameFromIndex(lineIndex)} = {NumberLocalization.GetText(lineLength, MeasureType.Length)}" +
                   DistoMeasurementModelLineText(line);
        }

        private string GetLineText(SceneLine line, int areaIndex, int lineIndex)
        {
            double lineLength = line.ComputationResult?.Length?.Value ?? double.NaN;
            return $"{GetAreaNameFromIndex(areaIndex)}{GetLineNameFromIndex(lineIndex)} = {NumberLocalization.GetText(lineLength, MeasureType.Length)}" +
                   DistoMeasurementSceneLineText(line);
        }

        private string DistoMeasurementModelLineText(ModelLine line)
        {
            double laser = line.MeasuredLength;
            return GetTextFromMeasurement(laser);
        }

        /// <summary>
        /// NaN, or a value whose magnitude is not above double.Epsilon, yields an empty suffix, so
        /// zero means no measurement.
        /// </summary>
        private string GetTextFromMeasurement(double laser)
        {
            if (!double.IsNaN(laser) && Math.Abs(laser) > double.Epsilon) {
                return " (" + NumberLocalization.GetText(laser, MeasureType.Length) + ")";
            }

            return string.Empty;
        }

        private string DistoMeasurementSceneLineText(SceneLine line)
        {
            double laser = line.MeasuredLength;
            return GetTextFromMeasurement(laser);
        }

        /// <summary>
        /// Aligns the text along the segment using the same clockwise direction as the label
        /// bounding boxes.
        /// </summary>
        private TextObject GetTextObject(Point2D startPoint, Point2D endPoint, string lineText)
        {
            return PdfDrawingHelper.GetAlignedTextObject(startPoint, endPoint, lineText, EPolygonDirection.Clockwise, 5, TextMeter);
        }

        /// <summary>
        /// A missing computation result shows as area 0. The text sits at the area centre, shifted
        /// 20 left and 3 down, with no spaces around "=", unlike line labels.
        /// </summary>
        private TextObject GetAreaText(SceneArea area, int areaIndex)
        {
            double areaSize = area.ComputationResult?.Area ?? 0;
            string areaText = GetAreaNameFromIndex(areaIndex) + "=" + NumberLocalization.GetText(areaSize, MeasureType.Area);
            Point2D labelCenterPoint = _converter.GetAreaCenterPoint(area);
            var offsetX = -20;
            var offsetY = -3;
            return PdfDrawingHelper.GetTextObject(labelCenterPoint, 0, areaText, offsetX, offsetY);
        }

        /// <summary>
        /// The false flag asks the numbering helper for a line name, while GetAreaNameFromIndex
        /// passes true for an area name.
        /// </summary>
        public static string GetLineNameFromIndex(int index)
        {
            return PdfItemNumberingHelper.GetNameFromIndex(index, false);
        }

        public static string GetAreaNameFromIndex(int index)
        {
            return PdfItemNumberingHelper.GetNameFromIndex(index, true);
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, and the constructor already calls this once,
        /// so a second call on the same instance throws. Two GetKey overloads are used: container
        /// plus item type, and sketch type plus measure type.
        /// </summary>
        public void LoadDistoItemSymbolsForScene()
        {
            _itemSymbolByType.Add(
                GetKey(ContainerType.SketchList, SceneItemType.ModelLine), "ic_dist.png");
            _itemSymbolByType.Add(
                GetKey(ContainerType.SketchList, SceneItemType.SceneLine), "ic_dist.png");
            _itemSymbolByType.Add(
                GetKey(ContainerType.Dxf, SceneItemType.SceneArea), "ic_area.png");
            _itemSymbolByType.Add(
                GetKey(SketchType.Photo, SketchMeasureType.Marker), "marker.png");
            _itemSymbolByType.Add(
                GetKey(SketchType.Photo, SketchMeasureType.Label), "ic_label.png");
        }
    }
}
