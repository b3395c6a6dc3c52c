/*
 * Routes touch gestures and editing commands on a sketch to a single active drawing builder, and
 * writes what that builder produces back into the active sketch through the sketch service. The
 * active-builder field is the shared state most methods read: type checks choose how a gesture is
 * handled. UpdateActiveSketchAndLayers, called after nearly every change, commits a complete
 * builder, runs its state-manager callbacks and falls back to the empty builder once the builder
 * is idle or complete. Gestures are expected in order: OnContact stores the touch origin,
 * OnSingleMove drags from it, and OnNoContact ends the drag and clears the move flag. Edits push a
 * memento before they change anything, and Undo pops mementos either one step at a time or back to
 * the last one stored with the cancel flag. Line-level tools (intersect, hidden corner,
 * measurements, point and line removal) edit the polygon's line list directly and then rebuild the
 * drawing model.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.AppController.Validators;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvatia.Framework.Logging;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Telrenex.Api.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    /// <summary>
    /// Holds one builder at a time in _activeBuilder. The static
    /// DrawingSketchBuilder.SketchEmptyBuilder instance stands for "no tool", and
    /// IsAnyBuilderActive compares against it by reference. Most Is...Active checks compare the
    /// builder's exact runtime type, so a new builder subclass needs its own check before gestures
    /// reach it.
    /// </summary>
    public class SketchDrawController : ISketchDrawController
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchDrawController));
        private readonly DataContext _dataContext;
        private readonly ISketchService _sketchService;
        private readonly DrawingSketchModel _model;
        private readonly SketchController _sketchController;
        /// <summary>
        /// Fetched once from the model in the constructor and never reassigned. Hit lookups,
        /// selection clearing, snapping points and coordinate conversion all go through this layer.
        /// </summary>
        private readonly DrawingSketchLayer _activeLayer;

        /// <summary>
        /// The current tool. Code that reads this field directly skips the OsType stamping done by
        /// the ActiveBuilder getter; only reads through the property get it.
        /// </summary>
        private DrawingSketchBuilder _activeBuilder;
        /// <summary>
        /// Touch origin recorded by OnContact. It is passed as the second argument of every
        /// SingleMove and reused by AddPoint as the tap position, so it holds the last contact
        /// until the next one.
        /// </summary>
        private World2DPoint _contactPosition;
        /// <summary>
        /// Set once a drag has been forwarded to a builder. For markers and wall openings, a false
        /// value marks the first move, which replays the contact first. OnNoContact sends the
        /// release to polygon, marker, label and wall-opening builders only when this flag is set,
        /// and clears it.
        /// </summary>
        private bool _singleMoveFlag;
        /// <summary>
        /// When true, GetSnapping builds a SnappingCalculator for new polygon and point builders;
        /// otherwise they get NoSnapping. Changing it does not affect a builder that already holds
        /// its snapping object.
        /// </summary>
        private bool _isSnappingEnabled;
        /// <summary>
        /// Copied into polygon and polygon-point builders on each contact and when a point is
        /// long-pressed; this controller only stores and forwards it.
        /// </summary>
        private double _snappingRadius;
        /// <summary>
        /// Text typed for a label that has no SketchLabel yet. It becomes the label text when the
        /// label builder is committed, and is reset to empty right after.
        /// </summary>
        private string _customInputText;
        /// <summary>
        /// Undo history of document and builder snapshots; StoreMemento pushes entries and Undo
        /// pops them.
        /// </summary>
        private readonly MementoHistory<SketchMemento> _undoStack;
        private double _longPressMoveRadius;
        /// <summary>
        /// Set by the style setters and AddPoint, and cleared at the end of every
        /// UpdateActiveSketchAndLayers, so it only lasts until the next commit.
        /// IsLineUpdateNecessary and IsPointUpdateNecessary read it so that a short selection can
        /// still rewrite the polygon.
        /// </summary>
        private bool _modified;

        /// <summary>
        /// Seventeen direction angles in radians: every multiple of 30 and 45 degrees from 0
        /// through 2π, with both 0 and 2π present. GetSnapping hands them, together with the
        /// layer's point positions, to SnappingCalculator.
        /// </summary>
        private static readonly double[] SnappingAngles =
            new[]
            {
                0.0,
                Math.PI / 6.0,
                Math.PI / 4.0,
                Math.PI / 3.0,
                Math.PI / 2.0,
                2.0 * Math.PI / 3.0,
                3.0 * Math.PI / 4.0,
                5.0 * Math.PI / 6.0,
                Math.PI,
                7.0 * Math.PI / 6.0,
                5.0 * Math.PI / 4.0,
                4.0 * Math.PI / 3.0,
                3.0 * Math.PI / 2.0,
                5.0 * Math.PI / 3.0,
                7.0 * Math.PI / 4.0,
                11.0 * Math.PI / 6.0,
                2.0 * Math.PI
            };

        private const double Pi = 3.1415926535897931;
        private const double PiHalf = 1.5707963267948966;

        public event EventHandler BuilderStateChanged;
        public event EventHandler ElementChanged;
        public event EventHandler PositionChanged;
        public event EventHandler SnappingChanged;
        /// <summary>
        /// Raised by FixHiddenCorner with true after the corner was moved, or with false when no
        /// new corner position could be computed. The saved line is cleared only on success.
        /// </summary>
        public event EventHandler<bool> HiddenCornerFinished;
        /// <summary>
        /// Line saved by SaveHiddenCornerLine in the first step of the two-step hidden-corner edit.
        /// While it is set, a tap on a polygon point during line editing completes the edit. It is
        /// cleared on success, by CancelHiddenCorner, and by any tap made while no builder is
        /// working.
        /// </summary>
        private DrawingSketchLine _savedHiddenCornerLine;

        /// <summary>
        /// Starts with the empty builder and an empty history. The constructor does not subscribe
        /// to data changes; SetupBinding has to be called before OnDataChanged will rebuild the
        /// model.
        /// </summary>
        public SketchDrawController(
            DataContext dataContext,
            ISketchService sketchService,
            DrawingSketchModel model,
            SketchController sketchController)
        {
            _dataContext = dataContext;
            _sketchService = sketchService;
            _model = model;
            _sketchController = sketchController;
            _activeBuilder = DrawingSketchBuilder.SketchEmptyBuilder;
            _activeLayer = model.GetLayer(10);
            _undoStack = new MementoHistory<SketchMemento>();
        }

        // Properties

        public DrawingSketchBuilder ActiveBuilder
        {
            // Stamps the service's current OsType onto the builder on every read, so a builder
            // restored by Undo or set from outside picks up the value the next time it is read
            // through this getter.
            get
            {
                if (_activeBuilder != null)
                    _activeBuilder.OsType = _sketchService.OsType;
                return _activeBuilder;
            }
            set
            {
                _activeBuilder = value;
            }
        }

        public DrawingSketchLayer ActiveLayer { get { return _activeLayer; } }

        public ActiveDocument ActiveDocument
        {
            get { return _dataContext.ActiveDocument; }
        }

        public Sketch ActiveSketch
        {
            get { return _dataContext.ActiveDocument.Sketch; }
        }

        public ICoordinateConverter CoordinateConverter
        {
            get { return _dataContext.ActiveDocument.Sketch.GetCoordinateConverter(); }
        }

        public bool IsLineLabelActive
        {
            // Short-circuit evaluation keeps the cast from running unless a wall-opening builder
            // is active.
            get { return IsWallOpeningBuilderActive && ((WallOpeningBuilder)_activeBuilder).IsLineLabelSelected; }
        }

        public bool IsCurrentLineMeasured
        {
            get { return IsPolygonLineBuilderActive && ((SketchPolygonLineBuilder)ActiveBuilder).SelectedLine.IsMeasured; }
        }

        public bool IsPolygonMeasured
        {
            get
            {
                // Looks at the root element of whichever builder is active, not only polygon
                // builders, and reports whether any line of its polygon carries a measurement. A
                // non-polygon root or the empty builder gives false.
                if (IsAnyBuilderActive)
                {
                    var rootElement = _activeBuilder.RootElement as DrawingSketchPolygon;
                    if (rootElement != null)
                    {
                        return rootElement.SketchPolygon.PolyLines.Any(line => line.IsMeasured);
                    }
                }
                return false;
            }
        }

        public bool IsPolygonBuilderActive
        {
            get
            {
                // Exact type comparison, so a subclass of SketchPolygonBuilder would not count.
                // With a null builder the null-conditional yields null, which compares unequal, so
                // the result is false.
                return _activeBuilder?.GetType() == typeof(SketchPolygonBuilder);
            }
        }

        public bool IsPolygonPointBuilderActive
        {
            get
            {
                // Both the draw and the on-photo variant count; CreateSketchPolygonPointBuilder
                // chooses between them by sketch type.
                return _activeBuilder?.GetType() == typeof(SketchDrawPolygonPointBuilder) || _activeBuilder?.GetType() == typeof(SketchOnPhotoPolygonPointBuilder);
            }
        }

        public bool IsPolygonLineBuilderActive
        {
            get
            {
                // Both line-builder variants count; CreateSketchPolygonLineBuilder chooses between
                // them by sketch type.
                return _activeBuilder?.GetType() == typeof(SketchDrawPolygonLineBuilder) || _activeBuilder?.GetType() == typeof(SketchOnPhotoPolygonLineBuilder);
            }
        }
        public bool IsSketchLabelBuilderActive
        {
            get
            {
                return _activeBuilder?.GetType() == typeof(SketchLabelBuilder);
            }
        }
        public bool IsSketchMarkerBuilderActive
        {
            get { return _activeBuilder?.GetType() == typeof(SketchMarkerBuilder); }
        }

        public bool IsWallOpeningBuilderActive
        {
            get
            {
                return _activeBuilder?.GetType() == typeof(WallOpeningBuilder);
            }
        }

        public bool IsPointBuilderActive
        {
            get
            {
                return _activeBuilder?.GetType() == typeof(SketchPointBuilder);
            }
        }

        public bool IsSketchLabelPopupActive
        {
            get
            {
                // Casts without a type check, so callers must first make sure a label builder is
                // active, as HandleBackPress does; with any other builder the cast throws.
                return ((SketchLabelBuilder)_activeBuilder).HasValidMoveSelection;
            }
        }

        public bool NeedModify
        {
            get
            {
                return IsWallOpeningBuilderActive && ((WallOpeningBuilder)_activeBuilder).OpenModify;
            }
        }

        public bool CanBeScrolled
        {
            get
            {
                // Scrolling is allowed only while a polygon point or line is selected but not
                // being dragged.
                return (IsPolygonPointBuilderActive || IsPolygonLineBuilderActive) && !IsPointInMove && !IsLineInMove;
            }
        }

        public bool IsPointLongSelected
        {
            get
            {
                return IsPolygonPointBuilderActive && ((SketchPolygonPointBuilder)_activeBuilder).IsLongSelected;
            }
        }

        public bool IsLineLongSelected
        {
            get
            {
                return IsPolygonLineBuilderActive && ((SketchPolygonLineBuilder)_activeBuilder).IsLongSelected;
            }
        }

        public bool IsLongSelectedOrInMove
        {
            get
            {
                // Done ignores calls while this is true, so a selection that is being dragged is
                // not finished in the middle of the gesture.
                return IsLineLongSelected || IsPointLongSelected || IsLineInMove || IsPointInMove;
            }
        }

        public bool IsSketchLabelSelected
        {
            get
            {
                // Same precondition as IsSketchLabelPopupActive: only valid while a label builder
                // is active.
                return ((SketchLabelBuilder)_activeBuilder).IsSketchLabelComplete;
            }
        }

        public bool IsDoneSelectable
        {
            get
            {
                return IsPolygonBuilderActive && ((SketchPolygonBuilder)_activeBuilder).SketchPolygonReadyForDone;
            }
        }

        public bool IsFinished
        {
            get
            {
                // True when the polygon builder is either complete or idle; false for every other
                // builder type, including the empty one.
                return IsPolygonBuilderActive && (((SketchPolygonBuilder)_activeBuilder).IsComplete || ((SketchPolygonBuilder)_activeBuilder).IsIdle);
            }
        }

        public bool IsAreaPolyBuilderActive
        {
            get
            {
                return _activeBuilder?.GetType() == typeof(SketchPolygonBuilder) && ((SketchPolygonBuilder)_activeBuilder).IsAreaModeOn;
            }
        }

        public bool IsAnyBuilderActive
        {
            get
            {
                // Reference comparison with the shared empty builder. A builder restored by Undo
                // that is that same instance also counts as inactive.
                return _activeBuilder != DrawingSketchBuilder.SketchEmptyBuilder;
            }
        }

        public bool IsPointInMove
        {
            get
            {
                return IsPolygonPointBuilderActive && ((SketchPolygonPointBuilder)_activeBuilder).IsInMove;
            }
        }

        public bool IsLineInMove
        {
            get
            {
                return IsPolygonLineBuilderActive && ((SketchPolygonLineBuilder)_activeBuilder).IsInMove;
            }
        }

        public bool ShowDefaultToolbar
        {
            get
            {
                // The short-circuit order matters: when no builder is active, the builder's own
                // flags are never read.
                return !IsAnyBuilderActive || _activeBuilder.NoCustomToolbar || _activeBuilder.IsIdle;
            }
        }

        public bool IsSnappingEnabled
        {
            get
            {
                return _isSnappingEnabled;
            }
            set { _isSnappingEnabled = value; }
        }

        public bool IsTypeWallOpening
        {
            get
            {
                // Uses 'is', so unlike the exact-type checks above it also accepts subclasses of
                // WallOpeningBuilder. Rotate relies on this check.
                return _activeBuilder is WallOpeningBuilder && ((WallOpeningBuilder)_activeBuilder).IsTypeWallOpening;
            }
        }

        public bool IsLineUpdateNecessary
        {
            get
            {
                if (IsPolygonLineBuilderActive)
                {
                    // Equivalent to "not a short selection, or the selection was modified". A
                    // brief tap on a line with no style change yields false, so committing the
                    // line builder skips rebuilding the polygon. After SetSketchLineStyle sets
                    // _modified, the same tap yields true.
                    return !((SketchPolygonLineBuilder)_activeBuilder).IsShortSelected || (((SketchPolygonLineBuilder)_activeBuilder).IsShortSelected && _modified);
                }
                return false;
            }
        }
        public bool IsPointUpdateNecessary
        {
            get
            {
                if (IsPolygonPointBuilderActive)
                {
                    // Same rule for points: a short selection triggers a rebuild only after
                    // SetSketchPointStyle or another change has set _modified.
                    return !((SketchPolygonPointBuilder)_activeBuilder).IsShortSelected || (((SketchPolygonPointBuilder)_activeBuilder).IsShortSelected && _modified);
                }
                return false;
            }
        }

        public bool IsP2pLineSelected
        {
            get
            {
                // Resolves the selected line back to the active sketch by polygon and line index,
                // and reports whether either endpoint is measured. Returns false when there is no
                // line builder or no selection, or when the polygon is not in the sketch. Any
                // exception while resolving, such as one from a root element that is not a
                // polygon, is logged and also gives false.
                try
                {
                    var sketchPolygonLineBuilder = _activeBuilder as SketchPolygonLineBuilder;
                    var drawingSketchPolygon = _activeBuilder.RootElement as DrawingSketchPolygon;
                    var selectedLine = sketchPolygonLineBuilder?.SelectedLine;
                    if (selectedLine == null)
                    {
                        return false;
                    }

                    int polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(drawingSketchPolygon.SketchPolygon);
                    if (polygonIndex < 0)
                    {
                        return false;
                    }

                    int lineIndex = drawingSketchPolygon.SketchPolygon.PolyLines.IndexOf(selectedLine.SketchLine);
                    // The line is read from the service's sketch at the found indices rather than
                    // from the drawing element, so the flags come from the stored model.
                    var sketchPolygon = _sketchService.ActiveSketch.Polygons[polygonIndex];
                    var sketchLine = sketchPolygon.PolyLines[lineIndex];
                    return sketchLine.StartPoint.IsMeasured || sketchLine.EndPoint.IsMeasured;
                }
                catch (Exception ex)
                {
                    Logger.Error("Error in CanIntersect", ex);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns the stored text of the label under edit. Returns an empty string when no label
        /// builder is active or when the label has no SketchLabel yet.
        /// </summary>
        public string GetSelectedLabelText()
        {
            if (IsSketchLabelBuilderActive)
            {
                var labelSketchItem = ((SketchLabelBuilder)_activeBuilder).SketchLabelText;
                if (labelSketchItem.SketchLabelText != null)
                {
                    return labelSketchItem.SketchLabelText.LabelText;
                }
            }
            return string.Empty;
        }

        public double SnappingRadius
        {
            get
            {
                return _snappingRadius;
            }
            set
            {
                _snappingRadius = value;
            }
        }

        public string CustomInputText
        {
            get { return _customInputText; }
            set { _customInputText = value; }
        }

        public bool FastTapRequested
        {
            get
            {
                // Reads the flag from whichever builder is active, including the empty one.
                return _activeBuilder.IsFastPressRequested;
            }
        }

        public double LongPressMoveRadius
        {
            get { return _longPressMoveRadius; }
            set { _longPressMoveRadius = value; }
        }

        /// <summary>
        /// Only rebuilds the drawing model from the sketch; it does not commit the active builder.
        /// </summary>
        public void UpdateAll()
        {
            UpdateModel();
        }

        /// <summary>
        /// Drops the current builder without calling Done on it, and clears the layer selection.
        /// </summary>
        public void Initalize()
        {
            _activeBuilder = DrawingSketchBuilder.SketchEmptyBuilder;
            _activeLayer.ClearSelection();
        }

        /// <summary>
        /// Only raises ElementChanged; the model itself is not rebuilt here.
        /// </summary>
        public void RefreshEditLayer()
        {
            NotifyElementChanged();
        }

        /// <summary>
        /// Builds a fresh snapping strategy on each call and captures the layer's current point
        /// positions, so each new builder snaps against the points that exist when it is created.
        /// </summary>
        private ISnapping GetSnapping()
        {
            return _isSnappingEnabled ? new SnappingCalculator(SnappingAngles, GetSketchPoints()) : new NoSnapping();
        }

        /// <summary>
        /// Collects the positions of the active layer's elements that are DrawingSketchPoint
        /// instances; other element types are skipped.
        /// </summary>
        private IList<World2DPoint> GetSketchPoints()
        {
            var result = new List<World2DPoint>();
            foreach (var element in _activeLayer.Elements)
            {
                var point = element as DrawingSketchPoint;
                if (point != null)
                {
                    result.Add(point.Position);
                }
            }
            return result;
        }

        /// <summary>
        /// Second step of the hidden-corner edit. The saved line's corner that matches the tapped
        /// point is moved to the foot of the perpendicular dropped from the line's other end onto
        /// the neighbouring line, so the saved line then meets that neighbour at a right angle. If
        /// no position results, HiddenCornerFinished reports false and the lines are left
        /// unchanged. Otherwise the builder is finished and committed, the corner coordinates are
        /// written into the line and its neighbour, measured lengths are recomputed and the polygon
        /// is stored.
        /// </summary>
        private void FixHiddenCorner(int polygonIndex, int lineIndex, DrawingSketchLine selectedLine, DrawingSketchPoint hiddenCorner)
        {
            var sketchPolygon = _sketchService.ActiveSketch.Polygons[polygonIndex];
            var sketchLine = sketchPolygon.PolyLines[lineIndex];
            // Neighbours wrap around the line list. With four lines and lineIndex 0, prevLine is
            // at (0 + 4 - 1) % 4 = 3 and nextLine is at (0 + 1) % 4 = 1.
            var prevLine = sketchPolygon.PolyLines[(lineIndex + sketchPolygon.PolyLines.Count - 1) % sketchPolygon.PolyLines.Count];
            var nextLine = sketchPolygon.PolyLines[(lineIndex + 1) % sketchPolygon.PolyLines.Count];
            var converter = ActiveLayer.CoordinateConverter;
            // A null hiddenCorner leaves selectedPoint null. GetIntersectionPoint then returns
            // null, which ends the edit with a false result.
            var selectedPoint = hiddenCorner?.GetSketchPoint(converter);

            bool isStartPoint;

            var intersectionPoint = GetIntersectionPoint(sketchPolygon, sketchLine, prevLine, nextLine, converter, selectedPoint, out isStartPoint);

            if (intersectionPoint == null)
            {
                HiddenCornerFinished?.Invoke(this, false);
                return;
            }
            // The builder is finished and committed before the model lines are edited; the polygon
            // and lines used below were looked up beforehand.
            _activeBuilder.Done();
            Done();
            // Converted from layer coordinates into a SketchPoint so that its X, Y and Z can be
            // copied.
            var sketchPoint = converter.Convert(intersectionPoint);
            if (isStartPoint)
            {
                // The coordinates are copied field by field into the existing endpoint objects of
                // both lines that meet at the corner, so the two lines stay joined at the new
                // position.
                sketchLine.StartPoint.X = sketchPoint.X;
                sketchLine.StartPoint.Y = sketchPoint.Y;
                sketchLine.StartPoint.Z = sketchPoint.Z;
                prevLine.EndPoint.X = sketchPoint.X;
                prevLine.EndPoint.Y = sketchPoint.Y;
                prevLine.EndPoint.Z = sketchPoint.Z;
            }
            else
            {
                sketchLine.EndPoint.X = sketchPoint.X;
                sketchLine.EndPoint.Y = sketchPoint.Y;
                sketchLine.EndPoint.Z = sketchPoint.Z;
                nextLine.StartPoint.X = sketchPoint.X;
                nextLine.StartPoint.Y = sketchPoint.Y;
                nextLine.StartPoint.Z = sketchPoint.Z;
            }

            // Only lines that already carry a measurement get a new length from their projected
            // geometry; unmeasured lines keep their previous Measurement value.
            prevLine.Measurement = prevLine.IsMeasured ? prevLine.GetProjectedLength(converter) : prevLine.Measurement;
            nextLine.Measurement = nextLine.IsMeasured ? nextLine.GetProjectedLength(converter) : nextLine.Measurement;
            sketchLine.Measurement = sketchLine.IsMeasured ? sketchLine.GetProjectedLength(converter) : sketchLine.Measurement;
            // The drawing line saved in the first step takes over the model line's new
            // measurement.
            selectedLine.Measurement = sketchLine.Measurement;
            // As on intersect, the moved corner counts as measured if either end of the saved line
            // was measured. Other code treats a measured point as blocking scaling, so this flag
            // matters.
            var isCornerMeasured = sketchLine.StartPoint.IsMeasured || sketchLine.EndPoint.IsMeasured;
            if (isStartPoint)
            {
                sketchLine.StartPoint.IsMeasured |= isCornerMeasured;
                prevLine.EndPoint.IsMeasured |= isCornerMeasured;
            }
            else
            {
                sketchLine.EndPoint.IsMeasured |= isCornerMeasured;
                nextLine.StartPoint.IsMeasured |= isCornerMeasured;
            }

            // Pushes the edited polygon to the service; HiddenCorner rebuilds the drawing model
            // afterwards through UpdateAll.
            _sketchService.ActiveSketch.AddUpdatePolygon(sketchPolygon);
            _savedHiddenCornerLine = null;
            HiddenCornerFinished?.Invoke(this, true);
            return;
        }

        /// <summary>
        /// For each neighbour, drops a perpendicular from the far end of the selected line onto
        /// that neighbour and checks whether the foot differs from the shared corner. If the
        /// previous line already meets the selected line at a right angle, the foot from the
        /// selected line's end lands exactly on prevLine.EndPoint, and that side gives false. The
        /// result is true when at least one side could move. The non-short-circuit | evaluates both
        /// sides.
        /// </summary>
        private bool CanFixHiddenCorner(int polygonIndex, int lineIndex)
        {
            var sketchPolygon = _sketchService.ActiveSketch.Polygons[polygonIndex];
            var sketchLine = sketchPolygon.PolyLines[lineIndex];
            var prevLine = sketchPolygon.PolyLines[(lineIndex + sketchPolygon.PolyLines.Count - 1) % sketchPolygon.PolyLines.Count];
            var nextLine = sketchPolygon.PolyLines[(lineIndex + 1) % sketchPolygon.PolyLines.Count];
            var converter = ActiveLayer.CoordinateConverter;
            var prevPerp = IntersectLineHelper.GetPerpendicularPointFromPointToLine(converter.Convert(sketchLine.EndPoint), converter.Convert(prevLine.StartPoint), converter.Convert(prevLine.EndPoint));
            var nextPerp = IntersectLineHelper.GetPerpendicularPointFromPointToLine(converter.Convert(sketchLine.StartPoint), converter.Convert(nextLine.StartPoint), converter.Convert(nextLine.EndPoint));
            var prevIntersect = !SketchPoint.IsSamePosition(converter.Convert(prevPerp), prevLine.EndPoint);
            var nextIntersect = !SketchPoint.IsSamePosition(converter.Convert(nextPerp), nextLine.StartPoint);
            return prevIntersect | nextIntersect;
        }

        /// <summary>
        /// Works out which end of the line the tapped point is. If it matches the end point,
        /// returns the foot of the perpendicular from the line's start point onto the next line and
        /// sets isStartPoint to false. If it matches the start point, returns the foot from the end
        /// point onto the previous line and sets isStartPoint to true. A point matching neither
        /// end, or a null point, returns null. The end point is checked first, so a zero-length
        /// line is treated as an end-point edit.
        /// </summary>
        private World2DPoint GetIntersectionPoint(SketchPolygon sketchPolygon, SketchLine sketchLine, SketchLine prevLine, SketchLine nextLine, ICoordinateConverter converter, SketchPoint selectedPoint, out bool isStartPoint)
        {
            World2DPoint intersectionPoint = null;
            isStartPoint = false;
            if (selectedPoint != null)
            {
                if (SketchPoint.IsSamePosition(selectedPoint, sketchLine.EndPoint))
                {
                    isStartPoint = false;
                    intersectionPoint = IntersectLineHelper.GetPerpendicularPointFromPointToLine(converter.Convert(sketchLine.StartPoint), converter.Convert(nextLine.StartPoint),
                        converter.Convert(nextLine.EndPoint));
                }
                else if (SketchPoint.IsSamePosition(selectedPoint, sketchLine.StartPoint))
                {
                    isStartPoint = true;
                    intersectionPoint = IntersectLineHelper.GetPerpendicularPointFromPointToLine(converter.Convert(sketchLine.EndPoint), converter.Convert(prevLine.StartPoint),
                        converter.Convert(prevLine.EndPoint));
                }
            }

            return intersectionPoint;
        }

        /// <summary>
        /// First step of the hidden-corner edit: remembers the currently selected line. A line that
        /// is already saved is kept, so calling this twice does not replace the first choice.
        /// </summary>
        public void SaveHiddenCornerLine()
        {
            if (!IsPolygonLineBuilderActive)
            {
                return;
            }
            var selectedLine = (_activeBuilder as SketchPolygonLineBuilder)?.SelectedLine;
            if(_savedHiddenCornerLine == null)
            {
                _savedHiddenCornerLine = selectedLine;
            }
        }

        /// <summary>
        /// Completes the hidden-corner edit for the saved line, using the active builder's root
        /// polygon to find the indices. A memento without the cancel flag is stored first, so a
        /// single Undo step restores the polygon. Nothing happens when no line was saved.
        /// </summary>
        public void HiddenCorner(DrawingSketchPoint hiddenCorner)
        {
            if (!IsPolygonLineBuilderActive)
                return;

            var rootElement = _activeBuilder.RootElement as DrawingSketchPolygon;

            if (_savedHiddenCornerLine != null)
            {
                var polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(rootElement.SketchPolygon);
                var lineIndex = rootElement.SketchPolygon.PolyLines.IndexOf(_savedHiddenCornerLine.SketchLine);
                StoreMemento(false);

                FixHiddenCorner(polygonIndex, lineIndex, _savedHiddenCornerLine, hiddenCorner);
                UpdateAll();
            }
        }

        /// <summary>
        /// Offered only while no hidden-corner line is saved and the selected line has at least one
        /// neighbour that is not already perpendicular to it; the private overload does the
        /// geometry.
        /// </summary>
        public bool CanFixHiddenCorner()
        {
            if (!IsPolygonLineBuilderActive)
                return false;

            var rootElement = _activeBuilder.RootElement as DrawingSketchPolygon;
            var selectedLine = (_activeBuilder as SketchPolygonLineBuilder)?.SelectedLine;
            var polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(rootElement.SketchPolygon);
            var lineIndex = rootElement.SketchPolygon.PolyLines.IndexOf(selectedLine.SketchLine);

            return _savedHiddenCornerLine == null && CanFixHiddenCorner(polygonIndex, lineIndex);
        }


        /// <summary>
        /// Removes the selected line and extends its two neighbours to their intersection. For
        /// lines A→B (previous), B→C (selected) and C→D (next), with AB and CD meeting at P, the
        /// result is A→P and P→D. The indices are taken before the builder is finished, and the
        /// polygon and lines are re-read by index afterwards. When the helper returns no
        /// intersection, the lines stay as they are, but the memento, the polygon update and the
        /// model rebuild still happen.
        /// </summary>
        public void Intersect()
        {
            if (IsPolygonLineBuilderActive)
            {
                StoreMemento(false);
                var sketchPolygonLineBuilder = _activeBuilder as SketchPolygonLineBuilder;
                var rootElement = _activeBuilder.RootElement as DrawingSketchPolygon;
                var selectedLine = sketchPolygonLineBuilder.SelectedLine;
                int polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(rootElement.SketchPolygon);
                int lineIndex = rootElement.SketchPolygon.PolyLines.IndexOf(selectedLine.SketchLine);
                sketchPolygonLineBuilder.Done();
                Done();
                var sketchPolygon = _sketchService.ActiveSketch.Polygons[polygonIndex];
                var sketchLine = sketchPolygon.PolyLines[lineIndex];
                var prevLine = sketchPolygon.PolyLines[(lineIndex + sketchPolygon.PolyLines.Count - 1) % sketchPolygon.PolyLines.Count];
                var nextLine = sketchPolygon.PolyLines[(lineIndex + 1) % sketchPolygon.PolyLines.Count];
                var coordinateConverter = ActiveLayer.CoordinateConverter;

                var prevLineStartPoint = prevLine.StartPoint;
                var prevLineEndPoint = prevLine.EndPoint;
                var nextLineStartPoint = nextLine.StartPoint;
                var nextLineEndPoint = nextLine.EndPoint;

                if (prevLineStartPoint != null && prevLineEndPoint != null && nextLineStartPoint != null && nextLineEndPoint != null)
                {
                    var intersectionPoint = IntersectLineHelper.GetIntersectionPoint(
                        coordinateConverter.Convert(prevLineStartPoint),
                        coordinateConverter.Convert(prevLineEndPoint),
                        coordinateConverter.Convert(nextLineStartPoint),
                        coordinateConverter.Convert(nextLineEndPoint));
                    if (intersectionPoint != null)
                    {
                        var sketchPoint = coordinateConverter.Convert(intersectionPoint);

                        var isPrevMeasured = prevLine.IsMeasured;
                        var isNextMeasured = nextLine.IsMeasured;
                        // The new corner counts as measured when either end of the removed line
                        // was measured; the flag is set on the new point object itself.
                        if (sketchLine.StartPoint.IsMeasured || sketchLine.EndPoint.IsMeasured)
                        {
                            sketchPoint.IsMeasured = true;
                        }
                        // Both neighbours get the same SketchPoint instance as their shared
                        // corner.
                        prevLine.EndPoint = sketchPoint;
                        nextLine.StartPoint = sketchPoint;
                        sketchPolygon.PolyLines.Remove(sketchLine);
                        // Measured neighbours get their new projected length. Their flags were
                        // read before the endpoints were replaced.
                        if (isPrevMeasured)
                        {
                            prevLine.Measurement = prevLine.GetProjectedLength(ActiveLayer.CoordinateConverter);
                        }
                        if (isNextMeasured)
                        {
                            nextLine.Measurement = nextLine.GetProjectedLength(ActiveLayer.CoordinateConverter);
                        }
                    }
                }

                _sketchService.ActiveSketch.AddUpdatePolygon(sketchPolygon);
                UpdateAll();
            }
        }

        /// <summary>
        /// Starts a new polygon whose index is the current polygon count, so it is appended after
        /// the existing ones; without a sketch the index is 0. The memento carries the cancel flag,
        /// so Cancel unwinds every step of the drawing back to this point. SnappingChanged is
        /// raised before GetSnapping builds the builder's snapping strategy.
        /// </summary>
        public void DrawPolygon()
        {
            int selectedIndex = 0;
            if (_dataContext.ActiveDocument.Sketch != null)
            {
                selectedIndex = _dataContext.ActiveDocument.Sketch.Polygons.Count;
            }
            NotifySnappingChanged();
            StoreMemento(true);
            _activeBuilder = new SketchPolygonBuilder(selectedIndex, GetSnapping(), ActiveLayer.CoordinateConverter, false);
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Same sequence as DrawPolygon, but the builder is created with true as its last argument;
        /// IsAreaPolyBuilderActive reports this builder's area mode.
        /// </summary>
        public void DrawArea()
        {
            int selectedIndex = 0;
            if (_dataContext.ActiveDocument.Sketch != null)
            {
                selectedIndex = _dataContext.ActiveDocument.Sketch.Polygons.Count;
            }
            NotifySnappingChanged();
            StoreMemento(true);
            _activeBuilder = new SketchPolygonBuilder(selectedIndex, GetSnapping(), ActiveLayer.CoordinateConverter, true);
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Starts a new marker at index Markers.Count. The cancel-flag memento lets Cancel return
        /// to the state before the tool started.
        /// </summary>
        public void DrawMarker()
        {
            int selectedIndex = 0;
            if (_dataContext.ActiveDocument.Sketch != null)
            {
                selectedIndex = _dataContext.ActiveDocument.Sketch.Markers.Count;
            }
            StoreMemento(true);
            _activeBuilder = new SketchMarkerBuilder(selectedIndex, ActiveLayer.CoordinateConverter);
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Starts a new label at index Labels.Count, again after a cancel-flag memento.
        /// </summary>
        public void AddText()
        {
            int selectedIndex = 0;
            if (_dataContext.ActiveDocument.Sketch != null)
            {
                selectedIndex = _dataContext.ActiveDocument.Sketch.Labels.Count;
            }
            StoreMemento(true);
            _activeBuilder = new SketchLabelBuilder(selectedIndex, ActiveLayer.CoordinateConverter);
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Switches from editing a line to adding an opening on it. The selection and root polygon
        /// are captured first, because finishing and committing the line builder can replace the
        /// active builder with the empty one. The memento is stored after that commit. The new
        /// opening's index equals the line's current opening count, so UpdateActiveSketchAndLayers
        /// later appends it rather than replacing an existing one.
        /// </summary>
        public void AddWallOpening()
        {
            if (IsPolygonLineBuilderActive)
            {
                var sketchPolygonLineBuilder = (SketchPolygonLineBuilder)_activeBuilder;
                var selectedLine = sketchPolygonLineBuilder.SelectedLine;
                var rootElement = (DrawingSketchPolygon)sketchPolygonLineBuilder.RootElement;
                sketchPolygonLineBuilder.Done();
                UpdateActiveSketchAndLayers();
                StoreMemento(true);
                int polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(rootElement.SketchPolygon);
                int lineIndex = rootElement.SketchPolygon.PolyLines.IndexOf(selectedLine.SketchLine);
                int selectedIndex = _sketchService.ActiveSketch.Polygons[polygonIndex].PolyLines[lineIndex].WallOpening.Count;
                _activeBuilder = new WallOpeningBuilder(polygonIndex, lineIndex, selectedIndex, rootElement, selectedLine, ActiveLayer.CoordinateConverter, _sketchService.IsScaled);
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// Forgets the saved line and finishes the current builder through Done.
        /// </summary>
        public void CancelHiddenCorner()
        {
            _savedHiddenCornerLine = null;
            Done();
        }

        /// <summary>
        /// Finishes and commits the active builder. Calls made while no builder is active, or while
        /// a point or line is long-selected or being dragged, do nothing. Exceptions from the
        /// builder are logged and swallowed, so callers cannot tell whether the commit succeeded.
        /// </summary>
        public void Done()
        {
            if (IsAnyBuilderActive && !IsLongSelectedOrInMove)
            {
                try
                {
                    _activeBuilder.Done();
                    NotifyElementChanged();
                    UpdateActiveSketchAndLayers();
                }
                catch (Exception ex)
                {
                    Logger.Error("Failed to set controller done", ex);
                }
            }
        }

        /// <summary>
        /// Deletes the active builder's root element: part of a polygon, a marker, a standalone
        /// point, a label or a wall opening. A memento without the cancel flag is stored first. For
        /// a polygon, it removes the selected line or point from the model's line list and handles
        /// the document places attached to the affected lines. It then stores the polygon again, or
        /// removes it when no lines are left.
        /// </summary>
        public void Remove()
        {
            if (IsAnyBuilderActive)
            {
                StoreMemento(false);
                var rootBuilder = _activeBuilder.RootElement as DrawingSketchPolygon;
                var markerBuilder = _activeBuilder.RootElement as DrawingSketchMarker;
                var wallOpeningBuilder = _activeBuilder.RootElement as DrawingSketchWallOpening;
                var pointBuilder = _activeBuilder.RootElement as DrawingSketchPoint;
                var labelBuilder = _activeBuilder.RootElement as DrawingSketchLabel;
                if (rootBuilder != null)
                {
                    _activeBuilder.Remove();
                    var polygon = rootBuilder.SketchPolygon;
                    // Counted after the builder's Remove and before any edit to the list; the
                    // split arithmetic below relies on this original count.
                    int polyLineCount = polygon.PolyLines.Count;
                    
                    var polyLine = _activeBuilder.SelectedElement as DrawingSketchLine;
                    var polyPoint = _activeBuilder.SelectedElement as DrawingSketchPoint;
                    if (polyLine != null)
                    {
                        var selectedLine = polyLine.GetSketchLine();
                        var index = polygon.PolyLines.IndexOf(selectedLine);
                        var documentPlacesToProcess = new List<DocumentPlace>();

                        foreach (var documentPlace in _dataContext.ActiveDocument.Document.Places)
                        {
                            if (documentPlace.LineId != null && documentPlace.LineId.Equals(selectedLine.Id))
                                documentPlacesToProcess.Add(documentPlace);
                        }
                        // Places tied to the removed line are detached or deleted before the line
                        // list changes.
                        DetachOrRemovePlaceholders(documentPlacesToProcess);

                        // In a closed polygon, removing a line opens it, and the lines after the
                        // removed one move to the front. With five lines L0..L4 and index 2,
                        // newList is L0,L1, RemoveRange(0, 3) leaves L3,L4, and AddRange gives
                        // L3,L4,L0,L1. The winding direction is measured before the edit and
                        // passed to the wall-opening check.
                        if (polygon.IsClosed)
                        {
                            var direction = polygon.GetPolygonDirection(ActiveLayer.CoordinateConverter);
                            var newList = polygon.PolyLines.GetRange(0, index);
                            polygon.PolyLines.RemoveRange(0, index + 1);
                            polygon.PolyLines.AddRange(newList);
                            DrawCalculationHelper.CheckCwAndSwitchAllWallOpenings(polygon, direction);
                        }
                        else
                        {
                            // In an open chain, the first or last line is simply dropped.
                            if (index == 0 || index == polyLineCount - 1)
                            {
                                polygon.PolyLines.Remove(selectedLine);
                            }
                            else
                            {
                                // A middle line splits the chain in two. With five lines and index
                                // 2, newList is GetRange(3, 2) = L3,L4, and RemoveRange(2, 3)
                                // leaves L0,L1 here. L3,L4 go into a new polygon that takes over
                                // the room height.
                                var newList = polygon.PolyLines.GetRange(index + 1, polyLineCount - 1 - index);
                                polygon.PolyLines.RemoveRange(index, polyLineCount - index);
                                var newPoly = new SketchPolygon();
                                newPoly.PolyLines.AddRange(newList);
                                newPoly.RoomHeight = polygon.RoomHeight;
                                _sketchService.AddUpdatePolygon(newPoly);
                            }
                        }
                    }
                    else if (polyPoint != null)
                    {
                        // Finds the line starting at the point and the line ending at it, by
                        // position. The index variables are paired crosswise:
                        // indexOfLineStartWithPoint holds the index of lineEndWithPoint, and
                        // indexOfLineEndWithPoint holds that of lineStartWithPoint.
                        var selectedSketchPoint = polyPoint.GetSketchPoint(ActiveLayer.CoordinateConverter);
                        var lineStartWithPoint = polygon.PolyLines.FirstOrDefault(x => SketchPoint.IsSamePosition(x.StartPoint, selectedSketchPoint));
                        var lineEndWithPoint = polygon.PolyLines.FirstOrDefault(x => SketchPoint.IsSamePosition(x.EndPoint, selectedSketchPoint));
                        var indexOfLineStartWithPoint = polygon.PolyLines.IndexOf(lineEndWithPoint);
                        var indexOfLineEndWithPoint = polygon.PolyLines.IndexOf(lineStartWithPoint);

                        var documentPlacesToProcess = new List<DocumentPlace>();

                        // Places on both lines touching the point are collected; the null checks
                        // cover a point at either end of an open chain.
                        foreach (var documentPlace in _dataContext.ActiveDocument.Document.Places)
                        {
                            if (lineStartWithPoint != null && documentPlace.LineId != null && documentPlace.LineId.Equals(lineStartWithPoint.Id))
                                documentPlacesToProcess.Add(documentPlace);
                            if (lineEndWithPoint != null && documentPlace.LineId != null && documentPlace.LineId.Equals(lineEndWithPoint.Id))
                                documentPlacesToProcess.Add(documentPlace);
                        }

                        DetachOrRemovePlaceholders(documentPlacesToProcess);

                        if (polygon.IsClosed)
                        {
                            // A closed triangle loses both lines at the point and keeps only the
                            // opposite line.
                            if (polygon.PolyLines.Count == 3)
                            {
                                var direction = polygon.GetPolygonDirection(ActiveLayer.CoordinateConverter);
                                polygon.PolyLines.Remove(lineStartWithPoint);
                                polygon.PolyLines.Remove(lineEndWithPoint);
                                DrawCalculationHelper.CheckCwAndSwitchAllWallOpenings(polygon, direction);
                            }
                            else
                            {
                                // Otherwise the two lines meeting at the point are merged. For a
                                // square A→B, B→C, C→D, D→A and point B, A→B (index 0) is replaced
                                // by a new line A→C and B→C is removed, leaving A→C, C→D, D→A. The
                                // replacement is a new SketchLine built from the two outer
                                // endpoints.
                                polygon.PolyLines[indexOfLineStartWithPoint] = new SketchLine(lineEndWithPoint.StartPoint, lineStartWithPoint.EndPoint);

                                polygon.PolyLines.Remove(lineStartWithPoint);
                            }
                        }
                        else
                        {
                            // In an open chain, a point with only one adjacent line is an end
                            // vertex, and only that line is removed.
                            if (lineEndWithPoint == null)
                            {
                                polygon.PolyLines.Remove(lineStartWithPoint);
                            }
                            else if (lineStartWithPoint == null)
                            {
                                polygon.PolyLines.Remove(lineEndWithPoint);
                            }
                            else
                            {
                                // If the point is the second vertex or the second-to-last vertex,
                                // both adjacent lines are removed, and the one-line piece at that
                                // end is not kept. For lines L0..L4 and the point between L0 and
                                // L1, L0 and L1 go and L2..L4 remain.
                                if (indexOfLineStartWithPoint == 0 || indexOfLineEndWithPoint == polyLineCount - 1)
                                {
                                    polygon.PolyLines.Remove(lineEndWithPoint);
                                    polygon.PolyLines.Remove(lineStartWithPoint);
                                }
                                else
                                {
                                    // Otherwise the chain is split and both adjacent lines are
                                    // dropped. For five lines and the point between L1 and L2,
                                    // newList is GetRange(3, 2) = L3,L4 and RemoveRange(1, 4)
                                    // leaves L0. L3,L4 become a new polygon with the same room
                                    // height.
                                    var newList = polygon.PolyLines.GetRange(indexOfLineEndWithPoint + 1, polyLineCount - 1 - indexOfLineEndWithPoint);
                                    polygon.PolyLines.RemoveRange(indexOfLineStartWithPoint, polyLineCount - indexOfLineStartWithPoint);
                                    var newPoly = new SketchPolygon();
                                    newPoly.PolyLines.AddRange(newList);
                                    newPoly.RoomHeight = polygon.RoomHeight;
                                    _sketchService.AddUpdatePolygon(newPoly);
                                }
                            }
                        }
                    }
                    // A polygon left without lines is removed from the sketch; otherwise it is
                    // stored again.
                    if (polygon.PolyLines.Count > 0)
                    {
                        _sketchService.AddUpdatePolygon(rootBuilder.SketchPolygon);
                    }
                    else
                    {
                        _sketchService.RemovePolygon(rootBuilder.SketchPolygon);
                    }
                    _activeLayer.ClearSelection();
                }

                // Markers are removed from the sketch only when the drawing marker's SketchMarker
                // is set.
                if (markerBuilder?.SketchMarker != null)
                {
                    _activeBuilder.Remove();
                    _sketchService.RemoveMarker(markerBuilder.SketchMarker);
                    _activeLayer.ClearSelection();
                }
                if (pointBuilder != null)
                {
                    _activeBuilder.Remove();
                    var sketchPoint = pointBuilder.GetSketchPoint(ActiveLayer.CoordinateConverter);
                    _sketchService.RemovePoint(sketchPoint);
                    _activeLayer.ClearSelection();
                }
                if (labelBuilder != null)
                {
                    _activeBuilder.Remove();
                    _sketchService.RemoveLabel(labelBuilder.SketchLabelText);
                    _activeLayer.ClearSelection();
                }
                // The opening is looked up in the service's sketch by the builder's polygon, line
                // and opening indices. The count check skips removal when the index is past the
                // end of the list, which is the index a not-yet-appended opening has.
                if (wallOpeningBuilder != null)
                {
                    _activeBuilder.Remove();
                    var wallOpeningSketchBuilder = (WallOpeningBuilder)_activeBuilder;
                    int polygonIndex = wallOpeningSketchBuilder.PolygonIndex;
                    var wallOpenings = _sketchService.ActiveSketch.Polygons[polygonIndex].PolyLines[wallOpeningSketchBuilder.LineIndex].WallOpening;
                    if (wallOpenings.Count > wallOpeningSketchBuilder.WallOpeningIndex)
                    {
                        wallOpenings.RemoveAt(wallOpeningSketchBuilder.WallOpeningIndex);
                    }
                    _sketchService.AddUpdatePolygon(_sketchService.ActiveSketch.Polygons[polygonIndex]);
                    _activeLayer.ClearSelection();
                }
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// Splits the places by whether any scene references them. Referenced places have their
        /// placeholder detached and are saved back; unreferenced places are deleted. An empty input
        /// triggers neither service call.
        /// </summary>
        private void DetachOrRemovePlaceholders(IList<DocumentPlace> documentPlaces)
        {
            var refDocumentPlaces = new List<DocumentPlace>();
            var withoutRefDocumentPlaces = new List<DocumentPlace>();

            foreach (var documentPlace in documentPlaces)
            {
                if (documentPlace.SceneReferences.Count > 0)
                {
                    documentPlace.DetachPlaceholder();
                    refDocumentPlaces.Add(documentPlace);
                }
                else
                {
                    withoutRefDocumentPlaces.Add(documentPlace);
                }
            }
            if (refDocumentPlaces.Count > 0)
            {
                _sketchService.AddUpdateDocumentPlaces(refDocumentPlaces);
            }

            if (withoutRefDocumentPlaces.Count > 0)
            {
                _sketchService.RemoveDocumentPlaces(withoutRefDocumentPlaces);
            }
        }

        /// <summary>
        /// Only openings for which IsTypeWallOpening is false can be rotated. A memento is stored
        /// before the builder rotates the opening.
        /// </summary>
        public void Rotate()
        {
            if (IsWallOpeningBuilderActive && IsTypeWallOpening == false)
            {
                StoreMemento(false);
                var wallOpeningSketchBuilder = (WallOpeningBuilder)_activeBuilder;
                wallOpeningSketchBuilder.Rotate();
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// Rolls back exactly one memento while a wall-opening builder is active.
        /// </summary>
        public void CancelWallOpeningSelection()
        {
            if (IsWallOpeningBuilderActive)
            {
                Undo(false);
            }
        }

        /// <summary>
        /// Rolls back mementos until one stored with the cancel flag has been restored, which
        /// returns to the state before the current tool was started.
        /// </summary>
        public void Cancel()
        {
            Undo(true);
        }

        /// <summary>
        /// Returns true when the active tool used the back press, and false when no known builder
        /// is active. Point, line and standalone-point editing finish with Done, and wall-opening
        /// editing always cancels. Label and marker editing finish when there is something to keep,
        /// and cancel otherwise.
        /// </summary>
        public bool HandleBackPress()
        {
            if (IsPolygonBuilderActive)
            {
                // A polygon builder that holds nothing but one DrawingPolygonArea is cancelled
                // through the builder itself, without touching the history. Once more has been
                // drawn, the back press unwinds through Cancel.
                if (_activeBuilder.Elements.Count <= 1 && _activeBuilder.Elements.GetElements<DrawingPolygonArea>().Count == 1)
                {
                    _activeBuilder.Cancel();
                    UpdateActiveSketchAndLayers();
                }
                else
                {                    
                    Cancel();
                }
                return true;
            }

            if (IsPolygonPointBuilderActive)
            {
                Done();
                return true;
            }

            if (IsPolygonLineBuilderActive)
            {
                Done();
                return true;
            }

            if (IsSketchLabelBuilderActive)
            {
                if (IsSketchLabelPopupActive || IsSketchLabelSelected)
                {
                    Done();
                }
                else
                {
                    Cancel();
                }
                return true;
            }

            if (IsSketchMarkerBuilderActive)
            {
                if (((SketchMarkerBuilder)ActiveBuilder).Marker.SketchMarker != null)
                {
                    Done();
                }
                else
                {
                    Cancel();
                }
                return true;
            }

            if (IsWallOpeningBuilderActive)
            {
                Cancel();
                return true;
            }

            if (IsPointBuilderActive)
            {
                Done();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces the active builder with a line builder for the given line. It does not commit
        /// the previous builder, store a memento or refresh the layer.
        /// </summary>
        public void Select(DrawingSketchPolygon polygon, DrawingSketchLine line)
        {
            _activeBuilder = CreateSketchPolygonLineBuilder(polygon, line, ActiveLayer.CoordinateConverter);
        }

        /// <summary>
        /// Accepts a positive height, or NaN, which the other methods here use to mean no value;
        /// zero and negative values are only logged. For roomHeight 2.5, a memento is stored, the
        /// polygon updated and the model rebuilt; for -1 nothing changes.
        /// </summary>
        public void AddRoomHeight(SketchPolygon sketchPolygon, double roomHeight)
        {
            try
            {
                if (roomHeight > 0 || double.IsNaN(roomHeight))
                {
                    StoreMemento(false);
                    sketchPolygon.RoomHeight = roomHeight;
                    _sketchService.AddUpdatePolygon(sketchPolygon);
                    UpdateAll();
                }
                else
                {
                    Logger.Error("Invalid room height!");
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to add room height to sketch polygon", ex);
            }
        }

        /// <summary>
        /// Same rule for the polygon of the selected line, finished with Done instead of a direct
        /// model rebuild. Outside line editing the call does nothing.
        /// </summary>
        public void AddRoomHeight(double roomHeight)
        {
            try
            {
                if (IsPolygonLineBuilderActive)
                {
                    if (roomHeight > 0 || double.IsNaN(roomHeight))
                    {
                        StoreMemento(false);
                        var polygon = (DrawingSketchPolygon)_activeBuilder.RootElement;
                        var sketchPolygon = polygon.SketchPolygon;
                        sketchPolygon.RoomHeight = roomHeight;
                        _sketchService.AddUpdatePolygon(sketchPolygon);
                        Done();
                    }
                    else
                    {
                        Logger.Error("Invalid room height!");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to add room height", ex);
            }
        }

        /// <summary>
        /// NaN when no polygon line is being edited; GetDefaultValue uses the result to prefill
        /// room-height input.
        /// </summary>
        public double GetRoomHeight()
        {
            var roomHeight = double.NaN;
            if (IsPolygonLineBuilderActive)
            {
                var polygon = _activeBuilder.RootElement as DrawingSketchPolygon;
                if (polygon != null)
                {
                    var sketchPolygon = polygon.SketchPolygon;
                    roomHeight = sketchPolygon.RoomHeight;
                }
            }
            return roomHeight;
        }

        /// <summary>
        /// Applies a typed length to the selected line. NaN means removing the measurement; an
        /// unmeasured line has none to remove, so the call returns before the builder is finished.
        /// Indices are captured first because Done commits the builder and may leave the empty
        /// builder active. The polygon and line are then re-read from the service's sketch.
        /// </summary>
        public void HandleLineMeasurement(double measurement)
        {
            try
            {
                if (IsPolygonLineBuilderActive)
                {
                    var sketchPolygonLineBuilder = _activeBuilder as SketchPolygonLineBuilder;
                    var rootElement = _activeBuilder.RootElement as DrawingSketchPolygon;
                    var selectedLine = sketchPolygonLineBuilder.SelectedLine;
                    int polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(rootElement.SketchPolygon);
                    int lineIndex = rootElement.SketchPolygon.PolyLines.IndexOf(selectedLine.SketchLine);

                    if (!selectedLine.IsMeasured && double.IsNaN(measurement))
                        return;

                    sketchPolygonLineBuilder.Done();
                    Done();
                    var sketchPolygon = _sketchService.ActiveSketch.Polygons[polygonIndex];
                    var sketchLine = sketchPolygon.PolyLines[lineIndex];

                    HandleLineMeasurement(sketchPolygon, sketchLine, measurement);
                    UpdateAll();
                    NotifyActiveBuilderStateChanged();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to add line measurement", ex);
            }
        }

        /// <summary>
        /// Stores a memento, then applies the value in one of three ways. Photo and 3D-model
        /// sketches only record it on the line. A scaled sketch rescales this polygon. An unscaled
        /// sketch scales the whole sketch from this line. The sign is dropped first, so -3 is
        /// handled as 3; NaN stays NaN.
        /// </summary>
        public void HandleLineMeasurement(SketchPolygon polygon, SketchLine line, double measurement)
        {
            try
            {
                StoreMemento(false);
                var measurementPositive = Math.Abs(measurement);
                if (_sketchService.ActiveSketch.SketchType == SketchType.SketchOnPhoto || _sketchService.ActiveSketch.SketchType == SketchType.Modell3d)
                    line.Measurement = measurementPositive;
                else if (_sketchService.IsScaled)
                    SetMeasurementToLine(polygon, line, measurementPositive);
                else
                    PerformOverallScaling(line, measurementPositive);
                _sketchService.AddUpdatePolygon(polygon);
                UpdateAll();
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to add line measurement to polygon", ex);
            }
        }

        /// <summary>
        /// NaN clears the line's measurement without scaling. Otherwise, scaling is refused with
        /// only a log entry when any point of the polygon is measured; if none is,
        /// SketchScaledPolygonBuilder applies the value.
        /// </summary>
        private void SetMeasurementToLine(SketchPolygon polygon, SketchLine line, double measurement)
        {
            if (double.IsNaN(measurement))
            {
                line.Measurement = measurement;
                return;
            }
            foreach (var currentLine in polygon.PolyLines)
            {
                if (currentLine.StartPoint.IsMeasured || currentLine.EndPoint.IsMeasured)
                {
                    Logger.Error("Error: Scaling not possible because the polygon contains a measured point.");
                    return;
                }
            }
            var scaledPolygonBuilder = new SketchScaledPolygonBuilder(ActiveLayer.CoordinateConverter);
            scaledPolygonBuilder.HandleMeasurement(polygon, line, measurement);
        }

        /// <summary>
        /// Derives one factor for the whole sketch from this line. A measurement of 5000 on a line
        /// whose projected length is 2500 gives a factor of 2.
        /// </summary>
        private void PerformOverallScaling(SketchLine line, double measurement)
        {
            line.Measurement = measurement;
            double scaleFactor = measurement / line.GetProjectedLength(ActiveLayer.CoordinateConverter);
            _sketchService.ApplyOverallScale(scaleFactor);
        }

        /// <summary>
        /// Must come before OnSingleMove, which uses the stored position as the drag origin. The
        /// current snapping radius is pushed into polygon and polygon-point builders here, so a
        /// radius change takes effect from the next touch.
        /// </summary>
        public void OnContact(World2DPoint position)
        {
            _contactPosition = position;
            if (IsPolygonBuilderActive)
            {
                ((SketchPolygonBuilder)_activeBuilder).SnappingRadius = _snappingRadius;
            }
            else if (IsPolygonPointBuilderActive)
            {
                ((SketchPolygonPointBuilder)_activeBuilder).SnappingRadius = _snappingRadius;
            }
        }

        /// <summary>
        /// Forwards a drag to the active builder according to its type. The blocks are separate
        /// ifs, so each check runs against the builder as it stands after the previous block's
        /// commit, which may have switched to the empty builder. Idle builders and the empty
        /// builder ignore moves, and exceptions are logged per builder type.
        /// </summary>
        public void OnSingleMove(World2DPoint position)
        {
            if (IsAnyBuilderActive && !_activeBuilder.IsIdle)
            {
                if (IsPolygonBuilderActive)
                {
                    try
                    {
                        _activeBuilder.SingleMove(position, _contactPosition);
                        UpdateActiveSketchAndLayers();
                        _singleMoveFlag = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch polygon builder OnSingleMove Method ", ex);
                    }
                }

                if (IsPolygonPointBuilderActive)
                {
                    try
                    {
                        var pointBuilder = (SketchPolygonPointBuilder)_activeBuilder;
                        // A long-selected point first receives a Contact at the current position,
                        // with only the selected element, before the move check runs.
                        if (pointBuilder.IsLongSelected)
                        {
                            pointBuilder.Contact(position, new ElementCollection { pointBuilder.SelectedElement });
                            UpdateActiveSketchAndLayers();
                        }
                        if (pointBuilder.IsInMove)
                        {
                            _activeBuilder.SingleMove(position, _contactPosition);
                            UpdateActiveSketchAndLayers();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch polygon point builder OnSingleMove Method ", ex);
                    }
                }

                if (IsPolygonLineBuilderActive)
                {
                    try
                    {
                        var lineBuilder = (SketchPolygonLineBuilder)_activeBuilder;
                        // After AddPoint, drags are ignored until a tap on empty space clears
                        // IsNewPointAdded in OnSingleTap.
                        if (lineBuilder.IsNewPointAdded)
                            return;
                        // A long-selected line is switched to moving before the move is forwarded.
                        if (lineBuilder.IsLongSelected)
                        {
                            lineBuilder.StartMoving();
                            UpdateActiveSketchAndLayers();
                        }
                        if (lineBuilder.IsInMove)
                        {
                            _activeBuilder.SingleMove(position, _contactPosition);
                            UpdateActiveSketchAndLayers();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch polygon builder OnSingleMove Method ", ex);
                    }
                }

                if (IsSketchMarkerBuilderActive)
                {
                    try
                    {
                        // On the first move of a drag, the stored contact is replayed, so the
                        // marker builder receives the touch start before the move.
                        if (!_singleMoveFlag)
                        {
                            _activeBuilder.Contact(_contactPosition);
                            UpdateActiveSketchAndLayers();
                            _activeBuilder.SingleMove(position, _contactPosition);
                            UpdateActiveSketchAndLayers();
                        }
                        else
                        {
                            _activeBuilder.SingleMove(position, _contactPosition);
                            UpdateActiveSketchAndLayers();
                        }
                        _singleMoveFlag = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch marker builder OnSingleMove Method ", ex);
                    }
                }

                if (IsSketchLabelBuilderActive)
                {
                    try
                    {
                        _activeBuilder.SingleMove(position, _contactPosition);
                        UpdateActiveSketchAndLayers();
                        _singleMoveFlag = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch marker builder OnSingleMove Method ", ex);
                    }
                }

                if (IsWallOpeningBuilderActive)
                {
                    try
                    {
                        // Measured openings are not dragged. For an unmeasured opening, a memento
                        // is stored and the contact replayed only on the first move, so one drag
                        // is one undo step.
                        if (!((WallOpeningBuilder)_activeBuilder).SketchWallOpening.IsMeasured)
                        {
                            if (!_singleMoveFlag)
                            {
                                StoreMemento(false);
                                _activeBuilder.Contact(_contactPosition);
                                UpdateActiveSketchAndLayers();
                            }
                            _activeBuilder.SingleMove(position, _contactPosition);
                            UpdateActiveSketchAndLayers();
                            _singleMoveFlag = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch wall opening builder OnSingleMove Method ", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a point or line drag from a long press, replacing the current builder without
        /// committing it. Points take precedence over lines when both are hit. A point is handled
        /// only if some polygon on the layer contains it; for a line, the first containing polygon
        /// is passed on as found.
        /// </summary>
        public void OnLongPress(string[] elements, World2DPoint position)
        {
            var nestedElements = _activeLayer.Elements.GetElements(elements);
            var selectionCollection = new ElementCollection(nestedElements);
            var selectedPoints = selectionCollection.GetElements<DrawingSketchPoint>();
            var selectedLines = selectionCollection.GetElements<DrawingSketchLine>();
            if (selectedPoints.Any())
            {
                var point = selectedPoints.First();
                var rootPolygon = _activeLayer.Elements.GetElements<DrawingSketchPolygon>().FirstOrDefault(sketchPolygon => sketchPolygon.NestedElements.Any(pointElement => pointElement.Id == point.Id));
                if (rootPolygon != null)
                {
                    _activeBuilder = CreateSketchPolygonPointBuilder(rootPolygon, point, GetSnapping());
                    ((SketchPolygonPointBuilder)_activeBuilder).SnappingRadius = _snappingRadius;
                    _activeBuilder.LongPress(elements, selectionCollection, position);
                    UpdateActiveSketchAndLayers();
                }
            }
            else if (selectedLines.Any())
            {
                var line = selectedLines.First();
                var rootPolygon = _activeLayer.Elements.GetElements<DrawingSketchPolygon>().FirstOrDefault(sketchPolygon => sketchPolygon.NestedElements.Any(lineElement => lineElement.Id == line.Id));
                _activeBuilder = CreateSketchPolygonLineBuilder(rootPolygon, line, _activeLayer.CoordinateConverter);
                _activeBuilder.LongPress(elements, selectionCollection, position);
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// Ignored when the active builder is idle. When the drop hits a line, any selection of the
        /// current builder is finished, and a line builder for that line receives the drop as a
        /// tap. Otherwise only the change notification and the commit step run.
        /// </summary>
        public void OnDropEvent(string[] elements, World2DPoint position)
        {
            var nestedElements = _activeLayer.Elements.GetElements(elements);
            var selectionCollection = new ElementCollection(nestedElements);

            if (_activeBuilder.IsIdle)
            {
                return;
            }
            var selectedLines = selectionCollection.GetElements<DrawingSketchLine>();
            if (selectedLines.Any())
            {
                var rootPolygon = (DrawingSketchPolygon)_activeLayer.Elements.GetRootElement(selectedLines.First().Id);
                if (_activeBuilder.SelectedElement != null)
                {
                    _activeBuilder.Done();
                }
                _activeBuilder = CreateSketchPolygonLineBuilder(rootPolygon, selectedLines.First(), ActiveLayer.CoordinateConverter);
                _activeBuilder.SingleTap(elements, selectionCollection, position);
            }
            NotifyElementChanged();
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// With a working builder, the tap goes to that builder; otherwise the tap selects a new
        /// builder based on what was hit.
        /// </summary>
        public void OnSingleTap(string[] elements, World2DPoint position)
        {
            var nestedElements = _activeLayer.Elements.GetElements(elements);
            var selectionCollection = new ElementCollection(nestedElements);
            if (IsAnyBuilderActive && !_activeBuilder.IsIdle)
            {
                try
                {
                    if (IsPolygonLineBuilderActive)
                    {
                        var selectedPointBuilder = selectionCollection.GetElements<DrawingSketchPoint>();
                        // A point tapped while a hidden-corner line is saved completes that edit,
                        // and the tap goes no further.
                        bool isSelectNewHiddenCorner = _savedHiddenCornerLine != null && selectedPointBuilder.Any() && _activeBuilder.RootElement as DrawingSketchPolygon != null;
                        if (isSelectNewHiddenCorner)
                        {
                            HiddenCorner(selectedPointBuilder.First());
                            return;
                        }

                        // A tap on empty space ends the point-insertion mode set by AddPoint.
                        if (nestedElements.Count <= 0)
                        {
                            ((SketchPolygonLineBuilder)_activeBuilder).IsNewPointAdded = false;
                        }
                    }
                    else if (IsWallOpeningBuilderActive)
                    {
                        // Each tap on a wall opening is an undo step; the polygon builder stores
                        // one only when it asks for it.
                        StoreMemento(false);
                    }
                    else if (IsPolygonBuilderActive)
                    {
                        if (((SketchPolygonBuilder)_activeBuilder).IsStoreMementoRequired)
                        {
                            StoreMemento(false);
                        }
                    }

                    _activeBuilder.SingleTap(elements, selectionCollection, position);

                    if (IsWallOpeningBuilderActive)
                    {
                        // When the tap completes the opening, the memento stored just above is
                        // rolled back before Done runs.
                        if (((WallOpeningBuilder)ActiveBuilder).IsComplete)
                        {
                            Undo(false);
                            Done();
                        }
                    }

                    UpdateActiveSketchAndLayers();
                }
                catch (Exception ex)
                {
                    Logger.Error("Not able to update sketch builder OnSingleTap Method ", ex);
                }
            }
            else
            {
                try 
                {
                    // Any tap made while no builder is working drops a saved hidden-corner line.
                    _savedHiddenCornerLine = null;
                    var pointBuilder = selectionCollection.GetElements<DrawingSketchPoint>();
                    var lineBuilder = selectionCollection.GetElements<DrawingSketchLine>();
                    var labelBuilder = selectionCollection.GetElements<DrawingSketchLabel>();
                    var markerBuilder = selectionCollection.GetElements<DrawingSketchMarker>();
                    var wallOpeningBuilder = selectionCollection.GetElements<DrawingSketchWallOpening>();
                    // Hit types are checked in this order: point, label, marker, wall opening, and
                    // line last.
                    if (pointBuilder.Any())
                    {
                        var rootElement = _activeLayer.Elements.GetRootElement(pointBuilder.First().Id);
                        // A point with no root element is a standalone sketch point and gets a
                        // SketchPointBuilder. A point inside a polygon gets a polygon-point
                        // builder, which also receives this tap.
                        if (rootElement == null)
                        {
                            var sketchPoint = pointBuilder.First();
                            _activeBuilder = new SketchPointBuilder(sketchPoint);
                        }
                        else
                        {
                            var rootPolygon = (DrawingSketchPolygon)_activeLayer.Elements.GetRootElement(pointBuilder.First().Id);
                            _activeBuilder = CreateSketchPolygonPointBuilder(rootPolygon, pointBuilder.First(), GetSnapping());
                            _activeBuilder.SingleTap(elements, selectionCollection, position);
                        }
                    }
                    else if (labelBuilder.Any())
                    {
                        // Labels and markers open with a cancel-flag memento, so Cancel returns to
                        // the state before editing started.
                        StoreMemento(true);
                        _activeBuilder = new SketchLabelBuilder(labelBuilder.First());
                    }
                    else if (markerBuilder.Any())
                    {
                        StoreMemento(true);
                        _activeBuilder = new SketchMarkerBuilder(markerBuilder.First());
                    }
                    else if (wallOpeningBuilder.Any())
                    {
                        // The opening's line is found through its element ID. The first two
                        // underscore-separated parts of the opening ID give the line's ID, and the
                        // line's root element is the polygon. For an opening ID "p1_l2_w0", the
                        // line ID is "p1_l2".
                        var subRootPolyLineId = GetSubRootElementId(wallOpeningBuilder.First().Id);
                        if (subRootPolyLineId != string.Empty)
                        {
                            var rootPoly = (DrawingSketchLine)_activeLayer.Elements.GetElement(GetSubRootElementId(subRootPolyLineId));
                            var selectedPoly = (DrawingSketchPolygon) _activeLayer.Elements.GetRootElement(rootPoly.Id);
                            var selectedWallOpening = wallOpeningBuilder.First();

                            StoreMemento(true);
                            int polygonIndex = _sketchService.ActiveSketch.Polygons.IndexOf(selectedPoly.SketchPolygon);
                            int selectedPolyLineId =
                                _sketchService.ActiveSketch.Polygons[polygonIndex].PolyLines.IndexOf(rootPoly.SketchLine);
                            int selectedIndex = selectedWallOpening.WallOpeningIndex;
                            // The index stored on the drawing element decides which opening of the
                            // line is edited.
                            _activeBuilder = new WallOpeningBuilder(polygonIndex, selectedPolyLineId, selectedIndex, selectedPoly, rootPoly, selectedWallOpening, ActiveLayer.CoordinateConverter, _sketchService.IsScaled);
                        }
                    }
                    else if (lineBuilder.Any())
                    {
                        var rootPolygon = (DrawingSketchPolygon)_activeLayer.Elements.GetRootElement(lineBuilder.First().Id);
                        _activeBuilder = CreateSketchPolygonLineBuilder(rootPolygon, lineBuilder.First(), ActiveLayer.CoordinateConverter);
                        _activeBuilder.SingleTap(elements, selectionCollection, position);
                    }
                    UpdateActiveSketchAndLayers();
                }
                catch (Exception ex)
                {
                    Logger.Error("Not able to setup builder OnSingleTap Method ", ex);
                }
            }
        }

        /// <summary>
        /// Ends a touch for the active builder. Polygon builders take the release only after a
        /// drag, and a memento is stored before it. Point and line builders always take it, with a
        /// memento stored first when something was being moved. Markers, labels and openings take
        /// it only after a drag, and the move flag is cleared in any case.
        /// </summary>
        public void OnNoContact(World2DPoint position)
        {
            if (IsAnyBuilderActive && !_activeBuilder.IsIdle)
            {
                if (IsPolygonBuilderActive)
                {
                    try
                    {
                        if (_singleMoveFlag)
                        {
                            StoreMemento(false);
                            _activeBuilder.NoContact(position);
                            UpdateActiveSketchAndLayers();
                            _singleMoveFlag = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch - OnNoContact Method ", ex);
                    }
                }

                if (IsPolygonPointBuilderActive)
                {
                    try
                    {
                        if (((SketchPolygonPointBuilder)_activeBuilder).IsInMove)
                        {
                            StoreMemento(false);
                        }
                            _activeBuilder.NoContact(position);
                            UpdateActiveSketchAndLayers();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch polygon point builder - OnNoContact Method ", ex);
                    }
                }

                if (IsPolygonLineBuilderActive)
                {
                    try
                    {
                        if (((SketchPolygonLineBuilder)_activeBuilder).IsInMove)
                        {
                            StoreMemento(false);
                        }
                        _activeBuilder.NoContact(position);
                        UpdateActiveSketchAndLayers();
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch polygon line builder - OnNoContact Method ", ex);
                    }
                }

                if (IsSketchMarkerBuilderActive)
                {
                    try
                    {
                        if (_singleMoveFlag)
                        {
                            _activeBuilder.NoContact(position);
                            UpdateActiveSketchAndLayers();
                        }
                        _singleMoveFlag = false;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch marker builder OnNoContact Method ", ex);
                    }
                }

                if (IsSketchLabelBuilderActive)
                {
                    try
                    {
                        if (_singleMoveFlag)
                        {
                            _activeBuilder.NoContact(position);
                            UpdateActiveSketchAndLayers();
                        }
                        _singleMoveFlag = false;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch marker builder OnNoContact Method ", ex);
                    }
                }

                if (IsWallOpeningBuilderActive)
                {
                    try
                    {
                        if (_singleMoveFlag)
                        {
                            _activeBuilder.NoContact(position);
                            UpdateActiveSketchAndLayers();
                        }
                        _singleMoveFlag = false;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Not able to update sketch wall opening builder OnNoContact Method ", ex);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes OnDataChanged so that every data change rebuilds the drawing model; pair with
        /// ReleaseBinding. Calling it twice subscribes twice.
        /// </summary>
        public void SetupBinding()
        {
            _dataContext.DataChanged += new EventHandler<DataChangeEventArgs>(OnDataChanged);
        }

        public void ReleaseBinding()
        {
            // A new delegate for the same instance method removes the earlier subscription,
            // because delegates compare by target and method.
            _dataContext.DataChanged -= new EventHandler<DataChangeEventArgs>(OnDataChanged);
        }

		/// <summary>
		/// Applies style and description to the selected drawing line. A memento is stored first,
		/// and _modified is set so the commit in Done rebuilds the polygon even after a short tap.
		/// Does nothing when no line is selected.
		/// </summary>
		public void SetSketchLineStyle(int lineColor, int lineThickness, LineEndStyle leftEndStyle, LineEndStyle rightEndStyle, string lineDescription)
        {
            if (!IsPolygonLineBuilderActive)
            {
                return;
            }
            var selectedObject = _activeBuilder.SelectedElement;
            var sketchLine = selectedObject as DrawingSketchLine;
            if (sketchLine == null)
                return;
            StoreMemento(false);
            sketchLine.DrawingSketchLineStyle.LineColor = lineColor;
            sketchLine.DrawingSketchLineStyle.LineThickness = lineThickness;
            sketchLine.DrawingSketchLineStyle.StartLineStyle = leftEndStyle;
            sketchLine.DrawingSketchLineStyle.EndLineStyle = rightEndStyle;
            sketchLine.Description = lineDescription;
            _modified = true;
            Done();

        }

        /// <summary>
        /// Lets the builder refresh the opening's values, then commits them.
        /// </summary>
        public void SetWallOpeningProperty(DrawingSketchWallOpening wallOpening)
        {
            if (!IsWallOpeningBuilderActive)
            {
                return;
            }
            ((WallOpeningBuilder)_activeBuilder).Update();
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Stores a memento, passes NaN to the builder as the start-or-end distance, then commits.
        /// </summary>
        public void RemoveWallOpeningProperty()
        {
            if (IsWallOpeningBuilderActive)
            {
                StoreMemento(false);
                ((WallOpeningBuilder)_activeBuilder).SetLeftRightDistanceOrPosition(double.NaN);
                UpdateActiveSketchAndLayers();
            }
        }

        /// <summary>
        /// The memento is stored even when the selection is not exactly a DrawingSketchPoint. The
        /// exact type check excludes subclasses, in which case only Done runs.
        /// </summary>
        public void SetSketchPointStyle(int pointColor, string pointDescription)
        {
            if (!IsPolygonPointBuilderActive && !IsPointBuilderActive)
                return;

            StoreMemento(false);
            var selectedObject = _activeBuilder.SelectedElement;
            if (selectedObject != null && selectedObject.GetType() == typeof(DrawingSketchPoint))
            {
                ((DrawingSketchPoint)selectedObject).DrawingSketchPointStyle.PointColor = pointColor;
                ((DrawingSketchPoint)selectedObject).DrawingSketchPointStyle.Description = pointDescription;
                _modified = true;
            }
            Done();
        }

        /// <summary>
        /// Joins the first two underscore-separated parts of an ID: "a_b_c" gives "a_b", and an ID
        /// without an underscore is returned unchanged. A null ID throws on Split.
        /// </summary>
        public static string GetSubRootElementId(string id)
        {
            var subRoot = string.Empty;
            var subStrings = id.Split('_');
            if (subStrings.Length != 0)
                subRoot = string.Join("_", subStrings.Take(2));
            return subRoot;
        }

        /// <summary>
        /// These helpers raise their event only if anyone has subscribed. The builders' state
        /// manager calls the builder-state, position and element helpers through CommitNextState.
        /// </summary>
        private void NotifyActiveBuilderStateChanged()
        {
            if (BuilderStateChanged != null)
            {
                BuilderStateChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyElementChanged()
        {
            if (ElementChanged != null)
            {
                ElementChanged(this, EventArgs.Empty);
            }
        }

        private void NotifyPositionChanged()
        {
            if (PositionChanged != null)
            {
                PositionChanged(this, EventArgs.Empty);
            }
        }

        private void NotifySnappingChanged()
        {
            if (SnappingChanged != null)
            {
                SnappingChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Central commit step, run after nearly every builder change. A complete builder is
        /// finished and its result written to the sketch service according to its type. Then, if a
        /// builder is active, its state manager commits the next state with the notification
        /// callbacks. Finally, an idle or complete builder is replaced by the empty one and the
        /// selection cleared. _modified is read during the commit and reset at the end.
        /// </summary>
        private void UpdateActiveSketchAndLayers()
        {
            if (_activeBuilder.IsComplete)
            {
                _activeBuilder.Done();
                if (IsPolygonBuilderActive)
                {
                    // The polygon's lines are rebuilt from the builder's drawing lines, and the
                    // builder's element collection is cleared afterwards.
                    var polygon = (DrawingSketchPolygon)((SketchPolygonBuilder)_activeBuilder).RootElement;
                    UpdatePolyLine(polygon);
                    ((SketchPolygonBuilder)_activeBuilder).Elements.Clear();
                }
                else if (IsPolygonPointBuilderActive)
                {
                    if (IsPointUpdateNecessary)
                    {
                        var polygon = (DrawingSketchPolygon)((SketchPolygonPointBuilder)_activeBuilder).RootElement;
                        UpdatePolyLine(polygon);
                    }
                    ((SketchPolygonPointBuilder)_activeBuilder).Elements.Clear();
                }
                else if (IsPolygonLineBuilderActive)
                {
                    if (IsLineUpdateNecessary)
                    {
                        var polygon = (DrawingSketchPolygon)((SketchPolygonLineBuilder)_activeBuilder).RootElement;
                        UpdatePolyLine(polygon);
                    }
                    ((SketchPolygonLineBuilder)_activeBuilder).Elements.Clear();
                }
                else if (IsSketchLabelBuilderActive)
                {
                    var sketchLabel = ((SketchLabelBuilder)_activeBuilder).SketchLabelText;
                    string text;

                    // An existing label keeps its own text; a new label takes the typed text, or
                    // an empty string when that text is blank. An existing label whose text has
                    // become blank is removed by UpdateText.
                    if (sketchLabel.SketchLabelText != null)
                    {
                        text = sketchLabel.SketchLabelText.LabelText;
                    }
                    else
                    {
                        text = !string.IsNullOrWhiteSpace(_customInputText) ? _customInputText : string.Empty;
                    }

                    if (sketchLabel.SketchLabelText != null)
                    {
                        UpdateText(sketchLabel, text);
                    }
                    else
                    {
                        AddNewText(sketchLabel, text);
                    }
                    // Reset so that the next new label does not inherit this text.
                    _customInputText = string.Empty;
                }
                else if (IsWallOpeningBuilderActive)
                {
                    var wallOpeningBuilder = (WallOpeningBuilder)_activeBuilder;
                    var polygon = _sketchService.ActiveSketch.Polygons[wallOpeningBuilder.PolygonIndex];
                    var polyLine = polygon.PolyLines[wallOpeningBuilder.LineIndex];
                    var selectedWallOpening = wallOpeningBuilder.SketchWallOpening.GetSketchWallOpening();
                    int polyLineIndex = wallOpeningBuilder.WallOpeningIndex;
                    // An opening index equal to the line's opening count means a new opening,
                    // which is appended; any lower index replaces the stored opening.
                    if (polyLine.WallOpening.Count == polyLineIndex)
                    {
                        polyLine.WallOpening.Add(selectedWallOpening);
                    }
                    else
                    {
                        polyLine.WallOpening[polyLineIndex] = selectedWallOpening;
                    }
                    _sketchService.AddUpdatePolygon(polygon);
                }
                else if (IsSketchMarkerBuilderActive)
                {
                    var marker = ((SketchMarkerBuilder)_activeBuilder).Marker;
                    // A marker with a SketchMarker is updated in place; one without gets a new
                    // SketchMarker from AddMarker.
                    if (marker.SketchMarker != null)
                    {
                        UpdateMarker(marker);
                    }
                    else
                    {
                        AddMarker(marker);
                    }
                }
                else if (IsPointBuilderActive)
                {
                    // A standalone point is written back through the service's AddPoint in sketch
                    // coordinates.
                    var element = (DrawingSketchPoint)_activeBuilder.SelectedElement;
                    var point = element.GetSketchPoint(ActiveLayer.CoordinateConverter);
                    UpdatePoint(point);
                }
            }
            // The empty builder's state manager is skipped. For other builders, the four callbacks
            // let the state manager raise the controller's events and refresh the layer.
            if (IsAnyBuilderActive)
            {
                _activeBuilder.StateManager.CommitNextState(
                    NotifyActiveBuilderStateChanged,
                    NotifyPositionChanged,
                    NotifyElementChanged,
                    () => _activeLayer.NotifyLayerChanged());
            }
            // Checked after the commit, so a builder that finished here is dropped, and the next
            // gesture starts with no tool.
            if (_activeBuilder.IsIdle || _activeBuilder.IsComplete)
            {
                _activeBuilder = DrawingSketchBuilder.SketchEmptyBuilder;
                _activeLayer.ClearSelection();
            }
            _modified = false;
        }

        private void OnDataChanged(object sender, DataChangeEventArgs e)
        {
            UpdateModel();
        }

        private void UpdateModel()
        {
            // Skips the rebuild until a document with a sketch exists; the service's scaled state
            // is passed along.
            if (_dataContext != null && _dataContext.ActiveDocument != null && _dataContext.ActiveDocument.Sketch != null)
            {
                _model.Update(_dataContext.ActiveDocument.Sketch, _sketchService.IsScaled, false);
            }
        }

        /// <summary>
        /// Rewrites a polygon's model lines from its drawing lines, in order. It reuses the
        /// existing SketchPolygon after clearing its list, or creates one when there is none. In
        /// page files, each line that has no document place and is not among the builder's elements
        /// gets a default place at its midpoint, with PositionOnLine 0.5. The polygon and the new
        /// places are then stored through the service.
        /// </summary>
        private void UpdatePolyLine(DrawingSketchPolygon polygon)
        {
            SketchPolygon sketchPolygon;
            if (polygon.SketchPolygon == null)
            {
                sketchPolygon = new SketchPolygon();
            }
            else
            {
                sketchPolygon = polygon.SketchPolygon;
                sketchPolygon.PolyLines.Clear();
            }

            var documentPlaceList = new List<DocumentPlace>();
            using (var enumerator = polygon.NestedElements.GetElements<DrawingSketchLine>().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var line = enumerator.Current;

                    {
                        var sketchLine = line.GetSketchLine();

                        // Default places are created only for page content; for other file
                        // contents only the lines are stored.
                        if (_dataContext.File.Content == DistoFileContents.Page)
                        {
                            var placeForLine = _dataContext.ActiveDocument.Document.Places.FirstOrDefault(documentPlace => documentPlace.LineId != null && documentPlace.LineId.Equals(sketchLine.Id));
                            // Lines still held by the active builder are skipped, so no default
                            // place is created for them in this pass.
                            var lineIsCurrentlyFixed = _activeBuilder.Elements.GetElements<DrawingSketchLine>().Any(drawingSketchLine => drawingSketchLine.SketchLine.Id.Equals(line.SketchLine.Id));
                            if (placeForLine == null && !lineIsCurrentlyFixed)
                            {
                                var converter = _dataContext.ActiveDocument.Sketch.GetCoordinateConverter();
                                var distPointOne = converter.Convert(sketchLine.StartPoint);
                                var distPointTwo = converter.Convert(sketchLine.EndPoint);

                                // The midpoint of the two converted endpoints becomes the place's
                                // position.
                                var lineCenterInMillimeter = LineCalculationHelper.GetSketchLineCenterPoint(distPointOne, distPointTwo);

                                var defaultMeasure = new DocumentPlace
                                {
                                    PositionOnLine = 0.5,
                                    Position = new Point2D(lineCenterInMillimeter.X, lineCenterInMillimeter.Y),
                                    LineId = sketchLine.Id,
                                    Type = PlacePositionType.Inside,
                                };
                                documentPlaceList.Add(defaultMeasure);
                            }
                        }

                        sketchPolygon.PolyLines.Add(sketchLine);
                    }
                }
            }

            _sketchService.AddUpdatePolygon(sketchPolygon);
            _sketchService.AddUpdateDocumentPlaces(documentPlaceList);
        }

        /// <summary>
        /// Creates a new SketchMarker from the drawing marker's position and description; errors
        /// are only logged as warnings.
        /// </summary>
        private void AddMarker(DrawingSketchMarker marker)
        {
            try
            {
                var sketchMarker = new SketchMarker
                {
                    Position = marker.MarkerPosition.GetSketchPoint(ActiveLayer.CoordinateConverter),
                    Description = marker.Description
                };
                _sketchService.AddUpdateMarker(sketchMarker);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
            }
        }

        /// <summary>
        /// A blank description is stored as an empty string, and the position is converted from
        /// layer to sketch coordinates.
        /// </summary>
        private void UpdateMarker(DrawingSketchMarker marker)
        {
            try
            {
                var sketchMarker = marker.SketchMarker;
                sketchMarker.Description = !string.IsNullOrWhiteSpace(marker.Description) ? marker.Description : string.Empty;
                sketchMarker.Position = marker.MarkerPosition.GetSketchPoint(ActiveLayer.CoordinateConverter);
                _sketchService.AddUpdateMarker(sketchMarker);
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
            }
        }

        /// <summary>
        /// Creates the model label for a new drawing label and attaches it to the drawing label
        /// before storing it. Unlike UpdateText, it has no exception handling.
        /// </summary>
        private void AddNewText(DrawingSketchLabel sketchLabel, string labelText)
        {
            sketchLabel.SketchLabelText = new SketchLabel();
            sketchLabel.SketchLabelText.LabelText = labelText;
            sketchLabel.SketchLabelText.Position = sketchLabel.SketchLabelPosition.GetSketchPoint(ActiveLayer.CoordinateConverter);
            _sketchService.AddUpdateLabel(sketchLabel.SketchLabelText);
        }

        private void UpdateText(DrawingSketchLabel sketchLabel, string labelText)
        {
            try
            {
                // Blank text deletes the label from the sketch instead of storing an empty label.
                if (string.IsNullOrWhiteSpace(labelText))
                {
                    _sketchService.RemoveLabel(sketchLabel.SketchLabelText);
                }
                else
                {
                    sketchLabel.SketchLabelText.LabelText = labelText;
                    sketchLabel.SketchLabelText.Position = sketchLabel.SketchLabelPosition.GetSketchPoint(ActiveLayer.CoordinateConverter);
                    _sketchService.AddUpdateLabel(sketchLabel.SketchLabelText);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
            }
        }

        private void UpdatePoint(SketchPoint sketchPoint)
        {
            _sketchService.AddPoint(sketchPoint);
        }

        /// <summary>
        /// Restores mementos from the history. With toCancelFlag false, exactly one is restored.
        /// With true, restoring continues until one stored with the cancel flag has been restored
        /// or the history is empty. For example, after pushes from DrawPolygon (cancel) and then
        /// two taps (no cancel), Cancel restores all three. Each step replaces the document and the
        /// active builder and rebuilds the model. If the sketch was scaled before and no longer is,
        /// the view bounds are refreshed. Failures are logged.
        /// </summary>
        public void Undo(bool toCancelFlag)
        {
            try
            {
                var isScaledOld = _sketchService.IsScaled;
                bool toCancelUndo = false;
                while (_undoStack.GetHistoryCount() > 0 && toCancelUndo == false)
                {
                    var undo = _undoStack.UndoMemento();
                    _sketchService.UndoDocument(undo.Document);
                    _activeBuilder = undo.Builder;
                    UpdateAll();
                    RefreshEditLayer();
                    NotifyActiveBuilderStateChanged();
                    // When the restored builder edits a wall opening, the layer's drawing of that
                    // opening is hidden, as SetActiveWallOpeningBuilder also does.
                    if (IsWallOpeningBuilderActive)
                    {
                        var collection = _activeLayer.Elements;
                        var wallOpenings = collection.GetElements<DrawingSketchWallOpening>();
                        foreach (var item in wallOpenings)
                        {
                            if (item.Id == ActiveBuilder.RootElement.Id)
                            {
                                _activeLayer.UpdateVisibility(item, false);
                            }
                        }
                    }
                    if (!toCancelFlag)
                    {
                        toCancelUndo = true;
                    }
                    else
                    {
                        toCancelUndo = undo.CancelFlag;
                    }
                }
                var isScaledNew = _sketchService.IsScaled;
                if (isScaledOld && !isScaledNew)
                {
                    _sketchController.NotifyViewBoundsChanged();
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Not able to undo the sketch", ex);
            }
        }

        /// <summary>
        /// Records the current document, the active builder, and whether this point is a cancel
        /// boundary. Undo hands the document back to the service and makes the builder active
        /// again.
        /// </summary>
        public void StoreMemento(bool cancelFlag)
        {
            var memento = new SketchMemento();
            memento.Document = _dataContext.ActiveDocument.Document;
            memento.Builder = _activeBuilder;
            memento.CancelFlag = cancelFlag;
            _undoStack.StoreMemento(memento);
        }

        /// <summary>
        /// Clears every memento; afterwards Undo and Cancel do nothing.
        /// </summary>
        public void ResetUndoStack()
        {
            _undoStack.ClearHistory();
        }

        /// <summary>
        /// Recreates a wall-opening builder from its memento, hides the layer's drawing of that
        /// opening, and commits through UpdateActiveSketchAndLayers.
        /// </summary>
        public void SetActiveWallOpeningBuilder(WallOpeningBuilderMemento memento)
        {
            _activeBuilder = new WallOpeningBuilder(memento);
            var collection = _activeLayer.Elements;
            var wallOpenings = collection.GetElements<DrawingSketchWallOpening>();
            foreach (var item in wallOpenings)
            {
                if(item.Id == ActiveBuilder.RootElement.Id)
                {
                    _activeLayer.UpdateVisibility(item, false);
                }
            }
            UpdateActiveSketchAndLayers();
        }

        /// <summary>
        /// Routes a typed value to the wall-opening builder by measurement type, then commits.
        /// Start and end distances return the builder's own success result; width, height and
        /// distance from ground always return true. Any other type throws before the commit.
        /// Without a wall-opening builder the method returns false.
        /// </summary>
        public bool HandleWallOpeningMeasurementInput(double measurement, EMeasurementType type)
        {
            if (IsWallOpeningBuilderActive)
            {
                var sketchPolygonLineBuilder = (WallOpeningBuilder)_activeBuilder;
                bool result = false;
                switch (type)
                {
                    case EMeasurementType.WallOpeningStart:
                    case EMeasurementType.WallOpeningEnd:
                        result = sketchPolygonLineBuilder.SetLeftRightDistanceOrPosition(measurement);
                        break;
                    case EMeasurementType.WallOpeningWidth:
                        sketchPolygonLineBuilder.SetWallOpeningWidth(measurement);
                        result = true;
                        break;
                    case EMeasurementType.WallOpeningHeight:
                        sketchPolygonLineBuilder.SetWallOpeningHeight(measurement);
                        result = true;
                        break;
                    case EMeasurementType.WallOpeningDistFromGround:
                        sketchPolygonLineBuilder.SetDistanceFromGround(measurement);
                        result = true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                UpdateActiveSketchAndLayers();
                return result;
            }
            return false;
        }

        /// <summary>
        /// Clears the measurement of whichever item is being edited, then calls Done. The
        /// wall-opening check runs after the line branch, which may already have changed the active
        /// builder. Exceptions are logged.
        /// </summary>
        public void RemoveMeasurement()
        {
            try
            {
                if (IsPolygonLineBuilderActive)
                {
                    HandleLineMeasurement(double.NaN);
                }
                if (IsWallOpeningBuilderActive)
                {
                    RemoveWallOpeningProperty();
                }
                Done();
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to remove measurement", ex);
            }
        }

        /// <summary>
        /// Stores the text for a new label. When the label already exists, the text is also written
        /// into the stored label directly; Done then commits it.
        /// </summary>
        public void HandleCustomText(string input)
        {
            if (IsSketchLabelBuilderActive)
            {
                _customInputText = input;
                if (((SketchLabelBuilder)_activeBuilder).SketchLabelText?.SketchLabelText != null)
                {
                    ((SketchLabelBuilder)_activeBuilder).SketchLabelText.SketchLabelText.LabelText = input;
                }
                Done();
            }
        }

        /// <summary>
        /// Sets the description on the drawing marker; Done then commits it through AddMarker or
        /// UpdateMarker.
        /// </summary>
        public void HandleMarkerDescription(string input)
        {
            if (IsSketchMarkerBuilderActive)
            {
                ((SketchMarkerBuilder)_activeBuilder).Marker.Description = input;
                Done();
            }
        }

        /// <summary>
        /// Inserts a point on the selected line. A cancel-flag memento is stored, point-insertion
        /// mode is set, and a tap on the line is replayed at the last contact position. _modified
        /// is set so the commit rebuilds the polygon even for a short selection.
        /// </summary>
        public void AddPoint()
        {
            if (IsPolygonLineBuilderActive)
            {
                StoreMemento(true);
                ((SketchPolygonLineBuilder)_activeBuilder).IsNewPointAdded = true;
                var selectedLine = ((SketchPolygonLineBuilder)_activeBuilder).SelectedLine;
                ((SketchPolygonLineBuilder)_activeBuilder).SingleTap(new string[] { selectedLine.Id }, new ElementCollection { selectedLine }, _contactPosition);
                _modified = true;
                UpdateActiveSketchAndLayers();
            }
        }
        /// <summary>
        /// Picks a length validator with the current value as its default. Start and end distances
        /// pass true as the first argument; the other length types pass false. An unknown type
        /// throws inside GetDefaultValue, before the switch here is reached.
        /// </summary>
        public NumericRangeValidator GetRangeValidator(EMeasurementType type, INumberLocalization localization)
        {
            NumericRangeValidator validator;
            var defaultValue = GetDefaultValue(type);
            switch ((type))
            {
                case EMeasurementType.RoomHeight:
                case EMeasurementType.PolygonLineMeasurement:
                    validator = NumericRangeValidator.GetLengthValidator(false, defaultValue, localization);
                    break;
                case EMeasurementType.WallOpeningStart:
                case EMeasurementType.WallOpeningEnd:
                    validator = NumericRangeValidator.GetLengthValidator(true, defaultValue, localization);
                    break;
                case EMeasurementType.WallOpeningWidth:
                case EMeasurementType.WallOpeningHeight:
                case EMeasurementType.WallOpeningDistFromGround:
                    validator = NumericRangeValidator.GetLengthValidator(false, defaultValue, localization);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return validator;
        }

        /// <summary>
        /// Current value used to prefill input, or NaN when the matching tool is not active.
        /// </summary>
        private double GetDefaultValue(EMeasurementType type)
        {
            var defaultValue = double.NaN;
            switch ((type))
            {
                case EMeasurementType.PolygonLineMeasurement:
                    if (IsPolygonLineBuilderActive)
                    {
                        defaultValue = ((SketchPolygonLineBuilder)ActiveBuilder).SelectedLine.Measurement;
                    }
                    break;
                case EMeasurementType.RoomHeight:
                    defaultValue = GetRoomHeight();
                    break;
                case EMeasurementType.WallOpeningWidth:
                case EMeasurementType.WallOpeningHeight:
                case EMeasurementType.WallOpeningDistFromGround:
                case EMeasurementType.WallOpeningStart:
                case EMeasurementType.WallOpeningEnd:
                    defaultValue = GetWallopeningDefaultValue(type);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return defaultValue;
        }

        /// <summary>
        /// Reads the matching field of the opening under edit. The null check after the 'as' cast
        /// returns NaN if the builder turns out not to be a WallOpeningBuilder.
        /// </summary>
        private double GetWallopeningDefaultValue(EMeasurementType type)
        {
            if (IsWallOpeningBuilderActive)
            {
                var wallOpeningBuilder = ActiveBuilder as WallOpeningBuilder;
                if (wallOpeningBuilder == null)
                {
                    return double.NaN;
                }
                switch (type)
                {
                    case EMeasurementType.WallOpeningWidth:
                        return wallOpeningBuilder.SketchWallOpening.Width;
                    case EMeasurementType.WallOpeningHeight:
                        return wallOpeningBuilder.SketchWallOpening.Height;
                    case EMeasurementType.WallOpeningDistFromGround:
                        return wallOpeningBuilder.SketchWallOpening.DistanceFromGround;
                    case EMeasurementType.WallOpeningEnd:
                        return wallOpeningBuilder.SketchWallOpening.DistanceFromEnd;
                    case EMeasurementType.WallOpeningStart:
                        return wallOpeningBuilder.SketchWallOpening.DistanceFromStart;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Photo sketches get the on-photo line builder; every other sketch type, including 3D
        /// models, gets the draw variant.
        /// </summary>
        private SketchPolygonLineBuilder CreateSketchPolygonLineBuilder(DrawingSketchPolygon polygon, DrawingSketchLine line, ICoordinateConverter coordinateConverter)
        {
            if (_sketchService.ActiveSketch.SketchType == SketchType.SketchOnPhoto)
            {
                return new SketchOnPhotoPolygonLineBuilder(polygon, line, coordinateConverter);
            }
            return new SketchDrawPolygonLineBuilder(polygon, line, coordinateConverter);
        }

        /// <summary>
        /// Same choice for point builders, with the given snapping strategy passed through.
        /// </summary>
        private SketchPolygonPointBuilder CreateSketchPolygonPointBuilder(DrawingSketchPolygon polygon, DrawingSketchPoint point, ISnapping snapping)
        {
            if (_sketchService.ActiveSketch.SketchType == SketchType.SketchOnPhoto)
            {
                return new SketchOnPhotoPolygonPointBuilder(polygon, point, snapping);
            }
            return new SketchDrawPolygonPointBuilder(polygon, point, snapping);
        }
    }
}
