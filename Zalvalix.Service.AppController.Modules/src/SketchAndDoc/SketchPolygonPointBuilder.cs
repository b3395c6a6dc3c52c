/*
 * Drives interactive editing of one point of a sketch polygon through a small state machine of
 * Idle, ShortSelected, LongSelected, Moving and Complete. Taps and long presses select the point,
 * a contact on that point after a long press starts a move, and NoContact ends the move by either
 * committing the release position or putting the point back where it started. Subclasses supply
 * the abstract hooks that decide whether a move is allowed and how the point and its lines are
 * repositioned, and they share the snapping service, crosshair, state manager and captured start
 * position with this class. A small reference container carrying a polygon index sits alongside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common;
using Zalvalix.Service.AppController.Modules.Disto;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Service.SketchAndDoc.Helper;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public abstract class SketchPolygonPointBuilder : DrawingSketchBuilder
    {
        #region Static fields

        protected static readonly ILogger Logger = LogManager.GetLogger(typeof (SketchPolygonPointBuilder));

        #endregion

        #region Protected fields

        protected readonly ISnapping _snapping;
        /// <summary>
        /// The polygon point being edited, fixed at construction; its Selected flag is driven only
        /// through SetState in this class.
        /// </summary>
        protected readonly DrawingSketchPoint _selectedPoint;
        protected readonly SnappingCrosshair _snappingCrosshair;
        protected readonly BuilderStateManager<PolygonPointBuilderState> _stateManager;

        /// <summary>
        /// A copy of the selected point's position taken at long press, so NoContact can restore it
        /// after the point has been dragged.
        /// </summary>
        protected World2DPoint _startPositionMovedPoint;

        #endregion

        #region Private Fields

        private readonly DrawingSketchPolygon _polygon;
        /// <summary>
        /// Both endpoints of every line attached to the selected point, recorded at long press, so
        /// the selected point's own start position appears once per attached line.
        /// </summary>
        private IList<World2DPoint> _pointCandidatesBeforeMove;

        #endregion

        #region Ctors/Init

        public SketchPolygonPointBuilder(DrawingSketchPolygon polygon, DrawingSketchPoint point, ISnapping snapping)
        {
            // A new builder starts Idle, so it shows no elements until a tap or long press selects
            // the point.
            _stateManager = new BuilderStateManager<PolygonPointBuilderState>(PolygonPointBuilderState.Idle);
            _snapping = snapping;
            _snappingCrosshair = new SnappingCrosshair();
            _polygon = polygon;
            _selectedPoint = point;
            _pointCandidatesBeforeMove = new List<World2DPoint>();

            // Element and layer are flagged as changed right away, as the other transitions in
            // this class do.
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        #endregion


        #region PolygonPointBuilderState enum

        /// <summary>
        /// ShortSelected comes from a single tap and LongSelected from a long press. Moving follows
        /// a contact on the selected point while long-selected. Complete marks the end of an
        /// interaction.
        /// </summary>
        public enum PolygonPointBuilderState
        {
            Idle,
            ShortSelected,
            LongSelected,
            Moving,
            Complete
        }

        #endregion

        #region Public properties

        public override bool IsComplete
        {
            // Reads the requested NextState rather than State, so completion is reported as soon
            // as SetState(Complete) has been called.
            get { return _stateManager.NextState == PolygonPointBuilderState.Complete; }
        }

        public override bool IsIdle
        {
            get { return State == PolygonPointBuilderState.Idle || State == PolygonPointBuilderState.Complete; }
        }

        public override bool NoCustomToolbar
        {
            get { return State == PolygonPointBuilderState.Idle || State == PolygonPointBuilderState.Complete; }
        }

        public override bool HasValidMoveSelection
        {
            get { return (IsShortSelected || IsLongSelected); }
        }

        public bool IsShortSelected
        {
            get { return State == PolygonPointBuilderState.ShortSelected; }
        }

        public bool IsLongSelected
        {
            get { return State == PolygonPointBuilderState.LongSelected; }
        }

        public override ElementCollection Elements
        {
            // While selected or moving this returns the polygon's live nested elements, so
            // GetCurrentPoints and NoContact read current positions; when idle they see nothing.
            get
            {
                // When idle or complete the builder returns a fresh empty collection.
                return (IsIdle || IsComplete) ? new ElementCollection() : _polygon.NestedElements;
            }
        }

        public override ElementCollection AdditionalElements
        {
            // The crosshair's elements are handed out as an overlay separate from the polygon's
            // own elements.
            get { return new ElementCollection(_snappingCrosshair.Elements); }
        }

        public override DrawingElement RootElement
        {
            get { return _polygon; }
        }

        public override DrawingElement SelectedElement
        {
            get { return _selectedPoint; }
        }

        public bool IsInMove
        {
            get { return State == PolygonPointBuilderState.Moving; }
        }

        public PolygonPointBuilderState State
        {
            get { return _stateManager.CurrentState; }
        }

        public double SnappingRadius
        {
            get => _snapping.SnappingRadius;
            set => _snapping.SnappingRadius = value;
        }

        public override BuilderStateManager StateManager => _stateManager;

        #endregion

        #region Public API Methods

        #region Interactions

        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            // Snap targets are the other points of the polygon; passing false leaves out the
            // selected point, so it is not offered as a target for itself.
            _snapping.SetAdditionalPoints(GetCurrentPoints(false));

            if (CanMakeSingleMove() == true)
            {
                // The snapped position only places the crosshair; the point itself is moved to the
                // raw position with snapping turned off.
                var snappedDrawPosition = _snapping.SnapPosition(_selectedPoint.Position, position);
                _snappingCrosshair.SetPosition(snappedDrawPosition, _selectedPoint.Position);
                StateManager.SetPositionChanged();
                MoveSelectedPoint(position, false);
            }
        }

        /// <summary>
        /// A tap while short- or long-selected completes the interaction; otherwise a tap that hits
        /// any sketch point while idle short-selects the builder's point.
        /// </summary>
        public override void SingleTap(string[] ids, ElementCollection clickedElements, World2DPoint position)
        {
            var point = clickedElements.GetElements<DrawingSketchPoint>();
            if (HasValidMoveSelection == true)
            {
                SetState(PolygonPointBuilderState.Complete);
            }
            else if (point.Any() && _stateManager.CurrentState == PolygonPointBuilderState.Idle)
            {
                SetState(PolygonPointBuilderState.ShortSelected);
            }
        }

        public override void LongPress(string[] elements, ElementCollection clickedElements,
            World2DPoint position)
        {
            var point = clickedElements.GetElements<DrawingSketchPoint>();
            // Only an idle builder reacts; the start position is copied into a new point so later
            // writes to the selected point's position do not change it.
            if (point.Any() && _stateManager.CurrentState == PolygonPointBuilderState.Idle)
            {
                _startPositionMovedPoint = new World2DPoint(_selectedPoint.Position.X, _selectedPoint.Position.Y);
                var lineCollection = GetAssociatedLines(_selectedPoint);
                foreach (var line in lineCollection)
                {
                    _pointCandidatesBeforeMove.Add(new World2DPoint(line.StartPoint.Position.X, line.StartPoint.Position.Y));
                    _pointCandidatesBeforeMove.Add(new World2DPoint(line.EndPoint.Position.X, line.EndPoint.Position.Y));
                }

                SetState(PolygonPointBuilderState.LongSelected);
                StateManager.SetLayerChanged();
                StateManager.SetElementChanged();
            }
        }

        /// <summary>
        /// The move starts only when the touched points include the selected point's id and the
        /// builder is long-selected.
        /// </summary>
        internal void Contact(World2DPoint position, ElementCollection clickedElements)
        {
            var point = clickedElements.GetElements<DrawingSketchPoint>();
            if (point.Any(p => p.Id == _selectedPoint.Id) && IsLongSelected)
            {
                SetState(PolygonPointBuilderState.Moving);
            }
        }

        public override void NoContact(World2DPoint position)
        {
            // Releasing while moving decides whether to commit; releasing while only long-selected
            // just completes without moving anything.
            if (_stateManager.CurrentState == PolygonPointBuilderState.Moving)
            {
                var elements = Elements.GetElements<DrawingSketchLine>().ToList();
                // Special case for a polygon of exactly two lines where the selected point belongs
                // to only one of them, i.e. it is a free end of the chain.
                if (elements.Count == 2)
                {
                    var selectedLine = GetAssociatedLines(_selectedPoint).ToList();
                    if (selectedLine.Count == 1)
                    {
                        var otherLine = selectedLine.First();
                        DrawingSketchLine myLine = elements.First(line => line.Id != otherLine.Id);
                        World2DPoint myLinePoint;
                        // Picks the end of the other line that is not joined to the selected
                        // line's start. Example: lines A–B and B–C with C selected; otherLine is
                        // B–C, myLine is A–B, its end B matches B, so myLinePoint is A.
                        if (World2DPoint.IsSamePosition(myLine.EndPoint.Position, otherLine.StartPoint.Position))
                        {
                            myLinePoint = myLine.StartPoint.Position;
                        }
                        else
                        {
                            myLinePoint = myLine.EndPoint.Position;
                        }

                        var snappedPosition = _snapping.SnapPosition(myLinePoint, position);
                        // When snapping the release position against that far end yields the end
                        // itself, the move is dropped and the point goes back to its start
                        // position.
                        if (World2DPoint.IsSamePosition(myLinePoint, snappedPosition))
                        {
                            SetState(PolygonPointBuilderState.Complete);
                            _selectedPoint.Position = _startPositionMovedPoint;
                            StateManager.SetElementChanged();
                            return;
                        }
                    }
                }

                // For each recorded endpoint, the release position is snapped against it; a match
                // means the point would land on an existing position. Because the start position
                // is among the candidates, a release near where the drag began also reverts.
                bool dublicatePointExist = _pointCandidatesBeforeMove.Any(point =>
                    World2DPoint.IsSamePosition(point, _snapping.SnapPosition(point, position)));
                if (dublicatePointExist == true)
                {
                    // On a match the point is put back unsnapped at its start; otherwise it moves
                    // to the release position with snapping applied.
                    MoveSelectedPoint(_startPositionMovedPoint, false);
                }
                else
                {
                    MoveSelectedPoint(position, true);
                }

                // Either outcome ends the interaction and flags element and layer for redraw.
                SetState(PolygonPointBuilderState.Complete);
                StateManager.SetElementChanged();
                StateManager.SetLayerChanged();
            }
            else if (IsLongSelected)
            {
                SetState(PolygonPointBuilderState.Complete);
                StateManager.SetElementChanged();
                StateManager.SetLayerChanged();
            }
        }

        #endregion

        #region Cleanup methods

        /// <summary>
        /// A short or long selection completes; any other state, including Moving, falls back to
        /// Idle.
        /// </summary>
        public override void Done()
        {
            if (HasValidMoveSelection == true)
            {
                SetState(PolygonPointBuilderState.Complete);
            }
            else
            {
                SetState(PolygonPointBuilderState.Idle);
            }

            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        /// <summary>
        /// Resets to Idle and clears the selection flag without touching any positions.
        /// </summary>
        public override void Remove()
        {
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
            SetState(PolygonPointBuilderState.Idle);
        }

        /// <summary>
        /// The selected point comes first, followed by each line attached to it in the order the
        /// polygon reports them.
        /// </summary>
        public IList<DrawingElement> GetElementsToMove()
        {
            var elements = new List<DrawingElement>();
            elements.Add(_selectedPoint);

            var lineCollection = GetAssociatedLines(_selectedPoint);
            foreach (var line in lineCollection)
            {
                elements.Add(line);
            }

            return elements;
        }

        /// <summary>
        /// Only the state and selection flag change; point positions are left as they are.
        /// </summary>
        public override void Cancel()
        {
            SetState(PolygonPointBuilderState.Idle);
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        #endregion

        #endregion

        #region Protected API Methods

        /// <summary>
        /// Gates SingleMove: when it returns false, pointer movement only refreshes the snap
        /// targets.
        /// </summary>
        protected abstract bool CanMakeSingleMove();
        protected abstract bool CanMoveSelectedPoint();
        /// <summary>
        /// Called by SingleMove with snapping off and by NoContact with snapping on for a fresh
        /// position or off when restoring the start.
        /// </summary>
        protected abstract void MoveSelectedPoint(World2DPoint newPosition, bool applySnapping);

        /// <summary>
        /// Implemented by subclasses: receives the moving end and the fixed end of one line
        /// together with that line's measured flag and measurement, and returns the position it
        /// set.
        /// </summary>
        protected abstract World2DPoint SetSnappedPointPosition(DrawingSketchPoint pointToSet,
            DrawingSketchPoint pointToIgnore, World2DPoint newPosition, bool isMeasured, double measurement,
            bool applySnapping);

        /// <summary>
        /// Collects positions of the sketch points in Elements, skipping the selected point by id
        /// unless useCurrentPoint is true; the result is empty when the builder is idle or
        /// complete.
        /// </summary>
        protected IList<World2DPoint> GetCurrentPoints(bool useCurrentPoint)
        {
            string currentId = _selectedPoint.Id;
            IList<World2DPoint> points = new List<World2DPoint>(Elements.Count);
            foreach (DrawingElement element in Elements)
            {
                var point = element as DrawingSketchPoint;
                if (point != null)
                {
                    if (useCurrentPoint || point.Id != currentId)
                    {
                        points.Add(point.Position);
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// line1 must touch the selected point. If the selected point is line1's start, the start
        /// is set relative to line1's end, otherwise the end relative to the start. The result is
        /// then copied onto line2, which is expected to be the neighbour joined at the same point.
        /// Example: line2 X–P and line1 P–Y with P selected; P is line1's start, so the new
        /// position is written to line2's end.
        /// </summary>
        protected World2DPoint MoveSelectedPoint(World2DPoint newPosition, DrawingSketchLine line1, DrawingSketchLine line2, bool applySnapping)
        {
            World2DPoint selectedPoint;
            World2DPoint listPoint1 = null; //point to move on second element
            World2DPoint listPoint2 = null; //point to move on second element

            if (line1.StartPoint.Id.Equals(_selectedPoint.Id))
            {
                listPoint1 = SetSnappedPointPosition(line1.StartPoint, line1.EndPoint, newPosition, line1.IsMeasured,
                    line1.Measurement, applySnapping);
                selectedPoint = listPoint1;
            }
            else
            {
                listPoint2 = SetSnappedPointPosition(line1.EndPoint, line1.StartPoint, newPosition, line1.IsMeasured,
                    line1.Measurement, applySnapping);
                selectedPoint = listPoint2;
            }

            // A null line2 means only one line is attached to the selected point, so there is no
            // neighbour to update.
            if (line2 != null)
            {
                if (listPoint1 != null)
                {
                    line2.EndPoint.Position = listPoint1;
                }
                else
                {
                    line2.StartPoint.Position = listPoint2;
                }
            }

            return selectedPoint;
        }

        protected IList<DrawingSketchLine> GetAssociatedLines(DrawingSketchPoint point)
        {
            return _polygon.GetAssociatedLines(point);
        }

        #endregion

        #region Private API Methods


        /// <summary>
        /// Writes the requested NextState, then sets the point's Selected flag to true for the two
        /// selected states and false for the rest; a value outside the enum, such as a cast
        /// integer, throws.
        /// </summary>
        private void SetState(PolygonPointBuilderState state)
        {
            _stateManager.NextState = state;
            switch (state)
            {
                case PolygonPointBuilderState.ShortSelected:
                case PolygonPointBuilderState.LongSelected:
                    SetSelection(selected: true);
                    break;
                case PolygonPointBuilderState.Idle:
                case PolygonPointBuilderState.Moving:
                case PolygonPointBuilderState.Complete:
                    SetSelection(selected: false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        private void SetSelection(bool selected)
        {
            _selectedPoint.Selected = selected;
        }

        /// <summary>
        /// Removes the line if the polygon still holds it, then removes each of its endpoints that
        /// no remaining line references.
        /// </summary>
        private void RemoveLine(DrawingSketchLine line)
        {
            var lineElement = _polygon.NestedElements.GetElement(line.Id);
            if (lineElement != null)
            {
                _polygon.NestedElements.Remove(lineElement);
            }

            // These queries run after the line has been removed, so the removed line does not
            // count as a use. Matching uses string Contains, so an endpoint counts as used when
            // its id occurs within another line endpoint's id.
            var startPointUsed = _polygon.NestedElements
                .GetElements<DrawingSketchLine>()
                .Where(x => x.StartPoint.Id.Contains(line.StartPoint.Id) || x.EndPoint.Id.Contains(line.StartPoint.Id));

            var endPointUsed = _polygon.NestedElements
                .GetElements<DrawingSketchLine>()
                .Where(x => x.StartPoint.Id.Contains(line.EndPoint.Id) || x.EndPoint.Id.Contains(line.EndPoint.Id));

            if (!startPointUsed.Any())
            {
                var point1 = _polygon.NestedElements.GetElement(line.StartPoint.Id);
                _polygon.NestedElements.Remove(point1);
            }

            if (!endPointUsed.Any())
            {
                var point2 = _polygon.NestedElements.GetElement(line.EndPoint.Id);
                _polygon.NestedElements.Remove(point2);
            }
        }

        #endregion
    }

    /// <summary>
    /// Reference data that carries only the index of a polygon, set once in the constructor.
    /// </summary>
    public class SketchRoomHeightReference : ReferenceDataContainer
    {
        public SketchRoomHeightReference(int polygonIndex)
        {
            PolygonIndex = polygonIndex;
        }

        /// <summary>
        /// Get-only, so the index cannot change after construction.
        /// </summary>
        public int PolygonIndex { get; }
    }
}
