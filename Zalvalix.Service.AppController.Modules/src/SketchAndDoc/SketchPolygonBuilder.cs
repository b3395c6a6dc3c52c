/*
 * Builds a polyline or polygon vertex by vertex from taps, drags and no-contact positions,
 * snapping each new vertex relative to the previous one through ISnapping. Committed vertices live
 * in _storedPoints, and an optional trailing drag point is kept separately; UpdateDrawingObjects
 * rebuilds a fresh DrawingSketchPolygon from both after each input, so any change to these fields
 * must be followed by it. SetNewPoint chooses the state: a tap near the first vertex, once three
 * are stored, closes and completes the shape, otherwise enough vertices make it DoneSelectable.
 * GetMemento records points, state and type names so SketchPolygonBuilderMemento can construct the
 * builder again.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchPolygonBuilder : DrawingSketchBuilder
    {
        public enum PolygonBuilderState
        {
            DoneNotSelectable,

            DoneSelectable,

            Idle,

            Complete
        }

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchPolygonBuilder));

        /// <summary>
        /// Handed to every rebuilt DrawingSketchPolygon and saved in the memento.
        /// </summary>
        private readonly int _polygonIndex;

        private readonly ISnapping _snapping;

        private readonly ICoordinateConverter _coordinateConverter;

        private readonly bool _isInAreaMode;

        /// <summary>
        /// Committed vertices in world coordinates; the second constructor and GetMemento use the
        /// given list itself rather than a copy.
        /// </summary>
        private readonly List<World2DPoint> _storedPoints;

        /// <summary>
        /// Latest drag position, drawn as a provisional last vertex; null when no drag is in
        /// progress, and it stores the raw, unsnapped position.
        /// </summary>
        private World2DPoint _currentDragPoint;

        /// <summary>
        /// Once true, UpdateDrawingObjects adds a closing edge back to the first vertex; in this
        /// class only the constructors set it to false.
        /// </summary>
        private bool _isClosed;

        private readonly SnappingCrosshair _snappingCrosshair;

        private readonly BuilderStateManager<PolygonBuilderState> _stateManager;

        private DrawingSketchPolygon _polygon;

        public SketchPolygonBuilder(
            int polygonIndex,
            ISnapping snapping,
            ICoordinateConverter coordinateConverter,
            bool areaMode)
        {
            _polygonIndex = polygonIndex;
            _snapping = snapping;
            _coordinateConverter = coordinateConverter;
            _isInAreaMode = areaMode;
            _storedPoints = new List<World2DPoint>();
            _currentDragPoint = null;
            _isClosed = false;
            _snappingCrosshair = new SnappingCrosshair();
            _stateManager = new BuilderStateManager<PolygonBuilderState>(PolygonBuilderState.Idle);
            // Must run before SetState, because SetState calls SetSelection, which reads _polygon.
            UpdateDrawingObjects();
            SetState(PolygonBuilderState.DoneNotSelectable);
        }

        public SketchPolygonBuilder(
            int polygonIndex,
            ISnapping snapping,
            ICoordinateConverter coordinateConverter,
            bool areaMode,
            List<World2DPoint> storedPoints,
            int state)
        {
            _polygonIndex = polygonIndex;
            _snapping = snapping;
            _coordinateConverter = coordinateConverter;
            _isInAreaMode = areaMode;
            _storedPoints = storedPoints;
            _currentDragPoint = null;
            // The memento does not carry the closed flag, so after a restore a closing edge is
            // drawn only by the area-mode rule in UpdateDrawingObjects.
            _isClosed = false;
            _snappingCrosshair = new SnappingCrosshair();
            // The saved integer is cast back to the enum; a value outside the enum makes SetState
            // throw ArgumentOutOfRangeException. Restored points are not snapped again.
            _stateManager = new BuilderStateManager<PolygonBuilderState>((PolygonBuilderState)state);
            UpdateDrawingObjects();
            SetState((PolygonBuilderState)state);
        }

        public override bool IsComplete => _stateManager.NextState == PolygonBuilderState.Complete;

        public override bool IsIdle => State == PolygonBuilderState.Idle || State == PolygonBuilderState.Complete;

        public override bool NoCustomToolbar => State == PolygonBuilderState.Idle || State == PolygonBuilderState.Complete;

        public override bool HasValidMoveSelection => false;

        /// <summary>
        /// While drawing, this returns the polygon's own nested collection, not a copy.
        /// </summary>
        public override ElementCollection Elements => IsIdle || IsComplete
            ? new ElementCollection()
            : _polygon.NestedElements;

        public override ElementCollection AdditionalElements => new ElementCollection(_snappingCrosshair.Elements);

        public override DrawingElement RootElement => _polygon;

        /// <summary>
        /// The most recently added sketch point of the polygon, or null when it has none.
        /// </summary>
        public override DrawingElement SelectedElement
        {
            get
            {
                var points = _polygon.NestedElements
                                     .GetElements<DrawingSketchPoint>();
                return points.Count == 0
                    ? null
                    : points.Last();
            }
        }

        public bool SketchPolygonReadyForDone => State == PolygonBuilderState.DoneSelectable;

        public PolygonBuilderState State => _stateManager.CurrentState;

        public double SnappingRadius
        {
            get { return _snapping.SnappingRadius; }
            set { _snapping.SnappingRadius = value; }
        }

        /// <summary>
        /// True in both drawing states, DoneNotSelectable and DoneSelectable.
        /// </summary>
        public override bool IsFastPressRequested => State == PolygonBuilderState.DoneNotSelectable || State == PolygonBuilderState.DoneSelectable;

        public override BuilderStateManager StateManager => _stateManager;

        public bool IsAreaModeOn => _isInAreaMode;

        /// <summary>
        /// A memento is only worth storing once at least one vertex exists.
        /// </summary>
        public bool IsStoreMementoRequired => _storedPoints.Count > 0;

        /// <summary>
        /// The first move on an empty builder commits the contact position as the first vertex and
        /// starts dragging from the current position. Later, the first move of a drag only flags an
        /// element change; each following move snaps the position against the last vertex just to
        /// place the crosshair and flags a position change.
        /// </summary>
        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            if (_storedPoints.Count == 0)
            {
                SetNewPoint(contactPosition);
                _currentDragPoint = position;
            }
            else
            {
                if (_currentDragPoint == null)
                {
                    _stateManager.SetElementChanged();
                }
                else
                {
                    World2DPoint snappedPosition = _snapping.SnapPosition(_storedPoints.Last(), position);
                    _snappingCrosshair.SetPosition(snappedPosition, _storedPoints.Last());
                    _stateManager.SetPositionChanged();
                }

                _currentDragPoint = position;
            }
            UpdateDrawingObjects();
        }

        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position)
        {
            SetNewPoint(position);
            UpdateDrawingObjects();
        }

        public override void NoContact(World2DPoint position)
        {
            // Ending contact drops the drag point before committing the position, so no
            // provisional vertex is drawn afterwards.
            _currentDragPoint = null;
            SetNewPoint(position);
            UpdateDrawingObjects();           
        }

        public override void Done()
        {
            // From either drawing state, a valid polygon completes; otherwise the builder goes
            // idle and the polygon is cleared.
            if (State == PolygonBuilderState.DoneSelectable || State == PolygonBuilderState.DoneNotSelectable)
            {
                if (_polygon.IsValidSketchPolygon())
                {
                    SetState(PolygonBuilderState.Complete);
                }
                else
                {
                    SetState(PolygonBuilderState.Idle);
                    _polygon.Clear();
                }
            }
            else if (State == PolygonBuilderState.Complete)
            {
                Elements.Clear();
                _stateManager.SetElementChanged();
                SetState(PolygonBuilderState.Idle);
            }
            else
            {
                SetState(PolygonBuilderState.Idle);
            }
        }

        public override void Remove()
        {
            // Removal is not supported for this builder; it only logs.
            Logger.Info("SketchPolygonBuilder.Remove() is not valid.");
        }

        public override SketchBuilderMemento GetMemento()
        {
            // Type names are assembly-qualified so that Type.GetType in the memento can resolve
            // them; StoredPoints shares the live list.
            return new SketchPolygonBuilderMemento
            {
                PolygonIndex = _polygonIndex,
                IsInAreaMode = _isInAreaMode,
                StoredPoints = _storedPoints,
                State = (int)_stateManager.CurrentState,
                CoordinateConverterType = _coordinateConverter.GetType().AssemblyQualifiedName,
                SnappingType = _snapping.GetType().AssemblyQualifiedName,
                SerializedSnappingState = _snapping.GetSerializedState()
            };
        }

        /// <summary>
        /// Returns the last sketch point plus the last one or two lines in their collection order.
        /// With four open points there are three lines, so the result is point four, line three and
        /// line two.
        /// </summary>
        public IList<DrawingElement> GetElementsToMove()
        {
            var drawingElements = new List<DrawingElement>();
            var points = _polygon.NestedElements
                                 .GetElements<DrawingSketchPoint>();
            if (points.Count != 0)
            {
                drawingElements.Add(points.Last());
            }

            var lines = _polygon.NestedElements
                                .GetElements<DrawingSketchLine>();
            if (lines.Count == 1)
            {
                drawingElements.Add(lines[0]);
            }

            if (lines.Count > 1)
            {
                drawingElements.Add(lines[lines.Count - 1]);
                drawingElements.Add(lines[lines.Count - 2]);
            }

            return drawingElements;
        }

        /// <summary>
        /// The nested elements are cleared before the state change, while Elements still refers to
        /// the polygon's collection.
        /// </summary>
        public override void Cancel()
        {
            Elements.Clear();
            SetState(PolygonBuilderState.Idle);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        /// <summary>
        /// Copies the committed vertices and, if asked and a drag is active, appends the drag
        /// point.
        /// </summary>
        private IList<World2DPoint> GetCurrentPoints(bool useCurrentPoint)
        {
            IList<World2DPoint> points = new List<World2DPoint>();
            foreach (World2DPoint point in _storedPoints)
            {
                points.Add(point);
            }

            if (useCurrentPoint && _currentDragPoint != null)
            {
                points.Add(_currentDragPoint);
            }

            return points;
        }

        private void SetNewPoint(World2DPoint position)
        {
            // The first vertex is snapped with no reference point; the additional points are set
            // both before and after adding it, so snapping knows about the new vertex.
            if (_storedPoints.Count == 0)
            {
                _snapping.SetAdditionalPoints(GetCurrentPoints(false));
                position = _snapping.SnapPosition(null, position);
                _storedPoints.Add(position);
                _snapping.SetAdditionalPoints(GetCurrentPoints(false));
            }
            else
            {
                // Closing test: with the first vertex at (0,0), a 0.5 snapping radius and three or
                // more stored vertices, a tap at (0.3,0.4) is exactly 0.5 away, so the shape
                // closes and completes without adding a vertex.
                double length = CalculateDiameter(_storedPoints.First(), position);
                if (length <= _snapping.SnappingRadius && _storedPoints.Count >= 3)
                {
                    _isClosed = true;
                    SetState(PolygonBuilderState.Complete);
                    _stateManager.SetElementChanged();
                    return;
                }

                _snapping.SetAdditionalPoints(GetCurrentPoints(false));
                position = _snapping.SnapPosition(_storedPoints.Last(), position);

                // A snapped position equal to the last vertex, or to the one before it, is
                // dropped. After A, B, snapping back onto A adds nothing.
                if (!World2DPoint.IsSamePosition(_storedPoints.Last(), position))
                {
                    if (_storedPoints.Count < 2 || !World2DPoint.IsSamePosition(_storedPoints[_storedPoints.Count - 2], position))
                    {
                        _storedPoints.Add(position);
                    }
                }
            }

            // Area mode needs three vertices to be finishable, line mode needs two; anything fewer
            // stays DoneNotSelectable.
            if ((_isInAreaMode && _storedPoints.Count >= 3)
                    || (!_isInAreaMode && _storedPoints.Count >= 2))
            {
                SetState(PolygonBuilderState.DoneSelectable);
            }
            else
            {
                SetState(PolygonBuilderState.DoneNotSelectable);
            }
            _stateManager.SetElementChanged();
        }

        private void UpdateDrawingObjects()
        {
            // A new polygon is built each time, with one line per consecutive pair of points, so
            // three points give two lines, plus a closing line when closed.
            var polygon = new SketchPolygon();
            List<World2DPoint> currentPoints = new List<World2DPoint>();
            foreach (World2DPoint point in _storedPoints)
            {
                currentPoints.Add(point);
            }
            if (_currentDragPoint != null)
            {
                currentPoints.Add(_currentDragPoint);
            }

            // With zero points the polygon is empty; with exactly one, no line is built and the
            // single point is added below instead.
            if (currentPoints.Count > 1)
            {
                SketchPoint firstPoint = _coordinateConverter.Convert(currentPoints.First());
                SketchPoint currentPoint = firstPoint;
                SketchPoint nextPoint;
                for (int i = 1; i < currentPoints.Count; i++)
                {
                    nextPoint = _coordinateConverter.Convert(currentPoints[i]);
                    var line = new SketchLine(currentPoint, nextPoint);
                    polygon.PolyLines.Add(line);
                    currentPoint = nextPoint;
                }

                // The drag point counts here, so two stored vertices plus a drag point close an
                // area-mode shape, and the flag then stays set.
                if (IsAreaModeOn && currentPoints.Count >= 3)
                {
                    _isClosed = true;
                }
                if (_isClosed)
                {
                    nextPoint = firstPoint;
                    var line = new SketchLine(currentPoint, nextPoint);
                    polygon.PolyLines.Add(line);
                }
            }

            _polygon = new DrawingSketchPolygon(polygon, _polygonIndex, false, _coordinateConverter);
            if (currentPoints.Count == 1)
            {
                _polygon.AddPoint(currentPoints.First(), true);
            }

            // Always selects the rebuilt polygon; a following SetState call may deselect it again.
            SetSelection(true);
        }

        private void SetState(PolygonBuilderState state)
        {
            _stateManager.NextState = state;
            // Both drawing states keep the polygon and its parts selected, Idle and Complete
            // deselect them, and an undefined value throws.
            switch (state)
            {
                case PolygonBuilderState.DoneNotSelectable:
                    SetSelection(true);
                    break;
                case PolygonBuilderState.DoneSelectable:
                    SetSelection(true);
                    break;
                case PolygonBuilderState.Idle:
                    SetSelection(false);
                    break;
                case PolygonBuilderState.Complete:
                    SetSelection(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        private void SetSelection(bool selected)
        {
            // Selection is applied to the polygon and to each nested element individually.
            _polygon.Selected = selected;
            foreach (DrawingElement element in _polygon.NestedElements)
            {
                element.Selected = selected;
            }
        }

        private double CalculateDiameter(World2DPoint centerPoint, World2DPoint position)
        {
            // Straight-line distance between the two points; for (0,0) and (3,4) the result is 5.
            return Math.Sqrt(Math.Pow(centerPoint.X - position.X, 2) + Math.Pow(centerPoint.Y - position.Y, 2));
        }
    }
}
