/*
 * Fills this layer's element list from one of three sources: a 3D sketch, a sketch document, or a
 * bare sketch. Each Update overload clears DrawingElements, stores how bounding boxes are computed
 * for that source, adds elements in a fixed order and then calls NotifyLayerChanged. The 2D
 * overloads also replace the shared coordinate converter that later element constructors and
 * visibility checks use. The bounding-box getters call the stored delegates and fall back to empty
 * or default boxes. After zoom changes, SetLabelLengthThreshold hides or shows labels and area
 * texts using thresholds scaled by the display options' font factor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.Core.DistoMath.Spatial;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;

namespace Zalvalix.Service.SketchAndDoc.Drawing
{
    /// <summary>
    ///     Layer with sketch elements.
    /// </summary>
    public class DrawingSketchLayer : DrawingLayer
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DrawingSketchLayer));

        public const int LineLayerId = 10;
        /// <summary>
        /// Side length of the square 2D box returned by GetPaddedBoundingBox2D when the content box
        /// is empty or has no dimension, giving a 20 by 20 box.
        /// </summary>
        private const double DefaultWorld2DSize = 20;

        /// <summary>
        /// Both delegates take the addSecurePoints flag and stay null until an Update overload sets
        /// them. Only the Sketch3D overload sets the 3D one, and only the 2D overloads set the 2D
        /// one, so each keeps its last value when the other kind of Update runs.
        /// </summary>
        private Func<bool, Box3D> _boundingBox3DFunction;
        private Func<bool, Box2D> _boundingBox2DFunction;

        /// <summary>
        /// Set only by the 2D Update overloads; the 3D overload leaves it unchanged.
        /// </summary>
        private bool _isScaled;
        /// <summary>
        /// Starts as a default converter. The 2D Update overloads replace it, but the Sketch3D
        /// overload does not, so AddPolygons3D uses whichever converter was current before it ran.
        /// </summary>
        private ICoordinateConverter _coordinateConverter;
        private IExcavationVolumeCalculator _excavationVolumeCalculator;

        /// <summary>
        /// The field is readonly, but its properties are changed in place by UpdateDisplayOptions,
        /// so any holder of the DisplayOptions reference sees later updates.
        /// </summary>
        private readonly DisplayOptions _displayOptions;

        public DrawingSketchLayer()
        {
            _coordinateConverter = new DefaultCoordinateConverter();
            _excavationVolumeCalculator = new Excavation.ExcavationVolumeCalculator.ExcavationVolumeCalculator();

            _displayOptions = new DisplayOptions();
        }

        public ElementCollection Elements
        {
            get { return DrawingElements; }
        }

        public bool IsScaled
        {
            get { return _isScaled; }
        }

        public ICoordinateConverter CoordinateConverter
        {
            get { return _coordinateConverter; }
        }

        public DisplayOptions DisplayOptions
        {
            get { return _displayOptions; }
        }

        /// <summary>
        /// Reads three label switches and a font size setting. The resulting FontScaleFactor feeds
        /// every visibility threshold in CheckAndUpdateVisibility.
        /// </summary>
        public void UpdateDisplayOptions(ISettingsService settingsService)
        {
            _displayOptions.IsShowAreaLabels = settingsService.GetSettingBoolValue("area_show.labels");
            _displayOptions.IsShowCircumferenceLabels = settingsService.GetSettingBoolValue("circumference_show.labels");
            _displayOptions.IsShowDistanceLabels = settingsService.GetSettingBoolValue("distance_show.labels");

            // If the stored value does not parse as a FontSizes name, FontSizes.Default is used
            // instead.
            var fontSize = Enum.TryParse(settingsService.GetSettingValue("reality_capture.font_size"), out FontSizes size) ? size : FontSizes.Default;

            _displayOptions.FontScaleFactor = FontUtility.FontScaleFactor(fontSize);
        }

        /// <summary>
        ///     Adds sketch elements of Sketch3D to layer.
        /// </summary>
        /// <param name="showLabels">Show/hide measurement labels</param>
        /// <param name="showSecurePoints">Show/hide secure points</param>
        public void Update(Sketch3D sketch3D, bool showLabels, bool showSecurePoints)
        {
            // Clearing first keeps repeated Update calls from piling up elements.
            DrawingElements.Clear();
            // Runs before anything is added. It picks the 3D bounding-box strategy from the
            // sketch's points and lines and leaves the 2D delegate untouched.
            SetBoundingBoxMethod(sketch3D);

            // The origin cross and ground grid are added only when there is at least one point or
            // polygon, so a sketch holding only secure points gets neither.
            if (sketch3D.Points.Any() || sketch3D.Polygons.Any())
            {
                AddOriginCross3D(sketch3D.OriginCross);
                AddGroundGrid3D(sketch3D.Grid);
            }

            AddPolygons3D(sketch3D, showLabels);

            // Individual points are drawn only in crosshair sketches. In other sketch types,
            // points still count toward the bounding box through SetBoundingBoxMethod.
            if (sketch3D.SketchType == SketchType.CrosshairSketch)
            {
                AddPoints3D(sketch3D.Points);
            }

            if (showSecurePoints)
            {
                AddSecurePoints3D(sketch3D.SecurePoints);
            }

            NotifyLayerChanged();
        }

        /// <summary>
        ///     Adds sketch elements to layer.
        /// </summary>
        /// <param name="showSecurePoints">Show/hide secure points</param>
        public void Update(SketchDocument document, bool isScaled, bool showSecurePoints)
        {
            // The lambda ignores the addSecurePoints flag, so the document's own box is returned
            // whether or not secure points are requested.
            _boundingBox2DFunction = (_) => document.GetBoundingBox2D();
            _isScaled = isScaled;
            // Set before the Add calls, because points, polygons and secure points receive this
            // converter when they are constructed.
            _coordinateConverter = document.Sketch.GetCoordinateConverter();

            DrawingElements.Clear();
            
            AddPoints(document.Sketch.Points);
            AddPolygons(document.Sketch.Polygons, isScaled);
            // Must come after AddPolygons, because AddPlaces looks up attached lines among the
            // polygons already in DrawingElements.
            AddPlaces(document.Document.Places);

            if (showSecurePoints)
            {
                AddSecurePoints(document.Sketch.SecurePoints);
            }
            
            NotifyLayerChanged();
        }

        /// <summary>
        ///     Adds sketch elements of a sketch without document to layer.
        /// </summary>
        /// <param name="showSecurePoints">Show/hide secure points</param>
        public void Update(Sketch sketch, bool isScaled, bool showSecurePoints)
        {
            // Unlike the document overload, this method group passes the addSecurePoints flag
            // through to the sketch.
            _boundingBox2DFunction = sketch.GetBoundingBox2D;
            _isScaled = isScaled;
            // Set before the Add calls below, which capture this converter.
            _coordinateConverter = sketch.GetCoordinateConverter();

            DrawingElements.Clear();

            AddPoints(sketch.Points);
            AddPolygons(sketch.Polygons, isScaled);
            // Excavation, labels and markers are added only here. Document places are added only
            // by the document overload.
            AddExcavation(sketch.Excavation, isScaled);
            AddLabels(sketch.Labels);
            AddMarkers(sketch.Markers);

            if (showSecurePoints)
            {
                AddSecurePoints(sketch.SecurePoints);
            }

            NotifyLayerChanged();
        }

        /// <summary>
        ///     Clears current element selection.
        /// </summary>
        public void ClearSelection()
        {
            DrawingElements.ClearSelection();
        }

        /// <summary>
        /// Returns an empty Box3D when no Sketch3D update has set the delegate yet, or when the
        /// delegate throws. The exception is logged as a warning rather than passed on.
        /// </summary>
        public Box3D GetBoundingBox3D(bool addSecurePoints)
        {
            try
            {
                return _boundingBox3DFunction?.Invoke(addSecurePoints) ?? new Box3D();
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to compute 3D bounding box!", e);
                return new Box3D();
            }
        }

        /// <summary>
        /// Same fallback rules as the 3D version, for the delegate set by either 2D Update
        /// overload.
        /// </summary>
        public Box2D GetBoundingBox2D(bool addSecurePoints)
        {
            try
            {
                return _boundingBox2DFunction?.Invoke(addSecurePoints) ?? new Box2D();
            }
            catch (Exception e)
            {
                Logger.Warn("Failed to compute 2D bounding box!", e);
                return new Box2D();
            }
        }

        /// <summary>
        /// Pads every side by a tenth of the box width. For example, a box 30 wide gets 3 units of
        /// padding. An empty or dimensionless box is replaced by Box3D.DefaultBox.
        /// </summary>
        public Box3D GetPaddedBoundingBox3D(bool addSecurePoints)
        {
            var boundingBox = GetBoundingBox3D(addSecurePoints);

            if (boundingBox.IsEmpty || !boundingBox.HasDimension)
            {
                return Box3D.DefaultBox;
            }

            return boundingBox.GetBoxWithPadding(boundingBox.Width / 10d);
        }

        /// <summary>
        /// Pads horizontally by a tenth of the width and vertically by a tenth of the height. For
        /// example, a 40 by 10 box gets 4 and 1. An empty or flat box becomes the 20 by 20 default.
        /// </summary>
        public Box2D GetPaddedBoundingBox2D(bool addSecurePoints)
        {
            var boundingBox = GetBoundingBox2D(addSecurePoints);

            if (boundingBox.IsEmpty || !boundingBox.HasDimension)
            {
                return Box2D.Create(DefaultWorld2DSize, DefaultWorld2DSize);
            }

            return boundingBox.GetBoxWithPadding(boundingBox.Width / 10d, boundingBox.Height / 10d);
        }

        /// <summary>
        /// Each line adds three elements: the line and its start and end point elements. The tag
        /// string and loop index are passed to the line.
        /// </summary>
        private void AddLines3D(IList<SketchLine> lines)
        {
            for (var i = 0; i < lines.Count; i++)
            {
                var drawingLine3D = new DrawingSketchLine3D(lines[i], "line", i);
                DrawingElements.Add(drawingLine3D);
                DrawingElements.Add(drawingLine3D.StartPoint);
                DrawingElements.Add(drawingLine3D.EndPoint);
            }
        }

        /// <summary>
        /// Same three-element pattern as AddGroundGrid3D, using the same "groundgrid" tag.
        /// </summary>
        private void AddGroundGrid(IList<SketchLine> gridLines)
        {
            for (var i = 0; i < gridLines.Count; i++)
            {
                var drawingLine3D = new DrawingSketchLine3D(gridLines[i], "groundgrid", i);
                DrawingElements.Add(drawingLine3D);
                DrawingElements.Add(drawingLine3D.StartPoint);
                DrawingElements.Add(drawingLine3D.EndPoint);
            }
        }

        private void AddOriginCross3D(IList<SketchLine> sketch3DOriginCross)
        {
            for (var i = 0; i < sketch3DOriginCross.Count; i++)
            {
                var drawingLine3D = new DrawingSketchLine3D(sketch3DOriginCross[i], "origin", i);
                DrawingElements.Add(drawingLine3D);
                DrawingElements.Add(drawingLine3D.StartPoint);
                DrawingElements.Add(drawingLine3D.EndPoint);
            }
        }

        private void AddGroundGrid3D(IList<SketchLine> gridLines)
        {
            for (var i = 0; i < gridLines.Count; i++)
            {
                var drawingLine3D = new DrawingSketchLine3D(gridLines[i], "groundgrid", i);
                DrawingElements.Add(drawingLine3D);
                DrawingElements.Add(drawingLine3D.StartPoint);
                DrawingElements.Add(drawingLine3D.EndPoint);
            }
        }

        /// <summary>
        /// Each point element receives its zero-based position in the list.
        /// </summary>
        private void AddPoints3D(IList<SketchPoint> sketchPoints)
        {
            for (var i = 0; i < sketchPoints.Count; i++)
            {
                var point3D = new DrawingSketchPoint3D(sketchPoints[i], i);
                DrawingElements.Add(point3D);
            }
        }

        /// <summary>
        /// Labels are numbered from one. For example, the point at index 0 is labelled S1 and index
        /// 2 is S3. Each secure point adds both the point element and its label element.
        /// </summary>
        private void AddSecurePoints3D(IList<SketchPoint> securePoints)
        {
            for (var i = 0; i < securePoints.Count; i++)
            {
                var securePoint = securePoints[i];
                var label = string.Format("S{0}", i + 1);
                var drawingSecurePoint3D = new DrawingSecurePoint3D(securePoint, i, label);

                DrawingElements.Add(drawingSecurePoint3D);
                DrawingElements.Add(drawingSecurePoint3D.SecurePointLabel3D);
            }
        }

        /// <summary>
        /// 2D counterpart of AddSecurePoints3D with the same S1, S2 numbering. Each point also
        /// receives the current coordinate converter.
        /// </summary>
        private void AddSecurePoints(IList<SketchPoint> securePoints)
        {
            for (var i = 0; i < securePoints.Count; i++)
            {
                var securePoint = securePoints[i];
                var label = string.Format("S{0}", i + 1);
                var drawingSecurePoint = new DrawingSecurePoint(securePoint, _coordinateConverter, i, label);
                DrawingElements.Add(drawingSecurePoint);
                DrawingElements.Add(drawingSecurePoint.SecurePointLabel);
            }
        }

        /// <summary>
        /// A null excavation adds nothing. Otherwise only the excavation's nested elements go into
        /// the list, not the excavation wrapper itself.
        /// </summary>
        private void AddExcavation(SketchExcavation excavation, bool isScaled)
        {
            if (excavation != null)
            {
                var drawingSketchExcavation = new DrawingSketchExcavation(excavation, isScaled, _coordinateConverter, _excavationVolumeCalculator);
                DrawingElements.AddRange(drawingSketchExcavation.NestedElements);
            }
        }

        /// <summary>
        /// Each polygon is added before its own nested elements, so a polygon's lines, wall
        /// openings and arrows directly follow it in the list.
        /// </summary>
        private void AddPolygons(IList<SketchPolygon> polygons, bool isScaled)
        {
            for (var i = 0; i < polygons.Count; i++)
            {
                var drawingSketchPolygon = new DrawingSketchPolygon(polygons[i], i, isScaled, _coordinateConverter);
                DrawingElements.Add(drawingSketchPolygon);
                AddNestedElements(drawingSketchPolygon);
            }
        }

        /// <summary>
        /// Every polyline adds the line and its two endpoint elements, plus its measurement label
        /// when showLabels is set. Only closed polygons in crosshair sketches also get a polygon
        /// element and, with labels on, an area element that uses a calculator built from the
        /// current converter.
        /// </summary>
        private void AddPolygons3D(Sketch3D sketch3D, bool showLabels)
        {
            var polygons = sketch3D.Polygons;
            var polygonCalculator = new SketchPolygonCalculator(_coordinateConverter, true);

            for (var p = 0; p < polygons.Count; p++)
            {
                var polygon = polygons[p];

                for (var i = 0; i < polygon.PolyLines.Count; i++)
                {
                    // The polygon index p and line index i are both passed so each line element
                    // knows its place in the sketch.
                    var drawing3DLine = new DrawingSketchLine3D(polygon.PolyLines[i], p, i);
                    DrawingElements.Add(drawing3DLine);
                    DrawingElements.Add(drawing3DLine.StartPoint);
                    DrawingElements.Add(drawing3DLine.EndPoint);

                    if (showLabels)
                    {
                        DrawingElements.Add(drawing3DLine.LineMeasurementLabel3D);
                    }
                }

                if (polygon.IsClosed && sketch3D.SketchType == SketchType.CrosshairSketch)
                {
                    var poly3D = new DrawingSketchPolygon3D(p, polygon);
                    DrawingElements.Add(poly3D);

                    if (showLabels)
                    {
                        var area3D = new DrawingPolygonArea3D(p, poly3D, polygonCalculator);
                        DrawingElements.Add(area3D);
                    }
                }
            }
        }

        /// <summary>
        /// For each nested element, the element itself is added first, then its wall openings, then
        /// any arrowheads.
        /// </summary>
        private void AddNestedElements(DrawingSketchPolygon polygon)
        {
            foreach (var drawingSketchLine in polygon.NestedElements)
            {
                DrawingElements.Add(drawingSketchLine);

                AddWallOpenings(drawingSketchLine);
                AddLineArrows(drawingSketchLine);
            }
        }

        /// <summary>
        /// Elements with no nested list are skipped. Of the nested elements, only those of type
        /// DrawingSketchWallOpening are added.
        /// </summary>
        private void AddWallOpenings(DrawingElement element)
        {
            if (element.NestedElements != null)
            {
                foreach (var wallOpening in element.NestedElements.GetElements<DrawingSketchWallOpening>())
                {
                    DrawingElements.Add(wallOpening);
                }
            }
        }

        /// <summary>
        /// Elements that are not sketch lines get no arrows. The start and end styles are checked
        /// separately, so one line can yield zero, one or two arrowheads.
        /// </summary>
        private void AddLineArrows(DrawingElement element)
        {
            if (element is DrawingSketchLine drawingSketchLine)
            {
                if (drawingSketchLine.DrawingSketchLineStyle.StartLineStyle == LineEndStyle.Arrow)
                {
                    DrawingElements.Add(new DrawingArrowHead(drawingSketchLine, EArrowHeadPosition.InsideStart));
                }

                if (drawingSketchLine.DrawingSketchLineStyle.EndLineStyle == LineEndStyle.Arrow)
                {
                    DrawingElements.Add(new DrawingArrowHead(drawingSketchLine, EArrowHeadPosition.InsideEnd));
                }
            }
        }

        /// <summary>
        /// Element names are built from the index, for example "point_0" for the first point.
        /// </summary>
        private void AddPoints(IList<SketchPoint> points)
        {
            for (var i = 0; i < points.Count; i++)
            {
                var drawingSketchPoint = new DrawingSketchPoint("point_" + i, points[i], _coordinateConverter);
                DrawingElements.Add(drawingSketchPoint);
            }
        }

        /// <summary>
        /// Attached places are matched by line Id against the nested lines of the polygons already
        /// added. The first match records the line, the polygon's winding direction under the
        /// current converter, and the polygon's index within the filtered polygon list. Unattached
        /// or unmatched places keep a null line, index -1 and the Clockwise default, and still get
        /// an element.
        /// </summary>
        private void AddPlaces(XmlSerializableList<DocumentPlace> places)
        {
            var drawingPolygons = DrawingElements.GetElements<DrawingSketchPolygon>();

            for (var i = 0; i < places.Count; i++)
            {
                var documentPlace = places[i];

                DrawingSketchLine drawingCorrespondingLine = null;
                var polygonDirection = EPolygonDirection.Clockwise;

                var drawingPolygonId = -1;

                if (documentPlace.IsAttachedToLine)
                {
                    for (var j = 0; j < drawingPolygons.Count; j++)
                    {
                        var drawingPolygon = drawingPolygons[j];

                        var foundMatchingLine = false;

                        var innerDrawingSketchLines = drawingPolygon.NestedElements.GetElements<DrawingSketchLine>();
                        foreach (var innerSketchLine in innerDrawingSketchLines)
                        {
                            if (innerSketchLine.SketchLine.Id.Equals(documentPlace.LineId))
                            {
                                drawingCorrespondingLine = innerSketchLine;

                                polygonDirection = drawingPolygon.SketchPolygon.GetPolygonDirection(CoordinateConverter);

                                drawingPolygonId = j;
                                foundMatchingLine = true;

                                break;
                            }
                        }

                        // The inner break leaves only the foreach, so this flag is what stops the
                        // outer loop. As a result, the match in the earliest polygon wins.
                        if (foundMatchingLine)
                        {
                            break;
                        }
                    }

                    // Attached line not found, detach the place
                    if (drawingCorrespondingLine == null)
                    {
                        // Detaching changes the document's place object itself, not just the
                        // drawing. The place is still added below, with polygon index -1.
                        documentPlace.DetachPlaceholder();
                    }
                }

                DrawingElements.Add(new DrawingDocumentPlace(documentPlace, i, drawingPolygonId, drawingCorrespondingLine, polygonDirection));
            }
        }

        private void AddLabels(IList<SketchLabel> labels)
        {
            for (var i = 0; i < labels.Count; i++)
            {
                var drawingLabel = new DrawingSketchLabel(labels[i], i, _coordinateConverter);
                DrawingElements.Add(drawingLabel);
            }
        }

        private void AddMarkers(IList<SketchMarker> markers)
        {
            for (var i = 0; i < markers.Count; i++)
            {
                var drawingMarker = new DrawingSketchMarker(markers[i], i, _coordinateConverter);
                DrawingElements.Add(drawingMarker);
            }
        }

        /// <summary>
        /// Any exception from the visibility pass is swallowed, so a zoom change never fails
        /// because of label visibility.
        /// </summary>
        public override void SetLabelLengthThreshold(double zoom)
        {
            base.SetLabelLengthThreshold(zoom);

            try
            {
                CheckAndUpdateVisibility();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// Three element kinds are checked. Area elements are updated only for closed polygons, so
        /// an open polygon's area element keeps its previous visibility.
        /// </summary>
        private void CheckAndUpdateVisibility()
        {
            foreach (var element in DrawingElements)
            {
                if (element is DrawingMeasurementLabel drawingMeasurementLabel)
                {
                    var shouldBeVisible = ShouldBeVisible(drawingMeasurementLabel);
                    UpdateVisibility(drawingMeasurementLabel, shouldBeVisible);
                }

                if (element is DrawingPolygonArea drawingPolygonArea && drawingPolygonArea.Polygon.IsPolygonClosed)
                {
                    var shouldBeVisible = PolygonInfoFitsInBox2D(drawingPolygonArea.Polygon.SketchPolygon);
                    UpdateVisibility(drawingPolygonArea, shouldBeVisible);
                }

                if (element is DrawingExcavationVolume excavationVolume)
                {
                    var shouldBeVisible = PolygonInfoFitsInBox2D(excavationVolume.Vertices);
                    UpdateVisibility(excavationVolume, shouldBeVisible);
                }
            }

        }

        /// <summary>
        /// A line with zero or negative projected length never shows its label. Otherwise the
        /// length must strictly exceed 1.5 × FontScaleFactor × LabelLengthTresholdLine. For
        /// example, with a factor of 1 and a threshold of 2, the length must exceed 3.
        /// </summary>
        private bool ShouldBeVisible(DrawingMeasurementLabel label)
        {
            var drawingSketchLine = label.DrawingSketchLine;

            if (drawingSketchLine.ProjectedLength <= 0)
            {
                return false;
            }

            return drawingSketchLine.ProjectedLength > (DisplayOptionsFontScaleFactor()) * LabelLengthTresholdLine;
        }

        /// <summary>
        /// The 1.5 multiplier is applied on top of the font scale factor in every threshold check
        /// in this class.
        /// </summary>
        private double DisplayOptionsFontScaleFactor()
        {
            return 1.5 * DisplayOptions.FontScaleFactor;
        }

        /// <summary>
        /// Both the width and the height of the points' bounding box must strictly exceed their
        /// scaled thresholds. A box that clears only one of them returns false.
        /// </summary>
        private bool PolygonInfoFitsInBox2D(Point2D[] points)
        {
            var boundingBox = new Box2D();
            foreach (var p in points)
            {
                boundingBox.AddPoint(p);
            }

            var widthTresholdFit = boundingBox.Width > (DisplayOptionsFontScaleFactor()) * LabelLengthTresholdAreaWidth;
            var heightTresholdFit = boundingBox.Height > (DisplayOptionsFontScaleFactor()) * LabelLengthTresholdAreaHeight;
            return widthTresholdFit && heightTresholdFit;
        }

        /// <summary>
        /// Each polyline endpoint is passed through the current converter and only its X and Y are
        /// kept. The resulting box is then tested against the same area thresholds as the
        /// point-array overload.
        /// </summary>
        private bool PolygonInfoFitsInBox2D(SketchPolygon polygon)
        {
            var boundingBox = new Box2D();
            foreach (var polyLine in polygon.PolyLines)
            {
                var firstPoint = _coordinateConverter.Convert(polyLine.StartPoint);
                var secondPoint = _coordinateConverter.Convert(polyLine.EndPoint);

                boundingBox.AddPoint(new Point2D(firstPoint.X, firstPoint.Y));
                boundingBox.AddPoint(new Point2D(secondPoint.X, secondPoint.Y));
            }

            var widthTresholdFit = boundingBox.Width > (DisplayOptionsFontScaleFactor()) * LabelLengthTresholdAreaWidth;
            var heightTresholdFit = boundingBox.Height > (DisplayOptionsFontScaleFactor()) * LabelLengthTresholdAreaHeight;
            return widthTresholdFit && heightTresholdFit;
        }

        /// <summary>
        /// Uses the sketch's own bounding box unless it is a crosshair sketch with no lines and at
        /// most one point. In that case a synthetic box is built around a single point, because one
        /// point alone would give a box with no size.
        /// </summary>
        private void SetBoundingBoxMethod(Sketch3D sketch3D)
        {
            var countPoints = sketch3D.Points.Count;
            var countLines = sketch3D.Polygons.SelectMany(polygon => polygon.PolyLines).Count();

            // For example, a crosshair sketch with one point and no lines takes the else branch,
            // while the same sketch with two points, or any sketch with lines, uses GetBoundingBox
            // directly.
            if (!(sketch3D.SketchType == SketchType.CrosshairSketch && countLines <= 0) ||
                countPoints > 1)
            {
                _boundingBox3DFunction = sketch3D.GetBoundingBox;
            }
            else
            {
                // The anchor point is the first point if there is one, else the first polygon's
                // first start point, else the first secure point when requested. If none of these
                // applies, Box3D.DefaultBox is returned.
                _boundingBox3DFunction = (addSecurePoints) =>
                {
                    SketchPoint arbitaryPoint;

                    if (sketch3D.Points.Any())
                    {
                        arbitaryPoint = sketch3D.Points.First();
                    }
                    else if (sketch3D.Polygons.Any())
                    {
                        arbitaryPoint = sketch3D.Polygons.First().PolyLines.First().StartPoint;
                    }
                    else if (sketch3D.SecurePoints.Any() && addSecurePoints)
                    {
                        arbitaryPoint = sketch3D.SecurePoints.First();
                    }
                    else
                    {
                        return Box3D.DefaultBox;
                    }

                    // Passing false leaves secure points out of the base box even when
                    // addSecurePoints is true. A chosen secure point still contributes its two
                    // corners below.
                    var boundingBox = sketch3D.GetBoundingBox(false);

                    // The box grows one unit each way in X and Y at the anchor's height. For
                    // example, an anchor at (5, 7, 2) adds (4, 6, 2) and (6, 8, 2), giving at
                    // least a 2 by 2 extent.
                    var x1 = arbitaryPoint.X - 1;
                    var x2 = arbitaryPoint.X + 1;
                    var y1 = arbitaryPoint.Y - 1;
                    var y2 = arbitaryPoint.Y + 1;

                    boundingBox.AddPoint(new Point3D(x1, y1, arbitaryPoint.Z));
                    boundingBox.AddPoint(new Point3D(x2, y2, arbitaryPoint.Z));
                    return boundingBox;
                };
            }
        }
    }
}
