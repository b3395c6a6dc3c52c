/*
 * Drives a state machine for drawing, selecting and editing one two-point line in a
 * reality-capture scene. Taps, drags and toolbar actions move the builder through placing a start
 * point, an end point, selecting the line and moving one endpoint, and each endpoint change gets a
 * fresh ScenePointCalculator. When both endpoint calculations report complete, the service
 * computes the scene line and, if enabled, a perspective grid is rebuilt from the computed
 * endpoints and the current zoom. State changes write only the state manager's NextState, and each
 * action flags layer, element or position changes so that callers know what to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using SnappingType = Zalvalix.DataModel.Common.DistoFileModel.SnappingType;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneLineBuilder : DrawingSceneBuilder
    {
        /// <summary>
        /// These three values and the literal 2 are passed unchanged to the
        /// PerspectiveGridCalculator built in the constructor.
        /// </summary>
        private const double PerspectiveOrigin = 0.1;
        private const double PerspectiveWidth = 100.0;
        private const int PerspectiveRulerMarks = 5;

        public enum LineBuilderState
        {
            StartPoint,
            EndPoint,
            Selected,
            PointSelected,
            Complete,
            Idle
        }

        private readonly ElementCollection _elements;
        private readonly BuilderStateManager<LineBuilderState> _stateManager;
        private readonly IScenePointCalulationService _service;
        private readonly PerspectiveGridCalculator _perspectiveGridCalculator;
        /// <summary>
        /// Grid lines built by CreateGrid; Elements shows them only while the line or one of its
        /// points is selected.
        /// </summary>
        private readonly List<DrawingElement> _perspectiveElements;
        private readonly bool _perpectiveGridEnabled;
        /// <summary>
        /// Passed to the grid calculator on every rebuild, so UpdateZoom must rebuild the grid
        /// after changing it.
        /// </summary>
        private double _zoom;

        private DrawingSceneLine _line;
        private DrawingScenePoint _selectedPoint;

        public SceneLineBuilder(IScenePointCalulationService service, double zoom, bool perspectiveGridEnabled)
            : this(service, null, zoom, perspectiveGridEnabled)
        {}

        private SnappingType _currentSnappingType;
        /// <summary>
        /// With an existing line, its calculators are rebound and the builder opens in Selected;
        /// with null, a fresh SceneLine is wrapped and the builder waits for a start point with an
        /// empty element collection.
        /// </summary>
        public SceneLineBuilder(IScenePointCalulationService service, DrawingSceneLine line, double zoom, bool perspectiveGridEnabled)
        {
            _service = service;
            _zoom = zoom;
            _elements = new ElementCollection();
            _perspectiveElements = new List<DrawingElement>();
            _perspectiveGridCalculator =
                new PerspectiveGridCalculator(PerspectiveOrigin, PerspectiveWidth, PerspectiveRulerMarks, 2);
            _perpectiveGridEnabled = perspectiveGridEnabled;
            _stateManager = new BuilderStateManager<LineBuilderState>(LineBuilderState.Idle);

            if (line != null)
            {
                SetLine(line);
                SetPerspectiveLine();
                SetState(LineBuilderState.Selected);
            }
            else
            {
                SetNewLine();
                SetState(LineBuilderState.StartPoint);
            }

            // Both flags are raised whichever branch ran, so the first redraw covers layer and
            // elements.
            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        /// <summary>
        /// Rebuilds a builder from saved values, such as a memento: it starts as a new line, places
        /// whichever points are non-null and then forces the saved state; an int outside the enum
        /// makes SetState throw ArgumentOutOfRangeException.
        /// </summary>
        public SceneLineBuilder(IScenePointCalulationService service, World2DPoint startPoint, World2DPoint endPoint, SnappingType snappingType, int state, double zoom, bool perspectiveGridEnabled)
            : this(service, null, zoom, perspectiveGridEnabled)
        {
            if (startPoint != null)
                SetStartPoint(startPoint, snappingType);
            if (endPoint != null)
                SetEndPoint(endPoint, snappingType);
            SetState((LineBuilderState) state);
        }

        public override bool IsIdle => _stateManager.CurrentState == LineBuilderState.Idle;

        public override ElementCollection Elements
        {
            get
            {
                // IsComplete reads NextState, not CurrentState, so Elements turns empty as soon as
                // SetState(Complete) has run.
                if (!IsIdle && !IsComplete)
                {
                    if (_stateManager.CurrentState == LineBuilderState.Selected ||
                        _stateManager.CurrentState == LineBuilderState.PointSelected)
                    {
                        // A new collection is built so the perspective lines are never added to
                        // _elements; the other active states return the _elements instance itself,
                        // so changes made by callers change this builder.
                        var all = new ElementCollection(_elements);
                        all.Add(_perspectiveElements);
                        return all;
                    }

                    return _elements;
                }

                return new ElementCollection();
            }
        }

        public override IList<DrawingScenePoint> Vertices
        {
            get { return new List<DrawingScenePoint> {_line.StartPoint, _line.EndPoint}; }
        }

        public override DrawingElement RootElement => _line;

        /// <summary>
        /// Reads NextState so that a pending Complete already counts as complete.
        /// </summary>
        public override bool IsComplete => _stateManager.NextState == LineBuilderState.Complete;
        public override DrawingElement SelectedElement => _selectedPoint;

        public override bool ShowText => _stateManager.CurrentState == LineBuilderState.Selected;
        public override bool HasPointSelected => _stateManager.CurrentState == LineBuilderState.PointSelected;
        public override BuilderStateManager StateManager => _stateManager;
        public bool IsSelected => _stateManager.CurrentState == LineBuilderState.Selected;
        public override bool NextStateIsSelected => _stateManager.NextState == LineBuilderState.Selected;

        public override string SceneElementId
        {
            get
            {
                // Returns an empty string while idle or once completion is pending; appending ""
                // converts the Id to a string.
                if (_line.SceneLine != null && _stateManager.CurrentState != LineBuilderState.Idle && _stateManager.NextState != LineBuilderState.Complete)
                    return _line.SceneLine.Id + "";
                return string.Empty;
            }
        }

        public override bool IsLaserMeasurementAvailabel
        {
            get
            {
                // NaN marks a removed measurement (see RemoveLaserMeasurement), and a length of
                // zero or less also counts as absent.
                if (_line?.SceneLine == null)
                    return false;

                if (double.IsNaN(_line.SceneLine.MeasuredLength))
                {
                    return false;
                }

                return _line.SceneLine.MeasuredLength > 0;
            }
        }

        public DrawingSceneLine Line => _line;
        public bool IsEndPoint => _stateManager.CurrentState == LineBuilderState.EndPoint;
        public bool IsPointSelected => _stateManager.CurrentState == LineBuilderState.PointSelected;
        public bool IsStartPointPlaced => _stateManager.CurrentState != LineBuilderState.Idle && _stateManager.CurrentState != LineBuilderState.StartPoint;

        public override bool NoCustomToolbar
        {
            get { return _stateManager.CurrentState == LineBuilderState.Idle || _stateManager.CurrentState == LineBuilderState.Complete; }
        }

        public override bool RequestsSnappedPoint
        {
            get { return _stateManager.CurrentState == LineBuilderState.StartPoint ||
                    _stateManager.CurrentState == LineBuilderState.EndPoint ||
                    _stateManager.CurrentState == LineBuilderState.PointSelected;
            }
        }

        public override bool HasValidMoveSelection => _stateManager.NextState == LineBuilderState.PointSelected;

        public override void RemoveLaserMeasurement()
        {
            // Only takes effect in Selected; clearing the length also ends the edit by moving to
            // Complete.
            if (_stateManager.CurrentState == LineBuilderState.Selected)
            {
                _line.SceneLine.MeasuredLength = double.NaN;
                SetState(LineBuilderState.Complete);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        public override void RecomputeIfRequired(PointComputationStates newState)
        {
            if (_line != null)
            {
                // Each endpoint's running calculation is awaited before it is restarted, so two
                // calculations never run at once on the same point.
                if (IsRecomputatuionRequired(newState, _line.StartPoint))
                {
                    _line.StartPoint.Calculator.WaitForCompletion();
                    _line.StartPoint.StartCalculation();
                }

                if (IsRecomputatuionRequired(newState, _line.EndPoint))
                {
                    _line.EndPoint.Calculator.WaitForCompletion();
                    _line.EndPoint.StartCalculation();
                }
            }
        }

        private void SetNewLine()
        {
            var line = new DrawingSceneLine(new SceneLine());
            _line = line;
        }

        private void SetLine(DrawingSceneLine line)
        {
            _line = line;

            // Rebinding gives both points new calculators wired to this builder before they are
            // shown.
            SetPointCalculator(_line.StartPoint);
            SetPointCalculator(_line.EndPoint);

            // The order start, end, line, label matches the order in which SetStartPoint and
            // SetEndPoint add them for a new line.
            _elements.Clear();
            _elements.Add(line.StartPoint);
            _elements.Add(line.EndPoint);
            _elements.Add(line);
            _elements.Add(line.Label);
        }

        private void SetPointCalculator(DrawingScenePoint point)
        {
            // The handler is removed from the old calculator first, so a replaced calculator
            // cannot keep raising events into this builder.
            ReleaseBinding(point);
            // The flag passed is whether the point already has a ScenePoint.
            var calculator = new ScenePointCalculator(_service, point.ScenePoint != null);
            point.Calculator = calculator;
            calculator.CalculationChanged += OnPointCalculationChanged;
        }

        private void OnPointCalculationChanged(object sender, EventArgs e)
        {
            // The scene line is computed only once both endpoint calculations are complete;
            // partial progress still refreshes the grid and notifies listeners.
            if (IsCalculationComplete(_line.StartPoint) && IsCalculationComplete(_line.EndPoint))
            {
                _service.TryCalculateSceneLine(_line);
                SetPerspectiveLine();
                NotifyBuilderChanged();
            }
            else
            {
                SetPerspectiveLine();
                NotifyBuilderChanged();
            }
        }

        private void SetPerspectiveLine()
        {
            if (_perpectiveGridEnabled)
            {
                // Clearing always happens first, so an old grid vanishes even when the conditions
                // below fail.
                _perspectiveElements.Clear();

                // No grid is built during a drag (_inMove), before the service is ready, without
                // computed results for both endpoints, or when either endpoint is not measurable.
                if (!_inMove && _line.SceneLine != null && _line.StartPoint != null && _line.EndPoint != null &&
                    _service.IsComputationReady &&
                    _line.SceneLine.ComputationResult.StartPoint != null &&
                    _line.SceneLine.ComputationResult.EndPoint != null && _line.StartPoint.IsMeasureable &&
                    _line.EndPoint.IsMeasureable)
                {
                    var p1 = Convert(_line.SceneLine.StartPoint);
                    var p2 = Convert(_line.SceneLine.EndPoint);
                    // Uses the picture coordinates and computed results of both endpoints, the
                    // zoom and the translation of the service's base pose.
                    var grid = _perspectiveGridCalculator.GetGrid(p1, _line.SceneLine.ComputationResult.StartPoint, p2,
                        _line.SceneLine.ComputationResult.EndPoint, _zoom, _service.BasePose.TranslationVector());

                    // A grid with no rows adds nothing, so CreateGrid can take the first and last
                    // row without an empty check.
                    if (grid.Rows.Any())
                    {
                        CreateGrid(grid);
                    }
                }
            }
        }

        private void CreateGrid(PerspectiveGrid grid)
        {
            // First pass: one line per row, from that row's first point to its last. Example: 3
            // rows of 5 points give 3 lines here and 5 in the second pass, 8 in all.
            for (int i = 0; i < grid.Rows.Count; i++)
            {
                var perspectiveGridRow = grid.Rows[i];
                var pointsOnSegment = perspectiveGridRow.Points;
                var point1 = pointsOnSegment.First();
                var point2 = pointsOnSegment.Last();
                var sp1 = CoordinateConverter.Convert(new PicturePoint() {X = point1.X, Y = point1.Y});
                var sp2 = CoordinateConverter.Convert(new PicturePoint() { X = point2.X, Y = point2.Y });
                _perspectiveElements.Add(new DrawingPerspectiveLine(sp1, sp2, "perspective_l1_" + i));
            }

            // Second pass: joins point i of the first row to point i of the last row, so the last
            // row needs at least as many points as the first.
            var firstRow = grid.Rows.First();
            var lastRow = grid.Rows.Last();
            for (int i = 0; i < firstRow.Points.Count; i++)
            {
                var point1 = firstRow.Points[i];
                var point2 = lastRow.Points[i];
                var sp1 = CoordinateConverter.Convert(new PicturePoint() { X = point1.X, Y = point1.Y });
                var sp2 = CoordinateConverter.Convert(new PicturePoint() { X = point2.X, Y = point2.Y });
                _perspectiveElements.Add(new DrawingPerspectiveLine(sp1, sp2, "perspective_l2_" + i));
            }
        }

        private Point2D Convert(PicturePoint point)
        {
            return new Point2D(point.X,point.Y);
        }

        private bool IsCalculationComplete(DrawingScenePoint point)
        {
            // A point without a calculator never counts as complete.
            return point.Calculator != null && point.Calculator.IsComplete;
        }

        public override void Remove()
        {
            SetState(LineBuilderState.Idle);
            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        /// <summary>
        /// From Selected or PointSelected the edit is finished as Complete; from any other state,
        /// including an unfinished drawing, the builder drops to Idle.
        /// </summary>
        public override void Done()
        {
            if (_stateManager.CurrentState == LineBuilderState.PointSelected)
            {
                SetState(LineBuilderState.Complete);
            }
            else if (_stateManager.CurrentState == LineBuilderState.Selected)
            {
                SetState(LineBuilderState.Complete);
            }
            else
            {
                SetState(LineBuilderState.Idle);
            }
            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        public override void Move(World2DPoint newPosition, SnappingType snappingType)
        {
            if (_selectedPoint != null)
            {
                // Runs once per drag: the grid and label are hidden and a full redraw is flagged,
                // while later moves flag only a position change.
                if (!_inMove)
                {
                    _perspectiveElements.Clear();
                    SetLabelVisibility(false);
                    _stateManager.SetLayerChanged();
                    _stateManager.SetElementChanged();
                }
                _inMove = true;
                _selectedPoint.Position = newPosition;
                _selectedPoint.SnappingType = snappingType;
                // Old matching points belong to the previous position and are cleared on every
                // move.
                _selectedPoint.MatchingPoints.Clear();
                _stateManager.SetPositionChanged();
            }
        }

        private void SetLabelVisibility(bool visible)
        {
            if (_line != null)
            {
                _line.Label.IsVisible = visible;
            }
        }

        public override void NoContact(World2DPoint position)
        {
            // Ends a drag only when a point selection is pending and the selected element is a
            // point.
            if (HasValidMoveSelection && SelectedElement is DrawingScenePoint)
            {
                _inMove = false;
                SetLabelVisibility(true);

                if (_selectedPoint != null)
                {
                    // The moved point gets a fresh calculator, and the result of its restarted
                    // calculation replaces the matching SceneLine endpoint.
                    SetPointCalculator(_selectedPoint);
                    _selectedPoint.MatchingPoints.Clear();

                    if (_selectedPoint == _line.EndPoint)
                    {
                        _line.SceneLine.EndPoint = _selectedPoint.StartCalculation();
                    }
                    else
                    {
                        _line.SceneLine.StartPoint = _selectedPoint.StartCalculation();
                    }
                }
            }
        }

        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position, SnappingType snappingType) 
        {
            // Start-point tap places the start and waits for the end; the end-point tap places the
            // end and finishes the line as Complete.
            if (_stateManager.CurrentState == LineBuilderState.StartPoint)
            {
                SetStartPoint(position, snappingType);
                SetState(LineBuilderState.EndPoint);
                _stateManager.SetElementChanged();
            }
            else if (_stateManager.CurrentState == LineBuilderState.EndPoint)
            {
                SetEndPoint(position, snappingType);
                SetState(LineBuilderState.Complete);
                _stateManager.SetLayerChanged();
                _stateManager.SetElementChanged();
            }
            else if (_stateManager.CurrentState == LineBuilderState.Selected)
            {
                // In Selected, a tap whose hit ids include an endpoint's Id selects that endpoint
                // for moving; a tap anywhere else finishes the edit through Done.
                if (ids.Contains(_line.StartPoint.Id))
                {
                    _selectedPoint = Line.StartPoint;
                    SetState(LineBuilderState.PointSelected);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
                else if (ids.Contains(_line.EndPoint.Id))
                {
                    _selectedPoint = _line.EndPoint;
                    SetState(LineBuilderState.PointSelected);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
                else
                {
                    Done();
                }
            }
            else if (_stateManager.CurrentState == LineBuilderState.PointSelected)
            {
                // Applies PointSelected again, which reapplies its visibility and highlight for
                // the same point.
                SetState(_stateManager.CurrentState);
            }
            else if (_stateManager.CurrentState == LineBuilderState.Idle || _stateManager.CurrentState == LineBuilderState.Complete)
            {
                // From Idle or Complete, a tap on any line takes over the first line hit and
                // selects it; a tap on nothing stays Idle.
                var ls = elements.GetElements<DrawingSceneLine>();
                if (ls.Any())
                {
                    SetLine(ls.First());
                    SetState(LineBuilderState.Selected);
                    _stateManager.SetElementChanged();
                }
                else
                {
                    SetState(LineBuilderState.Idle);
                    _stateManager.SetLayerChanged();
                    _stateManager.SetElementChanged();
                }
            }
            else
            {
                SetState(LineBuilderState.Idle);
                _stateManager.SetLayerChanged();
                _stateManager.SetElementChanged();
            }
        }

        public override void Cancel()
        {
            // Leaving a point selection returns to the selected line with its elements kept; in
            // any other state the elements are discarded and the builder goes Idle.
            if (_stateManager.CurrentState == LineBuilderState.PointSelected)
            {
                SetState(LineBuilderState.Selected);
            }
            else
            {
                _elements.Clear();
                SetState(LineBuilderState.Idle);
            }
            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        public override void Next()
        {
            // Only in PointSelected, and switches the selection between the two endpoints.
            if (_stateManager.CurrentState == LineBuilderState.PointSelected)
            {
                if (_selectedPoint == _line.StartPoint)
                {
                    _selectedPoint = _line.EndPoint;
                    SetState(LineBuilderState.PointSelected);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
                else if (_selectedPoint == _line.EndPoint)
                {
                    _selectedPoint = _line.StartPoint;
                    SetState(LineBuilderState.PointSelected);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
            }
        }

        public override void WaitForCalculationsComplete()
        {
            // Blocks until both endpoint calculations finish; a point with no calculator is
            // skipped.
            if (_line.StartPoint.Calculator != null)
            {
                _line.StartPoint.Calculator.WaitForCompletion();
            }

            if (_line.EndPoint.Calculator != null)
            {
                _line.EndPoint.Calculator.WaitForCompletion();
            }
        }

        /// <summary>
        /// Besides the end point, the line and label are added here, so they only appear once both
        /// points exist.
        /// </summary>
        private void SetEndPoint(World2DPoint position, SnappingType snappingType)
        {
            _currentSnappingType = snappingType;
            _line.EndPoint.Position = position;
            _line.EndPoint.SnappingType = snappingType;
            SetPointCalculator(_line.EndPoint);
            // Starting the calculation also supplies the SceneLine's end point value.
            _line.SceneLine.EndPoint = _line.EndPoint.StartCalculation();
            _elements.Add(_line.EndPoint);
            _elements.Add(Line);
            _elements.Add(_line.Label);
        }

        private void SetStartPoint(World2DPoint position, SnappingType snappingType)
        {
            _line.StartPoint.Position = position;
            _line.StartPoint.SnappingType = snappingType;
            SetPointCalculator(_line.StartPoint);
            _line.SceneLine.StartPoint = _line.StartPoint.StartCalculation();
            _elements.Add(_line.StartPoint);
            _currentSnappingType = snappingType;
        }

        public override SceneBuilderMemento GetMemento()
        {
            // Saves state, both screen positions and the last snapping type, which the positional
            // constructor accepts back.
            var memento = new SceneLineBuilderMemento
            {
                State = (int) _stateManager.CurrentState,
                StartPoint = _line.StartPoint.Position,
                EndPoint = _line.EndPoint.Position,
                SnappingType = (int) _currentSnappingType,
                Line = _line?.SceneLine
            };

            return memento;
        }

        public override void UpdateZoom(double zoom)
        {
            _zoom = zoom;
            SetPerspectiveLine();
            NotifyBuilderChanged();
        }

        /// <summary>
        /// Only NextState is written; CurrentState is left to the state manager, so checks on
        /// CurrentState made straight after this call still see the old state.
        /// </summary>
        private void SetState(LineBuilderState state)
        {
            _stateManager.NextState = state;
            switch (state)
            {
                case LineBuilderState.StartPoint:
                    break;
                case LineBuilderState.EndPoint:
                    _line.StartPoint.IsVisible = true;
                    break;
                case LineBuilderState.Selected:
                    // Selected shows both endpoints, drops any point selection and shows the
                    // label.
                    _selectedPoint = null;
                    _line.StartPoint.IsVisible = true;
                    _line.EndPoint.IsVisible = true;
                    SetSelection(true);
                    SetHighlighted(false);
                    SetLabelVisibility(true);
                    break;
                case LineBuilderState.PointSelected:
                    SetHighlighted(false);
                    // The point being moved is hidden and highlighted, which requires
                    // _selectedPoint to be set before this state is entered.
                    _selectedPoint.IsVisible = false;
                    _selectedPoint.Highlighted = true;
                    SetSelection(true);
                    break;
                case LineBuilderState.Idle:
                    _selectedPoint = null;
                    _line.StartPoint.IsVisible = false;
                    _line.EndPoint.IsVisible = false;
                    SetSelection(false);
                    SetHighlighted(false);
                    break;
                // Complete and Idle both hide the endpoints and clear selection and highlight;
                // Elements is already empty when NextState is Complete, so then only the line and
                // its label are changed directly.
                case LineBuilderState.Complete:
                    _selectedPoint = null;
                    _line.StartPoint.IsVisible = false;
                    _line.EndPoint.IsVisible = false;
                    SetSelection(false);
                    SetHighlighted(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        public override void HandleResolvedConflict(int vertexId, HandledConflict conflict)
        {
            // Any positive id is taken as the end point, and zero or a negative id as the start
            // point; the matched positions are applied and that point's calculation is restarted.
            if (vertexId > 0)
            {
                _line.EndPoint.MatchingPoints = conflict.MatchedPositions;
                _line.SceneLine.EndPoint = _line.EndPoint.StartCalculation();
            }
            else
            {
                _line.StartPoint.MatchingPoints = conflict.MatchedPositions;
                _line.SceneLine.StartPoint = _line.StartPoint.StartCalculation();
            }
        }

        public override ElementCollection GetElementsToMove()
        {
            // The selected point, if any, comes first, followed by the whole line.
            var elements = new ElementCollection();
            if (_selectedPoint != null)
            {
                elements.Add(_selectedPoint);
            }

            if (_line != null)
            {
                elements.Add(_line);
            }
            return elements;
        }

        public override void SetupBinding()
        {
            // The base binding is set up before the point handlers and released after them, the
            // reverse order.
            base.SetupBinding();
            SetupBinding(_line.StartPoint);
            SetupBinding(_line.EndPoint);
        }

        public override void ReleaseBinding()
        {
            ReleaseBinding(_line.StartPoint);
            ReleaseBinding(_line.EndPoint);
            base.ReleaseBinding();
        }

        private void SetupBinding(DrawingScenePoint point)
        {
            if (point != null && point.Calculator != null)
            {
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

        private void SetSelection(bool selected)
        {
            // The line and label are set directly because Elements may be empty at this point,
            // such as when NextState is Complete.
            _line.Selected = selected;
            _line.Label.Selected = selected;
            foreach (DrawingElement element in Elements)
            {
                element.Selected = selected;
            }
        }

        private void SetHighlighted(bool highlighted)
        {
            _line.Highlighted = highlighted;
            // Which elements change depends on Elements at the moment of the call, including
            // perspective lines while selected.
            foreach (DrawingElement element in Elements)
            {
                element.Highlighted = highlighted;
            }
        }
    }
}
