/*
 * Builds and edits a polygon area in a drawing scene through a tap-driven state machine. Taps in
 * the placing states add vertices, and taps in Selected pick a vertex to drag, delete or cycle.
 * Each vertex gets a ScenePointCalculator whose CalculationChanged event runs
 * OnPointCalculationChanged, which recomputes the area and any edge whose stored result was
 * cleared. The drawing vertices, SceneArea.Vertices, SceneArea.ComputationResult.Vertices and
 * SceneArea.LinesComputationResult are kept index-aligned, so every add, move or remove updates
 * them together. SetState writes only NextState on the state manager, while handlers branch on
 * CurrentState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneAreaBuilder : DrawingSceneBuilder
    {
        public enum AreaBuilderState
        {
            FirstPoint,
            NPoint,
            NPointValidPolygon,
            Selected,
            NPointSelected,
            Idle,
            Complete,
        }

        /// <summary>
        /// Static, so one lock is shared by every builder instance. SingleTap holds it while
        /// appending a vertex and its parallel data entries, and the Vertices getter holds it only
        /// while fetching the list reference.
        /// </summary>
        private static readonly object VerticeLock = new object();
        private readonly DrawingSceneArea _area;
        private DrawingScenePoint _selectedPoint;
        private readonly BuilderStateManager<AreaBuilderState> _stateManager;
        private readonly IScenePointCalulationService _service;

        /// <summary>
        /// Reads NextState rather than CurrentState, so it turns true as soon as Complete has been
        /// requested.
        /// </summary>
        public override bool IsComplete { get { return _stateManager.NextState == AreaBuilderState.Complete; } }

        public override bool IsIdle { get { return _stateManager.CurrentState == AreaBuilderState.Idle || _stateManager.CurrentState == AreaBuilderState.Complete; } }

        public override bool NoCustomToolbar
        {
            get { return _stateManager.CurrentState == AreaBuilderState.Idle || _stateManager.CurrentState == AreaBuilderState.Complete; }
        }

        /// <summary>
        /// True while the picked vertex is the pending state. NoContact uses this to decide whether
        /// a drag has just ended.
        /// </summary>
        public override bool HasValidMoveSelection { get { return _stateManager.NextState == AreaBuilderState.NPointSelected; } }

        public override ElementCollection Elements { get { return _area.NestedElements; } }

        public override DrawingElement RootElement { get { return _area; } }

        public override bool RequestsSnappedPoint
        {
            get
            {
                // Snapping is requested only while a position is being placed or dragged, never in
                // Selected, Idle or Complete.
                return _stateManager.CurrentState == AreaBuilderState.NPointSelected || _stateManager.CurrentState == AreaBuilderState.FirstPoint
                       || _stateManager.CurrentState == AreaBuilderState.NPoint
                       || _stateManager.CurrentState == AreaBuilderState.NPointValidPolygon;
            }
        }

        public override DrawingElement SelectedElement { get { return _selectedPoint; } }

        public bool HasValidPolygon
        {
            get
            {
                // A finished or idle builder never reports a valid polygon, even when
                // _area.IsValidArea() would return true.
                if (_stateManager.CurrentState == AreaBuilderState.Complete || _stateManager.CurrentState == AreaBuilderState.Idle) return false;
                return _area.IsValidArea() ;
            }
        }

        public override bool HasPointSelected
        {
            get { return _stateManager.CurrentState == AreaBuilderState.NPointSelected; }
        }

        public override bool NextStateIsSelected
        {
            get { return _stateManager.NextState == AreaBuilderState.NPointValidPolygon; }
        }

        public override BuilderStateManager StateManager { get { return _stateManager; } }

        public bool IsSelected { get { return _stateManager.CurrentState == AreaBuilderState.Selected; } }

        public bool IsNPoint { get { return _stateManager.CurrentState == AreaBuilderState.NPoint; } }

        public bool IsNPointValidPolygon { get { return _stateManager.CurrentState == AreaBuilderState.NPointValidPolygon; } }

        public bool IsNPointSelected { get { return _stateManager.CurrentState == AreaBuilderState.NPointSelected; } }

        public DrawingSceneArea Area { get { return _area; } }

        /// <summary>
        /// The id is exposed only while the area is being edited. It is empty when there is no
        /// SceneArea, when the builder is idle, or when Complete is already pending.
        /// </summary>
        public override string SceneElementId { get { return _area.SceneArea != null && _stateManager.CurrentState != AreaBuilderState.Idle && _stateManager.NextState != AreaBuilderState.Complete ? _area.SceneArea.Id.ToString() : string.Empty; } }

        public override IList<DrawingScenePoint> Vertices
        {
            get
            {
                lock (VerticeLock)
                {
                    return _area.Vertices;
                }
            }
        }

        public bool IsStartPointPlaced
        {
            // True in every state except Idle and FirstPoint, which includes Selected and
            // Complete, where vertices already exist.
            get { return _stateManager.CurrentState != AreaBuilderState.Idle && _stateManager.CurrentState != AreaBuilderState.FirstPoint; }
        }

        private SnappingType _currentSnappingType = SnappingType.No;

        /// <summary>
        /// Starts an empty area. The manager begins in Idle and SetState requests FirstPoint, so
        /// the next tap places the first vertex.
        /// </summary>
        public SceneAreaBuilder(IScenePointCalulationService service)
        {
            _service = service;
            _stateManager = new BuilderStateManager<AreaBuilderState>(AreaBuilderState.Idle);
            _area = new DrawingSceneArea(new SceneArea());
            Elements.Add(_area);
            SetState(AreaBuilderState.FirstPoint);
            _stateManager.SetElementChanged();
        }

        /// <summary>
        /// Opens an existing area for editing. Each vertex gets a fresh calculator with this
        /// builder's handler attached, and the builder starts in Selected.
        /// </summary>
        public SceneAreaBuilder(IScenePointCalulationService service, DrawingSceneArea area)
        {
            _service = service;
            _stateManager = new BuilderStateManager<AreaBuilderState>(AreaBuilderState.Idle);
            _area = area;
            Elements.Add(_area);
            foreach (var sceneLine in _area.Vertices)
            {
                SetPointCalculator(sceneLine);
            }

            SetState(AreaBuilderState.Selected);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public SceneAreaBuilder(IScenePointCalulationService service, DrawingSceneArea area, int state)
        {
            _service = service;
            _stateManager = new BuilderStateManager<AreaBuilderState>(AreaBuilderState.Idle);
            _area = area;
            Elements.Add(_area);
            foreach (var sceneLine in _area.Vertices)
            {
                SetPointCalculator(sceneLine);
            }

            // NPointSelected is mapped to Selected because no vertex has been picked yet. SetState
            // for NPointSelected dereferences _selectedPoint, which is still null here.
            SetState((AreaBuilderState)state == AreaBuilderState.NPointSelected ? AreaBuilderState.Selected : (AreaBuilderState)state);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        /// <summary>
        /// Ends a drag of the picked vertex. The point gets a new calculator and its stored matches
        /// are dropped, and the two edges touching it are cleared so that OnPointCalculationChanged
        /// recomputes them.
        /// </summary>
        public override void NoContact(World2DPoint position)
        {
            if (HasValidMoveSelection && SelectedElement is DrawingScenePoint)
            {
                _inMove = false;

                SetLabelVisibility(true);

                SetPointCalculator(_selectedPoint);
                _selectedPoint.MatchingPoints.Clear();

                var index = Vertices.IndexOf(_selectedPoint);
                ResetLineComputationResult(index);
                // Edge i runs from vertex i to vertex i+1, so the previous edge index wraps. For
                // four vertices and index 0, this clears edges 0 and 3.
                ResetLineComputationResult((index + Vertices.Count - 1) % Vertices.Count);

                // Replaces the stored scene vertex at the same index, which keeps the SceneArea
                // list aligned with the drawing vertices.
                _area.SceneArea.Vertices[index] = _selectedPoint.StartCalculation();
            }
        }

        /// <summary>
        /// Nulling all three fields marks the edge as stale. OnPointCalculationChanged recalculates
        /// an edge only when one of these fields is null.
        /// </summary>
        private void ResetLineComputationResult(int index)
        {
            _area.SceneArea.LinesComputationResult[index].StartPoint = null;
            _area.SceneArea.LinesComputationResult[index].EndPoint = null;
            _area.SceneArea.LinesComputationResult[index].Length = null;
        }

        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position, SnappingType snappingType)
        {
            if (_stateManager.CurrentState == AreaBuilderState.FirstPoint || _stateManager.CurrentState == AreaBuilderState.NPoint || _stateManager.CurrentState == AreaBuilderState.NPointValidPolygon)
            {
                lock (VerticeLock)
                {
                    var newVertice = _area.AddVertice(position, true, snappingType, null);
                    SetPointCalculator(newVertice);
                    _area.SceneArea.Vertices.Add(newVertice.StartCalculation());
                    _area.SceneArea.ComputationResult.Vertices.Add(null);
                    // Keeps LinesComputationResult at one entry per edge of the closed polygon.
                    // One vertex gives no entries, two give one, and three give the open edge plus
                    // the closing edge, three in all. From four vertices on, the old closing edge
                    // (the last entry) is cleared because its end vertex changes, and one entry is
                    // appended, so four vertices give four edges.
                    if (_area.Vertices.Count > 3)
                    {
                        ResetLineComputationResult(_area.SceneArea.LinesComputationResult.Count - 1);
                    }
                    if (_area.Vertices.Count > 1)
                    {
                        _area.SceneArea.LinesComputationResult.Add(new LineComputationResult());
                    }
                    if (_area.Vertices.Count == 3)
                    {
                        _area.SceneArea.LinesComputationResult.Add(new LineComputationResult());
                    }
                }
                _currentSnappingType = snappingType;
                _stateManager.SetElementChanged();
                // Three or more vertices form a polygon, so Done will complete the area instead of
                // discarding it.
                if (Vertices.Count >= 3)
                {
                    SetState(AreaBuilderState.NPointValidPolygon);
                }
                else
                {
                    SetState(AreaBuilderState.NPoint);
                }
            }
            else if (_stateManager.CurrentState == AreaBuilderState.Selected)
            {
                // In Selected, a tap on one of this area's points picks it for moving. A tap that
                // hits none of them ends editing through Done, which completes a valid area or
                // goes idle.
                var points = _area.NestedElements.GetElements<DrawingScenePoint>(ids);
                if (points.Any())
                {
                    _selectedPoint = points.First();
                    SetState(AreaBuilderState.NPointSelected);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
                else
                {
                    Done();
                }
            }
            else if (_stateManager.CurrentState == AreaBuilderState.NPointSelected)
            {
                SetState(AreaBuilderState.NPointSelected);
            }
            else
            {
                // Taps in Idle or Complete leave the builder idle.
                SetState(AreaBuilderState.Idle);
            }
        }

        /// <summary>
        /// Unsubscribes the old calculator before replacing it, so the handler is not left attached
        /// to a calculator the vertex no longer uses. The flag passed on tells whether the point
        /// already has a ScenePoint.
        /// </summary>
        private void SetPointCalculator(DrawingScenePoint point)
        {
            ReleaseBinding(point);
            var calc = new ScenePointCalculator(_service, point.ScenePoint != null);
            point.Calculator = calc;
            calc.CalculationChanged += OnPointCalculationChanged;
        }

        /// <summary>
        /// Only NextState is written, but the visual flags are applied at once. The NPointSelected
        /// case hides and highlights _selectedPoint, so that field must be set before this state is
        /// requested.
        /// </summary>
        private void SetState(AreaBuilderState state)
        {
            _stateManager.NextState = state;
            switch (state)
            {
                case AreaBuilderState.FirstPoint:
                case AreaBuilderState.NPoint:
                case AreaBuilderState.NPointValidPolygon:
                {
                    _area.SetPointVisibility(true);
                    break;
                }
                case AreaBuilderState.Selected:
                {
                    _area.SetPointVisibility(true);
                    SetSelection(true);
                    SetHighlighted(false);
                    SetLabelVisibility(true);
                    break;
                }
                    case AreaBuilderState.NPointSelected:
                {
                    SetHighlighted(false);
                    _area.SetPointVisibility(true);
                    _selectedPoint.IsVisible = false;
                    _selectedPoint.Highlighted = true;
                    SetSelection(true);
                    break;
                }
                case AreaBuilderState.Idle:
                {
                    _area.SetPointVisibility(false);
                    SetSelection(false);
                    SetHighlighted(false);
                    break;
                }
                case AreaBuilderState.Complete:
                {
                    _area.SetPointVisibility(false);
                    SetSelection(false);
                    SetHighlighted(false);
                    break;
                }
                default:
                    throw new ArgumentOutOfRangeException("state");
            }
        }

        private void SetSelection(bool selected)
        {
            _area.Selected = selected;
            foreach (var element in Elements)
            {
                element.Selected = selected;
            }
        }

        private void SetHighlighted(bool highlighted)
        {
            _area.Highlighted = highlighted;
            foreach (var element in Elements)
            {
                element.Highlighted = highlighted;
            }
        }

        /// <summary>
        /// With a vertex picked, only that vertex is deleted. Otherwise the whole area is dropped
        /// and the builder goes idle.
        /// </summary>
        public override void Remove()
        {
            if (_stateManager.CurrentState == AreaBuilderState.NPointSelected)
            {
                var index = Vertices.IndexOf(_selectedPoint);
                ResetLineComputationResult(index);
                ResetLineComputationResult((index + Vertices.Count - 1) % Vertices.Count);
                // Removing index i from each of the four parallel lists keeps them aligned. The
                // surviving previous edge was cleared above, so it is recomputed against its new
                // neighbour.
                _area.SceneArea.LinesComputationResult.RemoveAt(index);
                _area.Remove(_selectedPoint);
                _area.SceneArea.Vertices.RemoveAt(index);
                _area.SceneArea.ComputationResult.Vertices.RemoveAt(index);
                var length = Vertices.Count;
                if (length > 1)
                {
                    // Selection moves to the vertex that followed the removed one, wrapping to the
                    // start. For example, removing index 3 of 4 leaves three vertices and selects
                    // index 0.
                    _selectedPoint = Vertices[index % length];
                    _selectedPoint.Calculator.Calculate(_selectedPoint);
                    SetState(AreaBuilderState.NPointSelected);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
                else
                {
                    // A single remaining vertex cannot form an area, so all elements are cleared.
                    SetState(AreaBuilderState.Idle);
                    Elements.Clear();
                }
            }
            else
            {
                SetState(AreaBuilderState.Idle);
                Elements.Clear();
            }
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        /// <summary>
        /// Only the first Move of a drag hides the labels and reports element and layer changes.
        /// Later moves report only a position change until NoContact resets _inMove.
        /// </summary>
        public override void Move(World2DPoint newPosition, SnappingType snappingType)
        {
            if (_selectedPoint != null)
            {
                if (!_inMove)
                {
                    SetLabelVisibility(false);

                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }

                _inMove = true;

                _selectedPoint.Position = newPosition;
                _selectedPoint.SnappingType = snappingType;
                _selectedPoint.MatchingPoints.Clear();

                _currentSnappingType = snappingType;

                _stateManager.SetPositionChanged();
            }
        }

        private void SetLabelVisibility(bool visible)
        {
            _area.Label.IsVisible = visible;

            foreach (var line in _area.Lines)
            {
                line.Label.IsVisible = visible;
            }
        }

        /// <summary>
        /// Cycles the selection forward through the area's points, wrapping from the last point
        /// back to the first.
        /// </summary>
        public override void Next()
        {
            if (_stateManager.CurrentState == AreaBuilderState.NPointSelected)
            {
                var vertices = _area.NestedElements.GetElements<DrawingScenePoint>();
                var index = vertices.IndexOf(_selectedPoint);
                _selectedPoint = vertices[(index + 1) % vertices.Count];
                _selectedPoint.IsVisible = true;
                SetState(AreaBuilderState.NPointSelected);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        /// <summary>
        /// With a vertex picked, Cancel returns to Selected and keeps the area. Otherwise all
        /// nested elements are cleared and the builder goes idle.
        /// </summary>
        public override void Cancel()
        {
            if (_stateManager.CurrentState == AreaBuilderState.NPointSelected)
            {
                SetState(AreaBuilderState.Selected);
            }
            else
            {
                _area.NestedElements.Clear();
                SetState(AreaBuilderState.Idle);
            }

            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        /// <summary>
        /// In FirstPoint or NPoint, fewer than three vertices exist, so the area is cleared and its
        /// bindings released. A placed polygon or a picked vertex completes. An existing area
        /// completes only if it is valid, and Complete toggles back to Idle. In Idle only the
        /// notifications are sent.
        /// </summary>
        public override void Done()
        {

            if (_stateManager.CurrentState == AreaBuilderState.FirstPoint || _stateManager.CurrentState == AreaBuilderState.NPoint)
            {
                SetState(AreaBuilderState.Idle);

                ReleaseBinding();

                _area.Clear();
            }
            else if (_stateManager.CurrentState == AreaBuilderState.NPointValidPolygon)
            {
                SetState(AreaBuilderState.Complete);
            }
            else if (_stateManager.CurrentState == AreaBuilderState.Selected)
            {
                if (_area.IsValidArea())
                {
                    SetState(AreaBuilderState.Complete);

                    _area.SetPointVisibility(false);
                }
                else
                {
                    SetState(AreaBuilderState.Idle);
                }
            }
            else if (_stateManager.CurrentState == AreaBuilderState.NPointSelected)
            {
                SetState(AreaBuilderState.Complete);
            }
            else if (_stateManager.CurrentState == AreaBuilderState.Complete)
            {
                SetState(AreaBuilderState.Idle);
            }

            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public override void ReleaseBinding()
        {
            foreach (var point in Vertices)
            {
                ReleaseBinding(point);
            }
            base.ReleaseBinding();
        }

        /// <summary>
        /// Sets up the base bindings. Each vertex handler is removed before it is added again, so
        /// a vertex is never subscribed twice.
        /// </summary>
        public override void SetupBinding()
        {
            base.SetupBinding();
            foreach (var point in Vertices)
            {
                SetupBinding(point);
            }
        }

        private void SetupBinding(DrawingScenePoint point)
        {
            if (point != null && point.Calculator != null)
            {
                point.Calculator.CalculationChanged -= OnPointCalculationChanged;
                point.Calculator.CalculationChanged += OnPointCalculationChanged;
            }
        }

        private void ReleaseBinding(DrawingScenePoint point)
        {
            if (point != null && point.Calculator != null)
            {
                point.Calculator.CalculationChanged -= OnPointCalculationChanged;
            }
        }

        private void OnPointCalculationChanged(object sender, EventArgs e)
        {
            // The area needs at least three vertices with finished calculations. Otherwise its
            // result is set to NaN, so no earlier value remains.
            if (Vertices.Count >= 3 && Vertices.All(IsCalculationComplete))
            {
                _service.TryComputeSceneArea(_area);
            }
            else
            {
                _area.SceneArea.ComputationResult.Area = double.NaN;
            }

            if (Vertices.Count >= 2)
            {
                // An edge is recalculated only when both of its ends are finished and its stored
                // result was cleared or never filled. Edges untouched by an edit keep their
                // results.
                for (int i = 0; i < _area.Lines.Count; i++)
                {
                    var compResult = _area.SceneArea.LinesComputationResult[i];
                    var line = _area.Lines[i];

                    if (IsCalculationComplete(line.StartPoint) && IsCalculationComplete(line.EndPoint) && (compResult.Length == null || compResult.StartPoint == null || compResult.EndPoint == null))
                    {
                        _service.TryCalculateAreaLine(line, compResult);
                        if (compResult.Length != null)
                        {
                            line.ComputedLength = compResult.Length.Value;
                        }
                        else
                        {
                            // NaN marks an edge whose length could not be computed.
                            line.ComputedLength = double.NaN;
                        }
                    }
                }
            }
            NotifyBuilderChanged();
        }

        /// <summary>
        /// A vertex without a calculator counts as unfinished.
        /// </summary>
        private bool IsCalculationComplete(DrawingScenePoint point)
        {
            return point.Calculator != null && point.Calculator.IsComplete;
        }

        /// <summary>
        /// Blocks until each vertex's calculator finishes. Every vertex is expected to have a
        /// calculator, since the constructors and SingleTap assign them.
        /// </summary>
        public override void WaitForCalculationsComplete()
        {
            foreach (var sceneLine in Vertices)
            {
                sceneLine.Calculator.WaitForCompletion();
            }
        }

        /// <summary>
        /// vertexId is a position in Vertices and SceneArea.Vertices. The matched positions are
        /// stored before the calculation is restarted, and the result replaces the scene vertex at
        /// that index.
        /// </summary>
        public override void HandleResolvedConflict(int vertexId, HandledConflict conflict)
        {
            Vertices[vertexId].MatchingPoints = conflict.MatchedPositions;
            _area.SceneArea.Vertices[vertexId] = Vertices[vertexId].StartCalculation();
        }

        /// <summary>
        /// Stores the vertex positions, the current state and snapping type as ints, and the
        /// SceneArea object itself, which RestoreBuilder uses to rebuild the drawing area.
        /// </summary>
        public override SceneBuilderMemento GetMemento()
        {
            var verticesPosition = new List<World2DPoint>();
            foreach (var vertexPosition in Area.Vertices)
            {
                verticesPosition.Add(vertexPosition.Position);
            }

            var memento = new SceneAreaBuilderMemento
            {
                Vertices = verticesPosition,
                State = (int) _stateManager.CurrentState,
                SnapingType = (int)_currentSnappingType,
                Area = _area?.SceneArea,
            };
            return memento;
        }

        /// <summary>
        /// Waits for each vertex in turn, and restarts its calculation only when
        /// IsRecomputatuionRequired reports that the new computation state needs it.
        /// </summary>
        public override void RecomputeIfRequired(PointComputationStates newState)
        {
            foreach (var point in Vertices)
            {
                point.Calculator.WaitForCompletion();
                if (IsRecomputatuionRequired(newState, point))
                {
                    point.Calculator.WaitForCompletion();
                    point.StartCalculation();
                }
            }
        }

        /// <summary>
        /// Gives every vertex a fresh calculator, from last to first, and waits for each one before
        /// moving on. The call therefore returns only after every vertex has been calculated.
        /// </summary>
        public void Recalculate()
        {
            for (int index = _area.Vertices.Count - 1; index >= 0; index--)
            {
                SetPointCalculator(_area.Vertices[index]);
                _area.SceneArea.Vertices[index] = _area.Vertices[index].StartCalculation();
                _area.Vertices[index].Calculator.WaitForCompletion();
            }
        }

        /// <summary>
        /// For a picked vertex, returns the point, a vertex wrapper tying it to the area, and its
        /// attached lines. With nothing picked, the collection is empty.
        /// </summary>
        public override ElementCollection GetElementsToMove()
        {
            ElementCollection list = new ElementCollection();
            if (_selectedPoint != null)
            {
                list.Add(_selectedPoint);
                list.Add(new DrawingSceneAreaVertex(_area, _selectedPoint));
                list.AddRange(_area.GetAssociatedLines(_selectedPoint));
            }

            return list;
        }
    }
}
