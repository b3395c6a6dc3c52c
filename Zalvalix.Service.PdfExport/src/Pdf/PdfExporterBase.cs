/*
 * Provides shared building blocks for PDF exporters. Flow-layout helpers append spacing, page
 * breaks, title sections and grids to the shared FlowDocument, and fixed-layout drawing paints
 * translucent label backgrounds onto image content. Localization services turn text keys into
 * display strings, and a localized not-available text stands in when a location is null. Label
 * boxes either go straight onto the canvas or into the LabelCollisionDetector, which keeps every
 * label polygon for the exporter's lifetime so later labels are tested and moved against earlier
 * ones. DefineAreaGraphicState must run before any background is drawn, because drawing selects
 * the graphics state it registers.
 */
using Apitron.PDF.Kit;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.GraphicsStates;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Apitron.PDF.Kit.FlowLayout.Content;
using Apitron.PDF.Kit.Styles;
using Apitron.PDF.Kit.Styles.Appearance;
using Apitron.PDF.Kit.Styles.Text;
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
using Zalvalix.Utilities.Geometry;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zalvalix.Service.PdfExport.Pdf
{
    /// <summary>
    /// Derived exporters all write through the same PdfContext, so anything added to Document lands
    /// in one output document.
    /// </summary>
    public abstract class PdfExporterBase
    {
        private readonly IBasicTextLocalization _textLocalization;
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly IExportGeoProvider _geoProvider;

        /// <summary>
        /// Shared text-rise value for derived exporters; the background helpers here take textRise
        /// as a parameter and do not read this constant.
        /// </summary>
        protected const double TextRise = 5;

        /// <summary>
        /// Created once per exporter, so its LabelPolygons keep growing with every label registered
        /// through ResolveLabelCollision and nothing here clears them.
        /// </summary>
        protected readonly LabelCollisionDetector LabelCollisionDetector;
        private readonly LabelCollisionResolver _labelCollisionResolver;

        private readonly PdfContext _pdfContext;
        protected readonly ILogger Logger;

        protected PdfExporterBase(IBasicTextLocalization textLocalization, IBasicNumberLocalization numberLocalization, IExportGeoProvider geoProvider,
            DrawingContext drawingContext, PdfContext pdfContext, ILogger logger)
        {
            _textLocalization = textLocalization;
            _numberLocalization = numberLocalization;
            _geoProvider = geoProvider;

            DrawingContext = drawingContext;
            _pdfContext = pdfContext;
            Logger = logger;

            LabelCollisionDetector = new LabelCollisionDetector();
            _labelCollisionResolver = new LabelCollisionResolver();
        }

        protected IBasicTextLocalization TextLocalization => _textLocalization;
        protected IBasicNumberLocalization NumberLocalization => _numberLocalization;
        protected IExportGeoProvider GeoProvider => _geoProvider;
        /// <summary>
        /// PdfDrawingHelper uses this meter to size each label box from the width of its text.
        /// </summary>
        protected ITextMeter TextMeter => DrawingContext.TextMeter;

        public PdfContext PdfContext => _pdfContext;

        public FlowDocument Document => _pdfContext.Document;

        public ResourceManager PdfResourceManager => _pdfContext.ResourceManager;

        public DrawingContext DrawingContext { get; }

        /// <summary>
        /// Adds a vertical gap of two lines, each made of a text block followed by a line break.
        /// </summary>
        protected void AddSpace()
        {
            Document.Add(new TextBlock("&nbsp;"));
            Document.Add(new Br());
            Document.Add(new TextBlock("&nbsp;"));
            Document.Add(new Br());
        }

        public void AddPageBreak()
        {
            Document.Add(new PageBreak());
        }

        /// <summary>
        /// Builds a map search URL from the coordinates, or returns the localized not-available
        /// text when location is null.
        /// </summary>
        protected string GetLocationLink(GeoLocation location)
        {
            if (location != null)
            {
                // InvariantCulture keeps a period as decimal separator whatever the locale, and
                // %2C is the URL-encoded comma, so 47.5 and 9.1 become query=47.5%2C9.1.
                return string.Format("https://www.google.com/maps/search/?api=1&query={0}%2C{1}", location.Latitude.ToString(CultureInfo.InvariantCulture), location.Longitude.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                return TextLocalization.GetLocalizedText("export.pdf.not_available");
            }
        }

        /// <summary>
        /// Relies on GeoLocation's own ToString for the format and uses the same not-available text
        /// as GetLocationLink on null.
        /// </summary>
        protected string GetLocationString(GeoLocation location)
        {
            if (location != null)
            {
                return location.ToString();
            }
            else
            {
                return TextLocalization.GetLocalizedText("export.pdf.not_available");
            }
        }

        /// <summary>
        /// A cell with no padding whose only visible part is a black left border of width 1;
        /// rowSpan lets one separator run down several grid rows.
        /// </summary>
        protected TextBlock GetSeparatorBlock(int rowSpan)
        {
            TextBlock textBlock = new TextBlock
            {
                Padding = new Thickness(0, 0, 0, 0),
                BorderLeft = new Border(1),
                BorderColor = RgbColors.Black,
                RowSpan = rowSpan
            };
            return textBlock;
        }

        protected TextBlock GetLabelBlock(string labelKey)
        {
            return new TextBlock(TextLocalization.GetLocalizedText(labelKey));
        }

        protected TextBlock GetTextBlock(string info)
        {
            return new TextBlock(info);
        }

        /// <summary>
        /// Despite the name the grid has three columns: a fixed 3.5 cm one, a narrow 0.2 cm one,
        /// and an auto-sized one that takes the rest.
        /// </summary>
        protected static Grid GetTwoColumnGrid()
        {
            Grid grid = new Grid(new Length[]
            {
                Length.FromCentimeters(3.5),
                Length.FromCentimeters(0.2),
                Length.Auto
            });
            grid.Class = "HeaderPageGridStyle";
            return grid;
        }

        protected Section GetPageSection()
        {
            Section pageSection = new Section
            {
                Align = Align.Left
            };
            return pageSection;
        }

        /// <summary>
        /// A transparent rule with zero height, margin, padding and border goes into the flow just
        /// before the page break, so it adds nothing visible.
        /// </summary>
        public void AddTableSafePageBreak()
        {
            Document.Add(new Hr
            {
                Color = Color.Transparent,
                LineHeight = Length.Zero,
                Margin = new Thickness(Length.Zero),
                Padding = new Thickness(Length.Zero),
                CellPadding = new Thickness(Length.Zero),
                Border = new Border(0)
            });
            AddPageBreak();
        }

        /// <summary>
        /// Turns a class name into a CSS-style class selector, for example "TitelBoxStyle" becomes
        /// ".TitelBoxStyle".
        /// </summary>
        protected string GetStyleClassSelector(string className)
        {
            return "." + className;
        }

        protected Font CustomFontStyle(double fontSize)
        {
            return new Font("RobotoRegular", fontSize);
        }

        #region Key Generator

        /// <summary>
        /// All overloads format the two enum names joined by an underscore, such as
        /// "Volume_Length"; values from different enum types with the same member name yield the
        /// same key.
        /// </summary>
        internal protected string GetKey(SketchType type, SketchMeasureType measurementType)
        {
            return string.Format("{0}_{1}", type, measurementType);
        }

        internal protected string GetKey(SketchType type, SketchOpeningMeasureType measurementType)
        {
            return string.Format("{0}_{1}", type, measurementType);
        }

        internal protected string GetKey(ContainerType containerType, DistoItemType itemType)
        {
            return string.Format("{0}_{1}", containerType, itemType);
        }

        internal protected string GetKey(ContainerType containerType, CalcResultType resultType)
        {
            return string.Format("{0}_{1}", containerType, resultType);
        }

        internal protected string GetKey(ContainerType containerType, SketchType itemType)
        {
            return string.Format("{0}_{1}", containerType, itemType);
        }

        internal protected string GetKey(ContainerType containerType, SceneItemType itemType)
        {
            return string.Format("{0}_{1}", containerType, itemType);
        }

        #endregion Key Generator

        #region Title

        /// <summary>
        /// The timer is started and stopped under the same method name, which is how
        /// PdfExportTimeLogger pairs the two calls.
        /// </summary>
        public void CreateLocalizedTitel(string titelKey)
        {
            StartTimer("CreateLocalizedTitel", Logger);
            var methodName = "CreateLocalizedTitel";
            string name = TextLocalization.GetLocalizedText(titelKey);
            CreateTitel(name);
            EndTimer(methodName, Logger);
        }

        /// <summary>
        /// Passes inputName to the localization lookup together with the key and is not timed.
        /// </summary>
        public void CreateLocalizedTitel(string titelKey, string inputName)
        {
            string name = TextLocalization.GetLocalizedText(titelKey, inputName);
            CreateTitel(name);
        }

        public void CreateTitel(string name)
        {
            var titel = GetTitleSection(name);
            Document.Add(titel);
        }

        /// <summary>
        /// Wraps the title text block (class TitelBoxStyle) in a section with class TitelGridStyle,
        /// so the styling comes from those two classes.
        /// </summary>
        protected Section GetTitleSection(string name)
        {
            Section titleSection = new Section();
            titleSection.Class = "TitelGridStyle";
            titleSection.Add(GetTitelTextBlock(name));
            return titleSection;
        }

        private static TextBlock GetTitelTextBlock(string name)
        {
            var titelBox = new TextBlock(name);
            titelBox.Class = "TitelBoxStyle";
            return titelBox;
        }

        #endregion Title

        /// <summary>
        /// Registers "gs01" with an opaque stroke and half-transparent fill; DrawAreaFromVertices
        /// selects it by that name, so this must be registered first.
        /// </summary>
        protected void DefineAreaGraphicState()
        {
            var aReaGraphicState = new GraphicsState("gs01")
            {
                CurrentStrokingAlpha = 1,
                CurrentNonStrokingAlpha = .5
            };
            PdfContext.ResourceManager.RegisterResource(aReaGraphicState);
        }

        /// <summary>
        /// Short overloads default the direction to CounterClockwise and the config to
        /// ExportConfig.Default.
        /// </summary>
        protected void AddLineTextBackGround(Point2D startPoint, Point2D endPoint, string lineText, FixedContent imageContent)
        {
            AddLineTextBackGround(startPoint, endPoint, lineText, EPolygonDirection.CounterClockwise, imageContent);
        }
        protected void AddLineTextBackGround(Point2D startPoint, Point2D endPoint, string lineText, EPolygonDirection direction, FixedContent imageContent)
        {
            AddLineTextBackGround(startPoint, endPoint, lineText, direction, imageContent, ExportConfig.Default);
        }

        protected void AddLineTextBackGround(Point2D startPoint, Point2D endPoint, string lineText,
          FixedContent imageContent, List<LabelPolygonContainer> polygons, ExportConfig exportConfig, bool isSceneAreaLabel = false)
        {
            AddLineTextBackGround(startPoint, endPoint, lineText, EPolygonDirection.CounterClockwise, imageContent, polygons, exportConfig, isSceneAreaLabel);
        }

        protected void AddLineTextBackGround(Point2D startPoint, Point2D endPoint, string lineText, EPolygonDirection direction,
            FixedContent imageContent, List<LabelPolygonContainer> polygons, ExportConfig exportConfig, bool isSceneAreaLabel = false)
        {
            // Forwards to the overload that takes exportConfig before polygons; the reordered
            // arguments are what picks that overload.
            AddLineTextBackGround(startPoint, endPoint, lineText, direction, imageContent, exportConfig, polygons, isSceneAreaLabel);
        }

        /// <summary>
        /// Draws the box at once, with a gray 0.6 outline of width 0, and does no collision check.
        /// </summary>
        protected void AddLineTextBackGround(Point2D startPoint, Point2D endPoint, string lineText, EPolygonDirection direction,
            FixedContent imageContent, ExportConfig exportConfig)
        {
            var vertices = PdfDrawingHelper.GetLineTextBox(startPoint, endPoint, lineText, direction, TextMeter, exportConfig);
            DrawAreaFromVertices(vertices, imageContent, 0.6, 0);
        }

        /// <summary>
        /// Draws nothing: the box and the text angle from GetLineTextBox go only to collision
        /// handling, and the label is painted later from its polygon.
        /// </summary>
        protected void AddLineTextBackGround(Point2D startPoint, Point2D endPoint, string lineText, EPolygonDirection direction,
         FixedContent imageContent, ExportConfig exportConfig, List<LabelPolygonContainer> polygons, bool isSceneAreaLabel = false)
        {
            var vertices = PdfDrawingHelper.GetLineTextBox(startPoint, endPoint, lineText, direction, TextMeter, out double angle, exportConfig);
            ResolveLabelCollision(vertices, lineText, startPoint, endPoint, angle, polygons, exportConfig, isSceneAreaLabel);
        }

        /// <summary>
        /// Registers the label with the shared detector, copies every detector polygon that is not
        /// yet in polygons into that list, and then moves the new label away from the labels it
        /// overlaps.
        /// </summary>
        protected void ResolveLabelCollision(List<Point2D> vertices, string lineText, Point2D startPoint, Point2D endPoint, double pointedAngle,
            List<LabelPolygonContainer> polygons, ExportConfig exportConfig, bool isSceneAreaLabel = false)
        {
            var la = LabelCollisionDetector.AddLabelPolygon(vertices, lineText, startPoint, endPoint, pointedAngle, isSceneAreaLabel);

            // Contains keeps the caller's list free of repeats, so polygons ends up holding every
            // label known to the detector, this one included.
            var test = LabelCollisionDetector.LabelPolygons.Where(p => !polygons.Contains(p)).ToList();

            polygons.AddRange(test);

            // Scene area labels and labels in exports with collision resolution off are still
            // registered above, so other labels avoid them, but they are never moved themselves.
            if (!la.IsColliding || !exportConfig.UseLabelCollisionResolution || isSceneAreaLabel)
            {
                return;
            }

            // Iterates a snapshot of CollidingPolygons, so the loop is not disturbed if resolving
            // a collision changes that list.
            foreach (LabelPolygonContainer labelPolygonContainer in la.LabelLabelPolygonContainer.CollidingPolygons.ToList())
            {
                _labelCollisionResolver.ResolveCollision(la.LabelLabelPolygonContainer, labelPolygonContainer, LabelCollisionDetector.LabelPolygons);
            }
        }

        /// <summary>
        /// Uses ExportConfig.Default; the other overload takes an explicit config.
        /// </summary>
        protected void AddTextBackGround(Point2D centerPoint, string text, FixedContent imageContent, double textRise)
        {
            AddTextBackGround(centerPoint, text, imageContent, textRise, ExportConfig.Default);
        }

        protected void AddTextBackGround(Point2D centerPoint, string text, FixedContent imageContent, double textRise, ExportConfig exportConfig)
        {
            var vertices = PdfDrawingHelper.GetTextBox(centerPoint, text, exportConfig, TextMeter, textRise);
            DrawAreaFromVertices(vertices, imageContent, 0.6, 0);
        }

        /// <summary>
        /// Fills the polygon white at 50% alpha through "gs01" and strokes it in gray; in PDF a
        /// line width of 0 draws the thinnest line the device can show.
        /// </summary>
        protected void DrawAreaFromVertices(List<Point2D> vertices, FixedContent imageContent, double grayScale, double lineWidth)
        {
            double whiteColor = 1;

            // Save and restore keep the colors, line width and graphics state from leaking into
            // later drawing on the same content.
            imageContent.Content.SaveGraphicsState();
            imageContent.Content.SetGraphicsState("gs01");
            imageContent.Content.SetDeviceStrokingColor(new double[] { grayScale, grayScale, grayScale });
            imageContent.Content.SetDeviceNonStrokingColor(new double[] { whiteColor, whiteColor, whiteColor });
            imageContent.Content.SetLineWidth(lineWidth);

            // The path starts at the last vertex and then draws to every vertex in turn, so for A,
            // B, C, D it runs D, A, B, C, D and ends closed; vertices must not be empty, because
            // Last throws on an empty list.
            var lastPoint = vertices.Last();
            var areaPath = new Path(lastPoint.X, lastPoint.Y);

            foreach (var point in vertices)
            {
                AddToPath(point, areaPath);
            }

            imageContent.Content.FillAndStrokePath(areaPath);
            imageContent.Content.RestoreGraphicsState();
        }

        protected void AddToPath(Point2D point, Path areaPath)
        {
            areaPath.AppendLine(point.X, point.Y);
        }

        /// <summary>
        /// Registers marker.png under referenceName and returns the marker width scaled to
        /// DrawingContext.MarkerHeight, keeping the image aspect ratio; a 40 by 80 image at height
        /// 20 gives 20 * 40 / 80 = 10.
        /// </summary>
        protected double GetMarkerResource(string referenceName)
        {
            Apitron.PDF.Kit.FixedLayout.Resources.XObjects.Image markerImage = PdfResourceHelper.GetResourceImage("marker.png", referenceName, Logger);
            PdfResourceManager.RegisterResource(markerImage);

            return DrawingContext.MarkerHeight * markerImage.Width / markerImage.Height;
        }

        /// <summary>
        /// Static, so code outside the exporter hierarchy can time itself with its own logger.
        /// </summary>
        public static void StartTimer(string methodName, ILogger logger) => PdfExportTimeLogger.StartWatch(methodName, logger);

        public static void EndTimer(string methodName, ILogger logger) => PdfExportTimeLogger.StopWatch(methodName, logger);
    }
}
