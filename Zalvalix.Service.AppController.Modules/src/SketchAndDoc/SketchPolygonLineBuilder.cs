/*
 * Lets the user edit one line of a sketch polygon through a state machine. A tap selects the line;
 * a long press followed by StartMoving lets drags slide it; lifting the finger, Done, Remove or
 * Cancel end the edit. SetState writes the state manager's NextState and the line's Selected flag,
 * while most queries read CurrentState. While moving, the line keeps its direction and stays
 * joined to at most one neighbouring line at each end, found by intersecting with those neighbours
 * as they were when the move began. While IsNewPointAdded is set, a tap can split the selected
 * line instead.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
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
    /// <summary>
    /// Subclasses decide through CanMoveSelectedLine whether a move may start, and through
    /// IsMovementValid whether each proposed position is accepted.
    /// </summary>
    public abstract class SketchPolygonLineBuilder : DrawingSketchBuilder
    {
        /// <summary>
        /// Idle and Complete both count as not editing; ShortSelected comes from a tap,
        /// LongSelected from a long press, and only LongSelected can lead to Moving.
        /// </summary>
        public enum PolygonLineBuilderState
        {
            Idle,
            ShortSelected,
            LongSelected,
            Moving,
            Complete
        }

        protected static readonly ILogger Logger = LogManager.GetLogger(typeof(SketchPolygonLineBuilder));

        private readonly DrawingSketchPolygon _polygon;
        protected readonly DrawingSketchLine _selectedLine;
        /// <summary>
        /// Set from outside; while true, a second tap on the selected, unmeasured line splits it
        /// before the edit completes.
        /// </summary>
        private bool _isNewPointAdded;
        private readonly ICoordinateConverter _coordinateConverter;
        private readonly BuilderStateManager<PolygonLineBuilderState> _stateManager;
        /// <summary>
        /// Neighbour lines sharing the selected line's start and end points during a move; null
        /// when that end has no neighbour.
        /// </summary>
        protected DrawingSketchLine _associatedLineAtStartPoint;
        protected DrawingSketchLine _associatedLineAtEndPoint;
        /// <summary>
        /// Copies of the neighbours' endpoints taken in StartMoving, so every move intersects
        /// against the neighbour lines as they were at move start rather than against endpoints
        /// that earlier moves already rewrote.
        /// </summary>
        private World2DPoint _previousLineOriginalStartPoint;
        private World2DPoint _previousLineOriginalEndPoint;
        private World2DPoint _nextLineOriginalStartPoint;
        private World2DPoint _nextLineOriginalEndPoint;

        protected abstract bool CanMoveSelectedLine();

        public SketchPolygonLineBuilder(DrawingSketchPolygon polygon, DrawingSketchLine line, ICoordinateConverter coordinateConverter)
        {
            // Starts idle and flags both element and layer as changed from the outset.
            _stateManager = new BuilderStateManager<PolygonLineBuilderState>(PolygonLineBuilderState.Idle);
            _coordinateConverter = coordinateConverter;
            _polygon = polygon;
            _selectedLine = line;
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public override bool IsComplete
        {
            // Reads NextState, not CurrentState, so it turns true as soon as SetState(Complete)
            // runs, whereas IsIdle and the other state checks follow CurrentState.
            get { return _stateManager.NextState == PolygonLineBuilderState.Complete; }
        }

        public override bool IsIdle
        {
            get { return State == PolygonLineBuilderState.Idle || State == PolygonLineBuilderState.Complete; }
        }

        public override bool NoCustomToolbar
        {
            get { return State == PolygonLineBuilderState.Idle || State == PolygonLineBuilderState.Complete; }
        }

        public override bool HasValidMoveSelection
        {
            get { return IsShortSelected || IsLongSelected; }
        }

        public bool IsShortSelected
        {
            get { return State == PolygonLineBuilderState.ShortSelected; }
        }

        public bool IsLongSelected
        {
            get { return State == PolygonLineBuilderState.LongSelected; }
        }

        public bool IsInMove
        {
            get { return State == PolygonLineBuilderState.Moving; }
        }

        public override ElementCollection Elements
        {
            // Exposes the polygon's children only while an edit is active; an idle or complete
            // builder returns a new empty collection, so CheckIntersectionPossible and
            // CheckHiddenCornerPossible then see no lines.
            get { return IsIdle || IsComplete ? new ElementCollection() : _polygon.NestedElements; }
        }

        public override DrawingElement RootElement
        {
            get { return _polygon; }
        }

        public override DrawingElement SelectedElement
        {
            get { return _selectedLine; }
        }

        public PolygonLineBuilderState State
        {
            get { return _stateManager.CurrentState; }
        }

        public bool IsNewPointAdded
        {
            get { return _isNewPointAdded; }
            set { _isNewPointAdded = value; }
        }

        public DrawingSketchLine SelectedLine => _selectedLine;

        public override BuilderStateManager StateManager
        {
            get { return _stateManager; }
        }

        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            // Drags act only once StartMoving has switched to Moving; in the selection states a
            // drag does nothing.
            if (IsInMove)
            {
                MoveSelectedLine(position);
            }
        }

        public override void SingleTap(string[] ids, ElementCollection clickedElements, World2DPoint position)
        {
            var lines = clickedElements.GetElements<DrawingSketchLine>();
            // A tap while a line is selected always ends the edit; before that it may split the
            // line.
            if (HasValidMoveSelection)
            {
                if (ids.Length > 0)
                {
                    // Resolves the first hit id to its sub-root element within the polygon and
                    // treats it as a line.
                    var line = (DrawingSketchLine)_polygon.NestedElements.GetElement(SketchDrawController.GetSubRootElementId(ids.First()));
                    if (_isNewPointAdded)
                    {
                        if (SelectedLine.Id.Equals(line.Id))
                        {
                            if (!SelectedLine.IsMeasured)
                            {
                                // The split has to happen before SetState(Complete) below, because
                                // AddedNewPointOnLine reads Elements, which is empty once
                                // IsComplete sees Complete in NextState.
                                var midPoint = LineCalculationHelper.GetSketchLineCenterPoint(
                                    SelectedLine.StartPoint.Position, SelectedLine.EndPoint.Position);
                                AddedNewPointOnLine(midPoint);
                                _stateManager.SetLayerChanged();
                                _stateManager.SetElementChanged();
                            }
                        }
                    }
                }
                SetState(PolygonLineBuilderState.Complete);
            }
            else if (lines.Any() && _stateManager.CurrentState == PolygonLineBuilderState.Idle)
            {
                // A plain tap on a line from Idle only selects it; moving needs a long press.
                SetState(PolygonLineBuilderState.ShortSelected);
            }
        }

        public override void LongPress(string[] elements, ElementCollection clickedElements, World2DPoint position)
        {
            var lines = clickedElements.GetElements<DrawingSketchLine>();
            // A long press selects only from Idle; presses in other states are ignored.
            if (lines.Any() && _stateManager.CurrentState == PolygonLineBuilderState.Idle)
            {
                SetState(PolygonLineBuilderState.LongSelected);
                _stateManager.SetLayerChanged();
                _stateManager.SetElementChanged();
            }
        }

        public void StartMoving()
        {
            // Only a long-pressed selection can start moving; calls in any other state do nothing.
            if (IsLongSelected) // Entering move mode
            {
                _associatedLineAtStartPoint = null;
                _associatedLineAtEndPoint = null;
                // GetAssociatedLines also returns the selected line itself, hence the two Remove
                // calls before counting neighbours.
                var tempLinesStartPoint = GetAssociatedLines(_selectedLine.StartPoint.Id).ToList();
                var tempLinesEndPoint = GetAssociatedLines(_selectedLine.EndPoint.Id).ToList();
                tempLinesStartPoint.Remove(_selectedLine);
                tempLinesEndPoint.Remove(_selectedLine);

                var associatedLinesCountStartPoint = tempLinesStartPoint.Count;
                var associatedLinesCountEndPoint = tempLinesEndPoint.Count;

                // A vertex shared with more than one other line cannot be kept joined by sliding,
                // so the move is refused and the state stays LongSelected.
                if (associatedLinesCountStartPoint > 1 || associatedLinesCountEndPoint > 1)
                {
                    Logger.Error("Unable to move line, too many lines connected to the vertices.");
                    return;
                }

                if (associatedLinesCountStartPoint == 1)
                {
                    _associatedLineAtStartPoint = tempLinesStartPoint[0];
                    // Fresh points are built from the coordinates, so later writes to the
                    // neighbour's endpoint positions leave this snapshot as it was.
                    _previousLineOriginalStartPoint = new World2DPoint(
                        _associatedLineAtStartPoint.StartPoint.Position.X,
                        _associatedLineAtStartPoint.StartPoint.Position.Y);
                    _previousLineOriginalEndPoint = new World2DPoint(
                        _associatedLineAtStartPoint.EndPoint.Position.X,
                        _associatedLineAtStartPoint.EndPoint.Position.Y);
                }

                if (associatedLinesCountEndPoint == 1)
                {
                    _associatedLineAtEndPoint = tempLinesEndPoint[0];
                    _nextLineOriginalStartPoint = new World2DPoint(
                        _associatedLineAtEndPoint.StartPoint.Position.X,
                        _associatedLineAtEndPoint.StartPoint.Position.Y);
                    _nextLineOriginalEndPoint = new World2DPoint(
                        _associatedLineAtEndPoint.EndPoint.Position.X,
                        _associatedLineAtEndPoint.EndPoint.Position.Y);
                }

                // Neighbours are captured even when the subclass refuses the move; the state then
                // stays LongSelected.
                if (CanMoveSelectedLine())
                {
                    SetState(PolygonLineBuilderState.Moving);
                }
            }
        }

        public override void NoContact(World2DPoint position)
        {
            // Lifting the finger applies the last position once more and finishes; lifting after a
            // long press without moving also finishes.
            if (State == PolygonLineBuilderState.Moving)
            {
                if (_selectedLine != null)
                {
                    MoveSelectedLine(position);
                    SetState(PolygonLineBuilderState.Complete);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
            }
            else if (IsLongSelected)
            {
                SetState(PolygonLineBuilderState.Complete);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        public override void Done()
        {
            // Finishes an active selection, but drops back to Idle otherwise, including from
            // Moving.
            if (HasValidMoveSelection)
            {
                SetState(PolygonLineBuilderState.Complete);
            }
            else
            {
                SetState(PolygonLineBuilderState.Idle);
            }
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        /// <summary>
        /// Remove and Cancel both return to Idle and deselect the line; they differ only in whether
        /// the change flags are set before or after the state switch.
        /// </summary>
        public override void Remove()
        {
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
            SetState(PolygonLineBuilderState.Idle);
        }

        public override void Cancel()
        {
            SetState(PolygonLineBuilderState.Idle);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public bool CheckIntersectionPossible()
        {
            // Tests against every line in Elements, so while the builder is idle or complete it
            // checks an empty list; the lines it finds are discarded.
            var canIntersectStart = IntersectLineHelper.TryFindLinesForIntersection(SelectedLine,
                Elements.GetElements<DrawingSketchLine>(), out _, out _);
            return canIntersectStart;
        }

        public bool CheckHiddenCornerPossible()
        {
            var lines = Elements.GetElements<DrawingSketchLine>();
            // For an open polygon the first and last lines in element order are rejected: with
            // lines L1, L2, L3 only L2 passes, while a closed polygon accepts all three.
            var isFirstOrLast =
                SelectedLine == lines.FirstOrDefault() || SelectedLine == lines.LastOrDefault();
            var isValid = SelectedLine != null && !(isFirstOrLast && !_polygon.IsPolygonClosed);
            return isValid;
        }

        /// <summary>
        /// Hook called with the proposed new endpoints before anything is written; returning false
        /// skips that move step. The default accepts every position.
        /// </summary>
        protected virtual bool IsMovementValid(World2DPoint startPoint, World2DPoint endPoint)
        {
            return true;
        }

        private void MoveSelectedLine(World2DPoint newPosition)
        {
            if (!IsInMove) return;

            // delta is the selected line's current direction and length; p1 and p2 span a line
            // through the touch position parallel to the selected line, and each branch places the
            // new line on it.
            var delta = new Core.DistoMath.Vector2D(_selectedLine.EndPoint.Position.X - _selectedLine.StartPoint.Position.X, _selectedLine.EndPoint.Position.Y - _selectedLine.StartPoint.Position.Y);

            var p1 = newPosition;
            var p2 = new World2DPoint(newPosition.X + delta.X, newPosition.Y + delta.Y);

            // Without neighbours the line may only shift perpendicular to itself: the parallel
            // line is intersected with the perpendicular through the current start. For a line
            // (0,0)-(2,0) and a touch at (5,3), delta is (2,0), perpPoint is (0,2), the
            // intersection is (0,3) and the new line runs (0,3)-(2,3).
            if (_associatedLineAtStartPoint == null && _associatedLineAtEndPoint == null)
            {
                var perpDirection = new Core.DistoMath.Vector2D(-delta.Y, delta.X);
                var perpPoint = new World2DPoint(_selectedLine.StartPoint.Position.X + perpDirection.X, _selectedLine.StartPoint.Position.Y + perpDirection.Y);

                var interPoint = IntersectLineHelper.GetIntersectionPoint(p1, p2, _selectedLine.StartPoint.Position, perpPoint);
                if (interPoint == null)
                {
                    Logger.Warn("Line intersection failed.");
                    return;
                }

                var endPoint = new World2DPoint(interPoint.X + delta.X, interPoint.Y + delta.Y);
                if (!IsMovementValid(interPoint, endPoint)) return;
                _selectedLine.StartPoint.Position = interPoint;
                _selectedLine.EndPoint.Position = endPoint;
            }
            else if (_associatedLineAtStartPoint == null)
            {
                var interPoint = IntersectLineHelper.GetIntersectionPoint(p1, p2, _nextLineOriginalStartPoint, _nextLineOriginalEndPoint);

                if (interPoint == null)
                {
                    Logger.Warn("Line intersection failed.");
                    return;
                }

                var startPoint = new World2DPoint(interPoint.X - delta.X, interPoint.Y - delta.Y);

                if (!IsMovementValid(startPoint, interPoint)) return;

                // Rejects degenerate results: a selected line shorter than 0.001, or a neighbour
                // whose moved start would land within 0.001 of its own end.
                if (World2DPoint.GetDistance(startPoint, interPoint) < 0.001) return;

                if (World2DPoint.GetDistance(interPoint, _associatedLineAtEndPoint.EndPoint.Position) < 0.001) return;

                _selectedLine.StartPoint.Position = startPoint;
                _selectedLine.EndPoint.Position = interPoint;
                // The end neighbour is rejoined by rewriting its StartPoint; its EndPoint stays
                // where it was.
                _associatedLineAtEndPoint.StartPoint.Position = interPoint;
            }
            else if (_associatedLineAtEndPoint == null)
            {
                var interPoint = IntersectLineHelper.GetIntersectionPoint(p1, p2, _previousLineOriginalStartPoint, _previousLineOriginalEndPoint);
                if (interPoint == null)
                {
                    Logger.Warn("Line intersection failed.");
                    return;
                }

                var endPoint = new World2DPoint(interPoint.X + delta.X, interPoint.Y + delta.Y);

                if (!IsMovementValid(interPoint, endPoint)) return;
                if (World2DPoint.GetDistance(interPoint, endPoint) < 0.001) return;

                if (World2DPoint.GetDistance(interPoint, _associatedLineAtStartPoint.StartPoint.Position) < 0.001) return;

                // The start neighbour is rejoined through its EndPoint; its StartPoint is left
                // alone.
                _associatedLineAtStartPoint.EndPoint.Position = interPoint;
                _selectedLine.StartPoint.Position = interPoint;
                _selectedLine.EndPoint.Position = endPoint;
            }
            else
            {
                var interPointAbove = IntersectLineHelper.GetIntersectionPoint(p1, p2, _previousLineOriginalStartPoint, _previousLineOriginalEndPoint);
                if (interPointAbove == null)
                {
                    Logger.Warn("Line intersection failed.");
                    return;
                }

                var interPointBelow = IntersectLineHelper.GetIntersectionPoint(p1, p2, _nextLineOriginalStartPoint, _nextLineOriginalEndPoint);
                if (interPointBelow == null)
                {
                    Logger.Warn("Line intersection failed.");
                    return;
                }

                if (!IsMovementValid(interPointAbove, interPointBelow))
                {
                    return;
                }

                // Stops if the line would collapse or either neighbour would come within 0.001 of
                // its far end.
                if (World2DPoint.GetDistance(interPointAbove, interPointBelow) < 0.001) return;

                if (World2DPoint.GetDistance(interPointAbove, _associatedLineAtStartPoint.StartPoint.Position) < 0.001) return;

                if (World2DPoint.GetDistance(interPointBelow, _associatedLineAtEndPoint.EndPoint.Position) < 0.001) return;

                _associatedLineAtStartPoint.EndPoint.Position = interPointAbove;
                _selectedLine.StartPoint.Position = interPointAbove;
                _selectedLine.EndPoint.Position = interPointBelow;
                _associatedLineAtEndPoint.StartPoint.Position = interPointBelow;
            }

            // Reached only when a position was actually written; each early return above leaves
            // the geometry and this flag untouched.
            _stateManager.SetPositionChanged();
        }

        private IEnumerable<DrawingSketchLine> GetAssociatedLines(string pointId)
        {
            // Matches with Contains on the point ids, so it returns each line whose start or end
            // id contains pointId, the selected line included.
            return _polygon.NestedElements.GetElements<DrawingSketchLine>()
                                          .Where(x => x.StartPoint.Id.Contains(pointId) || x.EndPoint.Id.Contains(pointId));
        }

        /// <summary>
        /// Moves the last point and last line of the list to just after selectedLine. When those
        /// are also the list's last two entries, inserting them again and dropping the final two
        /// entries relocates them: with [A, L1, B, L2, N, M] and L1 selected, the inserts give [A,
        /// L1, N, M, B, L2, N, M] and the removals leave [A, L1, N, M, B, L2].
        /// </summary>
        private void AdjustElements(DrawingSketchPolygon polygon, DrawingSketchLine selectedLine)
        {
            var point = polygon.NestedElements.GetElements<DrawingSketchPoint>().LastOrDefault();
            var line = polygon.NestedElements.GetElements<DrawingSketchLine>().LastOrDefault();

            if (point != null)
            {
                var newPointIndex = polygon.NestedElements.IndexOf(selectedLine) + 1;
                polygon.NestedElements.Insert(newPointIndex, point);
            }
            if (line != null)
            {
                // The selected line's index is unchanged by the insert after it, so +2 lands right
                // after the point just inserted.
                var newlineIndex = polygon.NestedElements.IndexOf(selectedLine) + 2;
                polygon.NestedElements.Insert(newlineIndex, line);
            }

            polygon.NestedElements.RemoveAt(polygon.NestedElements.Count - 1);
            polygon.NestedElements.RemoveAt(polygon.NestedElements.Count - 1);
        }

        private void SetState(PolygonLineBuilderState state)
        {
            // Writes NextState rather than CurrentState. Only the two selection states mark the
            // line as selected, and an undefined enum value throws.
            _stateManager.NextState = state;

            switch (state)
            {
                case PolygonLineBuilderState.ShortSelected:
                    SetSelection(true);
                    break;
                case PolygonLineBuilderState.LongSelected:
                    SetSelection(true);
                    break;
                case PolygonLineBuilderState.Idle:
                    SetSelection(false);
                    break;
                case PolygonLineBuilderState.Moving:
                    SetSelection(false);
                    break;
                case PolygonLineBuilderState.Complete:
                    SetSelection(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        private void SetSelection(bool selected)
        {
            _selectedLine.Selected = selected;
        }

        /// <summary>
        /// Splits SelectedLine at position: the new point becomes its end, a new line runs from
        /// that point to the old end, and AdjustElements then puts the new point and line right
        /// after SelectedLine.
        /// </summary>
        private void AddedNewPointOnLine(World2DPoint position)
        {
            // Saved first because SelectedLine.EndPoint is reassigned below.
            var endPoint = SelectedLine.EndPoint;

            _stateManager.SetElementChanged();
            var newPointIndex = _polygon.AddPoint(position, true);
            // Elements resolves to the polygon's children here only because the builder is not yet
            // idle or complete.
            var newPoint = (DrawingSketchPoint)Elements[newPointIndex];
            newPoint.Selected = false;

            SelectedLine.EndPoint = newPoint;

            _polygon.AddPolyLine(newPoint, endPoint, _coordinateConverter);

            if (SelectedLine != null)
            {
                AdjustElements(_polygon, SelectedLine);
            }
        }
    }
}
