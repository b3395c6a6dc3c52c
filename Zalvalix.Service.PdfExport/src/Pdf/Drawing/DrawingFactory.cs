/*
 * Renders a sketch's polygons, excavation lines, points, labels, scale bar and markers into an
 * Apitron FixedContent sized for a fixed paper area. GetDrawingCoordinates maps sketch coordinates
 * to points using the scaling factor and offsets held in the shared DrawingContext. Each line end
 * and sketch point is also passed through CheckPaperLimitsAndAddPoint against Context.PaperBox.
 * DrawToFit draws twice: the first pass is scaled to the sketch's bounding box, then CalcScaling
 * rescales and recentres from the paper box that pass leaves, and the content is drawn again.
 * DrawLayout skips that fitting and reuses whatever scaling the last fit left in the context.
 */
using System.Collections.Generic;
using System.Linq;
using Apitron.PDF.Kit.FixedLayout;
using Apitron.PDF.Kit.FixedLayout.Content;
using Apitron.PDF.Kit.FixedLayout.Resources;
using Apitron.PDF.Kit.FixedLayout.Resources.XObjects;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Export;
using Zalvalix.DataModel.Export.SceneExport;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.PdfExport.Helpers;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Microsoft.Extensions.Logging;
using Point2D = Zalvalix.Core.DistoMath.Point2D;
using Box2D = Zalvalix.Core.DistoMath.Spatial.Box2D;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.PdfExport.Pdf.Drawing
{
    public partial class DrawingFactory
    {
        /// <summary>
        /// Maximum drawing width in metres; with PaperUnit it sets LimitBox's width and the
        /// Boundary width of every drawing, and the horizontal centring offset is measured from it.
        /// </summary>
        private readonly double _maxDrawingWidthMeter = 0.159;
        protected readonly DrawingContext Context;
        protected readonly ResourceManager ResourceManager;
        private readonly IBasicNumberLocalization _numberLocalization;
        private readonly ICoordinateConverter _coordinateConverter;
        private readonly double[] wallGreyColor = {0.75, 0.75, 0.75};
        /// <summary>
        /// Device colour for the room fill in DrawRoom, given as three components in the 0–1 range.
        /// </summary>
        private readonly double[] roomAlrinorRedColor = {1,0.8,0.84};
        private readonly ScaleBarDrawer _scaleBarDrawer;
        private readonly WallOpeningDrawer _wallOpeningDrawer;
        private readonly MarkerDrawer _markerDrawer;

        private readonly ExportValues _values;
        private readonly ICalculatorFactory _calculatorFactory;

        /// <summary>
        /// Taken from the sketch at the start of each content pass and handed to the wall opening
        /// drawer.
        /// </summary>
        private SketchType _sketchType;
        /// <summary>
        /// Length reported by the scale bar drawer after the last AddScaleBar that drew a bar; a
        /// pass without a bar leaves the previous value.
        /// </summary>
        private double _scalingBarLenght;

        /// <summary>
        /// Drawing extents computed in SetInitialScaling or SetNewDrawingDimensions; the height
        /// feeds _effectiveDrawingHeight and the width feeds the scale bar and the centring offset.
        /// </summary>
        private double _drawingWidthMeter;
        private double _drawingHeightMeter;
        /// <summary>
        /// Height of the output Boundary in points, recomputed by ApplyNewScaling from the drawing
        /// height plus fixed space for the scale bar.
        /// </summary>
        private double _effectiveDrawingHeight;

        private const double BoundarySize = 0.005; //m
        private const double ScalingBarSpace = 0.005; //m
        private const double TextRise = 5; //pt
        private const double LineLabelAdjustThresholdFactor = 1.5; // label length must be less than this * distance to be fully printed
        private const double ExcavationLabelsOffset = 0.1; //meter
        private const double WallOffSet = 0.5; //meter
        /// <summary>
        /// Multiplier from the metre values of this class to drawing points; for example the 0.159
        /// m maximum width becomes 0.159 × 2925.26 ≈ 465.12 pt.
        /// </summary>
        private readonly double PaperUnit = 2925.26;
        private readonly ExportConfig _exportConfig;
        /// <summary>
        /// Flag passed through PdfDrawingHelper.CheckPaperLimits and ANDed with the wall opening
        /// drawer's result; InitializeDrawing sets it back to true for every new drawing.
        /// </summary>
        private bool _checkLimits = true;


        /// <summary>
        /// Sets up LimitBox in the shared context and builds the scale bar, wall opening and marker
        /// drawers; the opening and marker drawers get the same DrawingContext, so they read the
        /// scaling and offsets that later passes store there.
        /// </summary>
        internal DrawingFactory(
            IBasicNumberLocalization numberLocalization,
            ResourceManager resourceManager,
            ICoordinateConverter coordinateConverter,
            DrawingContext drawingContext,
            ExportValues exportValues,
            ICalculatorFactory calculatorFactory,
            ExportConfig exportConfig,
            ILogger logger)
        {
            double maxDrawingHeightMeter = 0.22;
            _numberLocalization = numberLocalization;

            ResourceManager = resourceManager;
            _coordinateConverter = coordinateConverter;
            _values = exportValues;
            _calculatorFactory = calculatorFactory;
            _exportConfig = exportConfig;

            Context = drawingContext;
            
            double paperMarginTop = 0.01;
            double paperMarginBottom = 0.005;
            double paperMarginSide = 0.01;

            LimitBox.AddPoint(new Point2D(0, 0));
            // The usable area is (0.159 − 0.01) × 2925.26 ≈ 435.86 pt wide and (0.22 − 0.01 −
            // 0.005) × 2925.26 ≈ 599.68 pt high, measured from the origin added on the line above.
            LimitBox.AddPoint(new Point2D((_maxDrawingWidthMeter- paperMarginSide)*PaperUnit, (maxDrawingHeightMeter - paperMarginTop - paperMarginBottom)*PaperUnit));
            _scaleBarDrawer = new ScaleBarDrawer(_numberLocalization, drawingContext.TextMeter);
            _wallOpeningDrawer = new WallOpeningDrawer(_numberLocalization, coordinateConverter, drawingContext);
            _markerDrawer = new MarkerDrawer(resourceManager, drawingContext, exportConfig, logger);

        }

        /// <summary>
        /// Stored on the context rather than here, so GetDrawingCoordinates and every drawer
        /// sharing the context read the same value.
        /// </summary>
        internal double ScalingFactor
        {
            get => Context.ScalingFactor;
            set => Context.ScalingFactor = value;
        }

        /// <summary>
        /// Reset by InitializeDrawing and handed to CheckPaperLimits for each drawn point;
        /// DrawToFit later fits the second pass to it.
        /// </summary>
        internal Box2D SketchPaperBox => Context.PaperBox;
        internal Box2D LimitBox => Context.LimitBox;

        internal double GetScalingBarLenght => _scalingBarLenght;

        internal SketchType SketchType
        {
            get => _sketchType;
            set => _sketchType = value;
        }

        internal MarkerDrawer MarkerDrawer => _markerDrawer;

        public ITextMeter TextMeter => Context.TextMeter;

        /// <summary>
        /// Entry point for a full sketch drawing; subclasses may override it, while the base fits
        /// the sketch to the paper in two passes.
        /// </summary>
        internal virtual FixedContent Draw(Sketch sketch, IList<DocumentPlace> documentPlaces, string name)
        {
            return DrawToFit(sketch, documentPlaces, name);
        }

        /// <summary>
        /// Computes no scaling of its own: the Boundary and every coordinate use the ScalingFactor,
        /// offsets and _effectiveDrawingHeight left by the last fit, so calling it before any fit
        /// uses their initial values.
        /// </summary>
        internal virtual FixedContent DrawLayout(Sketch sketch, IList<DocumentPlace> documentPlaces, string name)
        {
            var boundary = new Boundary(0,0,_maxDrawingWidthMeter*PaperUnit, _effectiveDrawingHeight, BoundaryUnits.Point);
            FixedContent drawing = InitializeDrawing(name, boundary);
            DrawLayoutContent(drawing, sketch, documentPlaces);
            return drawing;
        }

        private FixedContent DrawToFit(Sketch sketch, IList<DocumentPlace> documentPlaces, string name)
        {
            var boundingBox = sketch.GetBoundingBox2D(false);

            // First pass: fit the raw sketch bounding box with zero offsets, so the content can be
            // drawn once and its extents on paper recorded.
            Boundary boundary = SetInitialScaling(boundingBox);
            FixedContent drawing = InitializeDrawing(name, boundary);
            
            DrawSketchContent(drawing, sketch, documentPlaces);
            // Excavations and walls get a margin of 0.1 or 0.5 in sketch units around the bounding
            // box, added to the paper box; this must run before CalcScaling because it converts
            // with the first pass's scaling.
            if (sketch.SketchType == SketchType.Excavation)
            {
                BoundingBoxOffset(boundingBox, ExcavationLabelsOffset);
            }

            if(sketch.SketchType == SketchType.WALL)
            {
                BoundingBoxOffset(boundingBox, WallOffSet);
            }

            // Second pass: rescale from the paper box gathered above and draw again into a fresh
            // FixedContent; the first drawing is discarded.
            boundary = CalcScaling(SketchPaperBox);
            drawing = InitializeDrawing(name, boundary);

            DrawSketchContent(drawing, sketch, documentPlaces);
            return drawing;
        }

        /// <summary>
        /// Widens the box by offset on every side and converts both corners with the current
        /// scaling; e.g. a box from (0,0) to (4,3) with offset 0.5 adds the drawing positions of
        /// (−0.5,−0.5) and (4.5,3.5). The box passed in is not modified.
        /// </summary>
        protected void BoundingBoxOffset(Box2D boundingBox, double offset)
        {
            var topLeftPoint = GetDrawingCoordinates(new SketchPoint(boundingBox.MinX - offset, boundingBox.MinY - offset, 0));
            var bottomRightPoint = GetDrawingCoordinates(new SketchPoint(boundingBox.MaxX + offset, boundingBox.MaxY + offset, 0));

            CheckPaperLimitsAndAddPoint(topLeftPoint);
            CheckPaperLimitsAndAddPoint(bottomRightPoint);
        }

        /// <summary>
        /// Each drawing starts with black stroke and fill and with the paper box and limit flag
        /// cleared, so extents from an earlier pass do not leak into the next one.
        /// </summary>
        protected FixedContent InitializeDrawing( string name, Boundary boundary)
        {
            var drawing = new FixedContent(name, boundary);
            drawing.Content.SetDeviceStrokingColor(new[] {0d, 0d, 0d});
            drawing.Content.SetDeviceNonStrokingColor(new[] { 0d, 0d, 0d });
            Context.ResetPaperBox();
            _checkLimits = true;
            return drawing;
        }

        /// <summary>
        /// All offsets are zeroed before ApplyNewScaling, so the first pass maps the sketch without
        /// shifting or centring; the returned boundary always has the full maximum width.
        /// </summary>
        protected Boundary SetInitialScaling(Box2D boundingBox)
        {
            ScalingFactor = PdfDrawingHelper.CalcScalingFactor(boundingBox, LimitBox, true);
            _drawingWidthMeter = boundingBox.Width * ScalingFactor;
            _drawingHeightMeter = boundingBox.Height * ScalingFactor;

            Context.OffsetX = 0;
            Context.OffsetY = 0;
            Context.CenteringOffsetX = 0;
            Context.CenteringOffsetY = 0;

            ApplyNewScaling();

            return new Boundary(0, 0, _maxDrawingWidthMeter * PaperUnit, _effectiveDrawingHeight, BoundaryUnits.Point);
        }

        /// <summary>
        /// Receives the first pass's paper box in points and derives a new factor from it and the
        /// old one; the old factor is kept because SetNewDrawingDimensions divides by it to undo
        /// the first pass's scale.
        /// </summary>
        protected Boundary CalcScaling(Box2D boundingBox)
        {
            double oldScalingFactor = ScalingFactor;
            ScalingFactor = PdfDrawingHelper.CalcScalingFactor(boundingBox, LimitBox, false, oldScalingFactor);

            SetNewDrawingDimensions(boundingBox, oldScalingFactor);
			ApplyNewScaling();
			
            return new Boundary(0, 0, _maxDrawingWidthMeter * PaperUnit, _effectiveDrawingHeight,
                BoundaryUnits.Point);
        }

        /// <summary>
        /// Width example: a paper box 300 pt wide, old factor 0.02 and new factor 0.03 gives 300 ×
        /// 0.03 / 0.02 / 2925.26 ≈ 0.1538 m, and the centring offset below becomes (0.159 − 0.1538)
        /// × 2925.26 / 2 ≈ 7.56 pt.
        /// </summary>
        private void SetNewDrawingDimensions(Box2D boundingBox, double oldScalingFactor)
        {
            _drawingWidthMeter = boundingBox.Width * ScalingFactor / oldScalingFactor / PaperUnit;
            _drawingHeightMeter = boundingBox.Height * ScalingFactor / oldScalingFactor / PaperUnit;

            // The box minimum is divided by the old factor and PaperUnit, removing the first
            // pass's scale so GetDrawingCoordinates can apply the new factor to it.
            Context.OffsetX = boundingBox.MinX /oldScalingFactor / PaperUnit;
            Context.OffsetY = boundingBox.MinY / oldScalingFactor / PaperUnit;

            // Horizontal centring splits the unused width equally on both sides; vertically a
            // fixed 0.01 m (≈ 29.25 pt) is used, matching the 0.01 m that ApplyNewScaling adds to
            // the height.
            Context.CenteringOffsetX = (_maxDrawingWidthMeter - _drawingWidthMeter) * PaperUnit / 2;
            Context.CenteringOffsetY = 0.01 * PaperUnit;
        }

        /// <summary>
        /// The boundary height adds 0.01 m and ScalingBarSpace to the drawing height; e.g. 0.15 m
        /// gives (0.15 + 0.015) × 2925.26 ≈ 482.67 pt. The scale bar drawer gets the same width,
        /// factor and centring so the bar matches the drawing.
        /// </summary>
        private void ApplyNewScaling()
        {
            _effectiveDrawingHeight = (_drawingHeightMeter + 0.01 + ScalingBarSpace) * PaperUnit;
            _scaleBarDrawer.UpdateScaling(_drawingWidthMeter, ScalingFactor, Context.CenteringOffsetX);
        }

        /// <summary>
        /// A scale bar is included when any line is measured or the sketch is an excavation; the
        /// same flag selects scaled values for line labels and area calculations.
        /// </summary>
        internal void DrawSketchContent(FixedContent drawing, Sketch sketch, IList<DocumentPlace> documentPlaces)
        {
            var lineWidth = 1;
            drawing.Content.SetLineWidth(lineWidth);
            _sketchType = sketch.SketchType;

            var includeScaling = sketch.HasAnyMeasuredLine || sketch.SketchType == SketchType.Excavation;
            // Wall and room fills come first because later content paints over earlier content in
            // a PDF stream, which keeps lines and labels visible above the fills.
            if (sketch.SketchType == SketchType.WALL)
            {
                var combinedWallPolygonContainer = new CombinedWallPolygonContainer(sketch.Polygons);
                DrawWall(drawing, combinedWallPolygonContainer);
                DrawRoom(drawing, combinedWallPolygonContainer);
            }

            DrawSketchLines(drawing, sketch, includeScaling, false);
            DrawSketchPoints(sketch, drawing);

            AddScaleBar(drawing, includeScaling);
            
            // Markers come last so they sit above all other content.
            DrawMarkers(drawing, sketch, documentPlaces);
        }

        /// <summary>
        /// Layout variant: no scale bar, markers or text labels, only document places, and
        /// excavations do not turn on scaling here, unlike DrawSketchContent.
        /// </summary>
        protected void DrawLayoutContent(FixedContent drawing, Sketch sketch, IList<DocumentPlace> documentPlaces)
        {
            int lineWidth = 1;
            drawing.Content.SetLineWidth(lineWidth);
            _sketchType = sketch.SketchType;
            var includeScaling = sketch.HasAnyMeasuredLine;
            
            DrawSketchLines(drawing, sketch, includeScaling, true);
            DrawSketchPoints(sketch, drawing);
            
            MarkerDrawer.DrawDocumentPlaces(documentPlaces, sketch, drawing);
        }

        private void DrawSketchLines(FixedContent drawing, Sketch sketch, bool isSketchScaled, bool isLayout)
        {
            // Polygon numbering starts at 1 and goes into line names; line numbers restart at 0
            // inside each polygon.
            var i = 1;
            foreach (var polygon in sketch.Polygons)
            {
                DrawPolygon(polygon, i, drawing, isSketchScaled, isLayout);
                DrawAreaAndCircumference(polygon, drawing, isSketchScaled);
                i++;
            }

            var excavation = sketch.Excavation;
            // The excavation is drawn only when both its outline and its inner lines exist.
            if (excavation?.Outline != null && excavation.InnerLinesSketch2D != null)
            {
                DrawExcavation(excavation, drawing, isSketchScaled, isLayout);
                DrawVolume(excavation, drawing);
            }
        }

        protected virtual void AddScaleBar(FixedContent drawing, bool isSketchScaled)
        {
            // Only a scaled sketch gets a bar; otherwise _scalingBarLenght keeps its previous
            // value.
            if (isSketchScaled)
            {
                _scaleBarDrawer.AddScalingBar(drawing);
                _scalingBarLenght = _scaleBarDrawer.GetScalingBarLenght;
            }
        }

        private void DrawMarkers(FixedContent drawing, Sketch sketch, IList<DocumentPlace> documentPlaces)
        {
            // Markers are drawn first, then document places are checked against the limits, then
            // text labels are written.
            MarkerDrawer.DrawMarkers(sketch, drawing);
            MarkerDrawer.CheckLimitsForDocumentPlaces(documentPlaces, sketch);
            MarkerDrawer.DrawTextLabels(sketch, drawing);
        }

        private void DrawSketchPoints(Sketch sketch, FixedContent drawing)
        {
            foreach (var point in sketch.Points)
            {
                DrawSketchPoint(drawing, point);
            }

            // Vertices from PdfDrawingHelper.GetVertices follow the free sketch points and go
            // through the same limit check and drawing.
            foreach (var vertex in PdfDrawingHelper.GetVertices(sketch))
            {
                DrawSketchPoint(drawing, vertex);
            }
        }

        private void DrawSketchPoint(FixedContent drawing, SketchPoint sketchPoint)
        {
            Point2D point2D = GetDrawingCoordinates(sketchPoint);
            var pointStyle = sketchPoint.PointStyle;

            CheckPaperLimitsAndAddPoint(point2D);
            DrawPoint(drawing, point2D, pointStyle);
        }

        private void DrawPoint(FixedContent drawing, Point2D point2D, SketchPointStyle pointStyle)
        {
            // Each point is a filled and stroked circle of Context.PointRadius in its own colour,
            // after which the default style is restored.
            Path path = PdfDrawingHelper.DrawCirclePath(Context.PointRadius, point2D);

            SetDrawingStyle(drawing, pointStyle);
            drawing.Content.FillAndStrokePath(path, FillRule.NonZero);
            ResetDrawingStyle(drawing);
        }

        private void DrawPolygon(SketchPolygon polygon, int polygonIndex, FixedContent drawing, bool isSketchScaled, bool isLayout)
        {
            // The direction is computed once per polygon and used to align every label and wall
            // opening on its lines.
            EPolygonDirection direction = polygon.GetPolygonDirection(_coordinateConverter);
            var j = 0;
            foreach (var line in polygon.PolyLines)
            {
                Point2D startPoint = GetDrawingCoordinates(line.StartPoint);
                Point2D endPoint = GetDrawingCoordinates(line.EndPoint);
                SketchLineStyle style = line.LineStyle;

                CheckPaperLimitsAndAddPoint(startPoint);
                CheckPaperLimitsAndAddPoint(endPoint);
                DrawLine(drawing, startPoint, endPoint, style);

                // Add style and measurment only for non-layout sketch
                if (!isLayout)
                {
                    AddLineEndStyles(drawing, line, startPoint, endPoint);
                    if (_exportConfig.ShowDistanceLabels)
                    {
                        AddMeasurementTextObject(polygonIndex, drawing, isSketchScaled, j, line, startPoint, endPoint, direction);
                    }
                }
                
                // Wall openings are drawn in both modes, but only the non-layout drawing asks for
                // bars; their result can clear _checkLimits.
                DrawWallOpenings(drawing, line, direction, !isLayout);
                j++;
            }
        }

        private void DrawAreaAndCircumference(SketchPolygon polygon, FixedContent drawing, bool isSketchScaled)
        {
            // Area and circumference labels are skipped entirely for the sketch app.
            if (_values.AppName == AppName.SketchApp) { return; }

            SketchPoint middlePoint = PdfDrawingHelper.GetPolygonMiddlePoint(polygon);
            Point2D middlePointInDrawingCoordinates = GetDrawingCoordinates(middlePoint);

            // The calculator depends on isSketchScaled, so scaled and unscaled sketches can yield
            // different area texts.
            IPolygonCalculator calculator = _calculatorFactory.CreatePolygonCreator(_coordinateConverter, isSketchScaled);
            string nameAndlabel = PdfDrawingHelper.GetAreaAndCircumference(polygon, calculator, _numberLocalization, _exportConfig);
            TextObject textObjectWithName18 = PdfDrawingHelper.GetCenteredTextObject(
                middlePointInDrawingCoordinates, nameAndlabel, TextMeter, _exportConfig);
            DrawTextObject(drawing, textObjectWithName18);

        }

        private void DrawVolume(SketchExcavation excavation, FixedContent drawing)
        {
            // Also skipped for the sketch app; the volume label is centred on the middle point of
            // the excavation outline.
            if( _values.AppName == AppName.SketchApp) { return; }

            var excavationVolumeCalculator = _calculatorFactory.CreateExcavationVolumeCalculator();
            var volume = excavationVolumeCalculator.GetVolume(
                    excavation.GetOutlineVertices(),
                    excavation.SlopeAngleDegrees,
                    double.NaN,
                    excavation.BottomZ);
            SketchPoint middlePoint = PdfDrawingHelper.GetPolygonMiddlePoint(excavation.Outline);
            Point2D middlePointInDrawingCoordinates = GetDrawingCoordinates(middlePoint);
            string volumeLabel = _numberLocalization.GetText( volume, MeasureType.Length);
            TextObject textObjectWithName = PdfDrawingHelper.GetCenteredTextObject(
                middlePointInDrawingCoordinates, volumeLabel, TextMeter);
            DrawTextObject(drawing, textObjectWithName);
        }

        /// <summary>
        /// One path is shared by all combined wall polygons: each base polygon adds a subpath
        /// through its lines' start points, and FillAreaPath runs once per combined polygon on the
        /// path built so far. Under the even-odd rule, areas covered by an even number of subpaths,
        /// such as a polygon inside another, stay unfilled.
        /// </summary>
        private void DrawRoom(
            FixedContent drawing,
            CombinedWallPolygonContainer combinedWallPolygonContainer)
        {
            var areaPath = new Path();
            foreach (CombinedWallPolygon combinedWallPolygon in combinedWallPolygonContainer.CombinedWallPolygons)
            {
                foreach (var polygon in combinedWallPolygon.GetAllBasePolygons())
                {
                    var sketchPoints = new List<SketchPoint>();
                    polygon.PolyLines.ForEach(line =>
                    {
                        sketchPoints.Add(line.StartPoint);
                    });

                    DrawAreaPath(sketchPoints, areaPath);
                }
    
                FillAreaPath(drawing, areaPath, roomAlrinorRedColor);
            }
        }

        /// <summary>
        /// The path also acts as an even-odd clip, so the fill stays within it; the coloured fill
        /// is wrapped in ClippedContent and appended to the drawing.
        /// </summary>
        private static void FillAreaPath(FixedContent drawing, Path areaPath, double[] color)
        {
            areaPath.ClosePath();
            var clippedContent = new ClippedContent(areaPath, FillRule.EvenOdd);
            clippedContent.SetNonStrokingColor(color);
            clippedContent.FillPath(areaPath, FillRule.EvenOdd);
            drawing.Content.AppendContent(clippedContent);
        }

        /// <summary>
        /// Moves to the first point and draws straight lines through the rest; it removes the first
        /// element from the caller's list, and an empty list makes First throw
        /// InvalidOperationException.
        /// </summary>
        private void DrawAreaPath(List<SketchPoint> sketchPoints, Path areaPath)
        {
            Point2D drawingPoint = GetDrawingCoordinates(sketchPoints.First());
            areaPath.MoveTo(drawingPoint.X, drawingPoint.Y);
            sketchPoints.RemoveAt(0);
            foreach (SketchPoint sketchPoint in sketchPoints)
            {
                drawingPoint = GetDrawingCoordinates(sketchPoint);
                areaPath.AppendLine(drawingPoint.X, drawingPoint.Y);
            }
            
        }

        /// <summary>
        /// Line numbering runs on across all excavation polygons without restarting; outline lines
        /// get name and measurement, inner lines only the name.
        /// </summary>
        private void DrawExcavation(SketchExcavation excavation, FixedContent drawing, bool isSketchScaled, bool isLayout)
        {
            EPolygonDirection direction = excavation.Outline.GetPolygonDirection(_coordinateConverter);

            var i = 0;
            foreach (var polygon in excavation.PolygonsSketch2D)
            {
                foreach (var line in polygon.PolyLines)
                {
                    Point2D startPoint = GetDrawingCoordinates(line.StartPoint);
                    Point2D endPoint = GetDrawingCoordinates(line.EndPoint);
                    SketchLineStyle style = line.LineStyle;

                    CheckPaperLimitsAndAddPoint(startPoint);
                    CheckPaperLimitsAndAddPoint(endPoint);
                    DrawLine(drawing, startPoint, endPoint, style);
                    
                    // Add style and measurment only for non-layout sketch
                    if (!isLayout)
                    {
                        AddLineEndStyles(drawing, line, startPoint, endPoint);
                        AddExcavationMeasurementTextObject(drawing, isSketchScaled, i, line, startPoint, endPoint, direction, !polygon.IsExcavationInnerLines);
                    }
                    
                    i++;
                }
            }
        }

        /// <summary>
        /// A single segment is filled and stroked, and since a two-point path has no area only the
        /// stroke shows; the style is reset so later content starts from defaults.
        /// </summary>
        private static void DrawLine(FixedContent drawing, Point2D startPoint, Point2D endPoint, SketchLineStyle style)
        {
            var line = new Path(startPoint.X, startPoint.Y);
            line.AppendLine(endPoint.X, endPoint.Y);
            SetDrawingStyle(drawing, style);
            drawing.Content.FillAndStrokePath(line, FillRule.NonZero);
            ResetDrawingStyle(drawing);
        }

        private static void ResetDrawingStyle(FixedContent drawing)
        {
            SetDrawingStyle(drawing, new SketchLineStyle());
        }

        /// <summary>
        /// Stroke and fill colour are both set so text and fills drawn next share the line colour;
        /// the width comes from the style's thickness via LineStyleHelper.
        /// </summary>
        private static void SetDrawingStyle(FixedContent drawing, SketchLineStyle style)
        {
            double lineWidth = LineStyleHelper.CalcLineWidth(style.LineThickness);
            double[] color = LineStyleHelper.GetColorArray(style.LineColor.TryGetIntColor());

            drawing.Content.SetDeviceStrokingColor(color);
            drawing.Content.SetDeviceNonStrokingColor(color);
            drawing.Content.SetLineWidth(lineWidth);
        }

        /// <summary>
        /// Points only change colours; the current line width is kept.
        /// </summary>
        private static void SetDrawingStyle(FixedContent drawing, SketchPointStyle style)
        {
            double[] color = LineStyleHelper.GetColorArray(style.PointColor.TryGetIntColor());

            drawing.Content.SetDeviceStrokingColor(color);
            drawing.Content.SetDeviceNonStrokingColor(color);
        }


        /// <summary>
        /// Because of the AND, one false result from any opening keeps the limit flag false until
        /// the next InitializeDrawing.
        /// </summary>
        protected virtual void DrawWallOpenings(FixedContent drawing, SketchLine line, EPolygonDirection direction, bool addBars)
        {
            _checkLimits &= _wallOpeningDrawer.DrawWallOpenings(line, drawing, _sketchType, direction, addBars);
        }


        private void AddExcavationMeasurementTextObject(FixedContent drawing, bool isSketchScaled, int lineNumber, SketchLine line, Point2D startPoint,
            Point2D endPoint, EPolygonDirection direction, bool isOutLine)
        {
            string labelText = CreateAdjustedExcavationLineLabel(isSketchScaled, lineNumber, line, startPoint, endPoint, isOutLine);

            TextObject textObject = PdfDrawingHelper.GetAlignedTextObjectForSketch(startPoint, endPoint, labelText, direction, TextRise, TextMeter, isOutLine);
            DrawTextObject(drawing, textObject);
        }

        private void DrawTextObject(FixedContent drawing, TextObject textObject)
        {
            drawing.Content.AppendText(textObject);
            drawing.Content.SaveGraphicsState();
        }

        /// <summary>
        /// The label is aligned along the line from start to end and raised by TextRise points;
        /// subclasses may override how labels are produced.
        /// </summary>
        protected virtual void AddMeasurementTextObject(int polygonIndex, FixedContent drawing, bool isSketchScaled, int lineNumber, SketchLine line, Point2D startPoint,
            Point2D endPoint, EPolygonDirection direction)
        {
            string labelText = CreateAdjustedLineLabel(polygonIndex, isSketchScaled, lineNumber, line, startPoint, endPoint);

            TextObject textObject = PdfDrawingHelper.GetAlignedTextObjectForSketch(startPoint, endPoint, labelText, direction, TextRise, TextMeter, _exportConfig, false);
            DrawTextObject(drawing, textObject);
        }

        private string CreateAdjustedLineLabel(
            int polygonIndex,
            bool isSketchScaled,
            int lineNumber,
            SketchLine line,
            Point2D startPoint,
            Point2D endPoint)
        {
            var lineName = PdfItemNumberingHelper.GetNameFromIndex(lineNumber, polygonIndex);
            return GetLineLabel(lineName, line, startPoint, endPoint, isSketchScaled);
        }

        private string CreateAdjustedExcavationLineLabel(
            bool isSketchScaled,
            int lineNumber,
            SketchLine line,
            Point2D startPoint,
            Point2D endPoint, bool shouldAddLineMeasurement)
        {
            var lineName = PdfItemNumberingHelper.GetNameFromIndex(lineNumber);
            // Inner excavation lines pass false here, so they are labelled with the bare name.
            if (!shouldAddLineMeasurement) { return lineName; }
            return GetLineLabel(lineName, line, startPoint, endPoint, isSketchScaled);
        }

        /// <summary>
        /// The full "name = distance" text is kept only if its width times 1.5 is less than the
        /// drawn line length; e.g. a label 40 pt wide needs a line longer than 60 pt, otherwise
        /// only the name is printed.
        /// </summary>
        private string GetLineLabel(string lineName, SketchLine line, Point2D startPoint, Point2D endPoint,
            bool isSketchScaled)
        {
            string distanceOrZInMetric =
                Zalvalix.DataModel.Export.MeasurementLabelHelper.GetMeasurementText(_numberLocalization, line,
                    _coordinateConverter, isSketchScaled);
            string lineLabelWithDistance = $"{lineName} = {distanceOrZInMetric}";
            var labelTextWidth = PdfDrawingHelper.GetTextWidth(lineLabelWithDistance, TextMeter);
            var lineLength = PdfDrawingHelper.GetDistance(startPoint, endPoint);

            return labelTextWidth * LineLabelAdjustThresholdFactor < lineLength
                ? lineLabelWithDistance
                : lineName;
        }

        protected virtual void AddLineEndStyles(FixedContent drawing, SketchLine line, Point2D startPoint, Point2D endPoint)
        {
            LineStyleHelper.AddLineEndStyles(drawing, line, startPoint, endPoint, _coordinateConverter );
        }

        /// <summary>
        /// Passes SketchPaperBox, which DrawToFit later fits, and stores the returned flag in
        /// _checkLimits.
        /// </summary>
        private void CheckPaperLimitsAndAddPoint(Point2D point)
        {
            _checkLimits = PdfDrawingHelper.CheckPaperLimits(point, SketchPaperBox, _checkLimits, LimitBox);
        }

        /// <summary>
        /// Reads the scaling and all four offsets from the context at call time, so they must be
        /// set before drawing; a change between the two passes moves every point.
        /// </summary>
        private Point2D GetDrawingCoordinates(SketchPoint sketchPoint)
        {
            return PdfDrawingHelper.GetDrawingCoordinates(sketchPoint, _coordinateConverter, ScalingFactor, PaperUnit, Context.OffsetX, Context.OffsetY, Context.CenteringOffsetX, Context.CenteringOffsetY);
        }

        /// <summary>
        /// Strokes a 0.159 × 0.22 m rectangle (about 465.1 × 643.6 pt) in colour "4"; unlike
        /// DrawTestFrame2 it leaves that style in place afterwards.
        /// </summary>
        public void DrawTestFrame1(FixedContent drawing) //paper format frame bottom left
        {
            var frameStyle = new SketchLineStyle { LineColor = "4" };
            SetDrawingStyle(drawing, frameStyle);
            double sketchHeight =  0.22 * PaperUnit;
            double sketchWidth =  0.159 * PaperUnit;
            double frameThickness = 0 * PaperUnit;
            var frame = PdfDrawingHelper.GetClosedPath(PdfDrawingHelper.GetRectangle(sketchWidth / 2, sketchHeight / 2, sketchWidth - frameThickness, sketchHeight - frameThickness));
            drawing.Content.StrokePath(frame);
        }

        /// <summary>
        /// Outlines the current paper box shifted by the centring offsets in colour "5", then
        /// restores the default style.
        /// </summary>
        public void DrawTestFrame2(FixedContent drawing) //sketch frame from lower left corner
        {
            var frameStyle = new SketchLineStyle { LineColor = "5" };
            SetDrawingStyle(drawing, frameStyle);
            double sketchHeight = SketchPaperBox.Height;
            double sketchWidth = SketchPaperBox.Width;

            double testFrameX = (sketchWidth / 2 + Context.CenteringOffsetX);
            double testFrameY = (sketchHeight / 2 + Context.CenteringOffsetY);
            var frame = PdfDrawingHelper.GetClosedPath(PdfDrawingHelper.GetRectangle(testFrameX, testFrameY, sketchWidth, sketchHeight));
            drawing.Content.StrokePath(frame);
            ResetDrawingStyle(drawing);
        }
    }
}
