/*
 * Edits one wall opening that sits on a sketch line, as a state machine over Selected, Modify,
 * LeftSelectionLine, RightSelectionLine, Complete and Idle. Each constructor records the host
 * polygon and line facts in read-only fields, builds the opening element with its selection lines
 * and labels, enters its start state and flags element and layer changes. Touch callbacks, taps
 * and the measurement setters move the opening or switch state through SetState, which writes
 * NextState and the elements' selected flag. GetMemento records the same fields, so the memento's
 * RestoreBuilder can rebuild the builder and recreate its coordinate converter from a type name.
 */
using System;
using System.Linq;

using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Zalvalix.Core.DistoMath;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class WallOpeningBuilder : DrawingSketchBuilder
    {
        /// <summary>
        /// The values are explicit because the memento stores the state as an int and casts it
        /// back, so renumbering would change the meaning of stored mementos.
        /// </summary>
        public enum WallOpeningBuilderState
        {
            Selected = 0,
            Complete = 1,
            Modify = 2,

            LeftSelectionLine = 3,
            RightSelectionLine = 4,

            Idle = 5,
        }

        // Private Fields
        private readonly ElementCollection _elements;
        /// <summary>
        /// The single drawing element, returned both as RootElement and as SelectedElement.
        /// </summary>
        private readonly DrawingSketchWallOpening _drawingSketchWallOpening;
        private readonly BuilderStateManager<WallOpeningBuilderState> _stateManager;
        private readonly ICoordinateConverter _coordinateConverter;

        /// <summary>
        /// The three indices are only stored, exposed and carried through the memento; this class
        /// never reads them for its own logic.
        /// </summary>
        private readonly int _polygonIndex;
        private readonly int _lineIndex;
        private readonly int _wallOpeningIndex;

        /// <summary>
        /// These line and polygon facts are taken once at construction and never reassigned, and
        /// they are passed to every DrawingSketchWallOpening that this class creates.
        /// </summary>
        private readonly bool _isPolygonClosed;
        private readonly EPolygonDirection _polygonDirection;

        private readonly double _lineProjectedLength;
        private readonly World2DPoint _lineStartPoint;
        private readonly World2DPoint _lineEndPoint;

        private readonly string _lineId;

        private readonly bool _isSketchScaled;

        /// <summary>
        /// Starts a new opening: the element wraps a fresh SketchWallOpening, and the builder
        /// begins in Selected.
        /// </summary>
        public WallOpeningBuilder(int polygonIndex, int lineIndex, int wallOpeningIndex, DrawingSketchPolygon drawingSketchPolygon, DrawingSketchLine drawingSketchLine, ICoordinateConverter coordinateConverter, bool isSketchScaled)
        {
            _polygonIndex = polygonIndex;
            _lineIndex = lineIndex;
            _wallOpeningIndex = wallOpeningIndex;

            _isPolygonClosed = drawingSketchPolygon.IsPolygonClosed;
            // The direction is computed once through the converter and stays fixed for the
            // builder's lifetime.
            _polygonDirection = drawingSketchPolygon.SketchPolygon.GetPolygonDirection(coordinateConverter);

            _lineProjectedLength = drawingSketchLine.ProjectedLength;
            _lineStartPoint = drawingSketchLine.StartPoint.Position;
            _lineEndPoint = drawingSketchLine.EndPoint.Position;

            _lineId = drawingSketchLine.Id;

            _isSketchScaled = isSketchScaled;

            _elements = new ElementCollection();
            _drawingSketchWallOpening = new DrawingSketchWallOpening(_wallOpeningIndex, _isPolygonClosed, _polygonDirection, _lineProjectedLength, _lineStartPoint, _lineEndPoint, _lineId, new SketchWallOpening(), _isSketchScaled);
            // CurrentState starts as Idle; the SetState call below only changes NextState.
            _stateManager = new BuilderStateManager<WallOpeningBuilderState>(WallOpeningBuilderState.Idle);
            _coordinateConverter = coordinateConverter;

            SetElements();
            SetState(WallOpeningBuilderState.Selected);
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        /// <summary>
        /// Edits an existing opening: the given element is used as the root instead of building a
        /// new one, and the builder again begins in Selected.
        /// </summary>
        public WallOpeningBuilder(int polygonIndex, int lineIndex, int wallOpeningIndex, DrawingSketchPolygon drawingSketchPolygon, DrawingSketchLine drawingSketchLine, DrawingSketchWallOpening drawingSketchWallOpening, ICoordinateConverter coordinateConverter, bool isSketchScaled)
        {
            _polygonIndex = polygonIndex;
            _lineIndex = lineIndex;
            _wallOpeningIndex = wallOpeningIndex;

            _isPolygonClosed = drawingSketchPolygon.IsPolygonClosed;
            _polygonDirection = drawingSketchPolygon.SketchPolygon.GetPolygonDirection(coordinateConverter);

            _lineProjectedLength = drawingSketchLine.ProjectedLength;
            _lineStartPoint = drawingSketchLine.StartPoint.Position;
            _lineEndPoint = drawingSketchLine.EndPoint.Position;

            _lineId = drawingSketchLine.Id;

            _isSketchScaled = isSketchScaled;

            _elements = new ElementCollection();
            _drawingSketchWallOpening = drawingSketchWallOpening;
            _stateManager = new BuilderStateManager<WallOpeningBuilderState>(WallOpeningBuilderState.Idle);
            _coordinateConverter = coordinateConverter;

            SetElements();
            SetState(WallOpeningBuilderState.Selected);
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        /// <summary>
        /// Rebuilds a builder from a memento, using the saved state as the manager's starting state
        /// and again as the next state.
        /// </summary>
        public WallOpeningBuilder(WallOpeningBuilderMemento memento)
        {
            _polygonIndex = memento.PolygonIndex;
            _lineIndex = memento.LineIndex;
            _wallOpeningIndex = memento.WallOpeningIndex;

            _isPolygonClosed = memento.IsPolygonClosed;
            _polygonDirection = memento.PolygonDirection;

            _lineProjectedLength = memento.LineProjectedLength;
            _lineStartPoint = memento.LineStartPoint;
            _lineEndPoint = memento.LineEndPoint;

            _lineId = memento.LineId;

            _isSketchScaled = memento.IsSketchScaled;

            _elements = new ElementCollection();
            _drawingSketchWallOpening = new DrawingSketchWallOpening(_wallOpeningIndex, _isPolygonClosed, _polygonDirection, _lineProjectedLength, _lineStartPoint, _lineEndPoint, _lineId, memento.SketchWallOpening, _isSketchScaled);
            _stateManager = new BuilderStateManager<WallOpeningBuilderState>((WallOpeningBuilderState)memento.State);

            // GetMemento stores the assembly-qualified name, so Type.GetType can resolve it here;
            // it returns null if the type cannot be found, which leads to the exception below.
            var type = Type.GetType(memento.CoordinateConverterType);

            // Activator.CreateInstance builds a new converter through the type's parameterless
            // constructor, so no state of the converter used before the memento was taken is
            // carried over.
            _coordinateConverter = (ICoordinateConverter)Activator.CreateInstance(type ?? throw new NullReferenceException("Coordinate Convertertype not defined!"));

            SetElements();
            // A number outside the defined states reaches the default branch of SetState and
            // throws ArgumentOutOfRangeException.
            SetState((WallOpeningBuilderState)memento.State);
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        public override bool IsIdle => _stateManager.CurrentState == WallOpeningBuilderState.Idle;

        /// <summary>
        /// The owned collection is exposed only while the builder is neither idle nor complete;
        /// otherwise callers get a new empty collection.
        /// </summary>
        public override ElementCollection Elements => !IsIdle && !IsComplete ? _elements : new ElementCollection();

        public override BuilderStateManager StateManager => _stateManager;

        public override DrawingElement RootElement => _drawingSketchWallOpening;

        /// <summary>
        /// Reads NextState rather than CurrentState, so this turns true as soon as
        /// SetState(Complete) runs.
        /// </summary>
        public override bool IsComplete => _stateManager.NextState == WallOpeningBuilderState.Complete;

        public override DrawingElement SelectedElement => _drawingSketchWallOpening;

        public bool IsLineLabelSelected => _stateManager.CurrentState == WallOpeningBuilderState.LeftSelectionLine 
                                           || _stateManager.CurrentState == WallOpeningBuilderState.RightSelectionLine;


        public bool OpenModify => _stateManager.CurrentState == WallOpeningBuilderState.Modify;

        public int PolygonIndex => _polygonIndex;

        public int LineIndex => _lineIndex;

        public int WallOpeningIndex => _wallOpeningIndex;

        public DrawingSketchWallOpening SketchWallOpening => _drawingSketchWallOpening;

        public override bool NoCustomToolbar => _stateManager.CurrentState == WallOpeningBuilderState.Idle 
                                                || _stateManager.CurrentState == WallOpeningBuilderState.Complete;

        /// <summary>
        /// Dragging is accepted only in Selected, matching SingleMove.
        /// </summary>
        public override bool HasValidMoveSelection => _stateManager.CurrentState == WallOpeningBuilderState.Selected;

        public WallOpeningBuilderState State => _stateManager.CurrentState;

        public bool IsTypeWallOpening => _drawingSketchWallOpening.WallOpeningType == WallOpeningType.WallOpening;

        /// <summary>
        /// Flags the changes first, then goes to Idle, which clears the selected flag on every
        /// element.
        /// </summary>
        public override void Remove()
        {
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
            SetState(WallOpeningBuilderState.Idle);
        }

        /// <summary>
        /// Modify returns to Selected; Selected becomes Complete and flags changes; any other
        /// state, including the two selection-line states, drops to Idle.
        /// </summary>
        public override void Done()
        {
            if (_stateManager.CurrentState == WallOpeningBuilderState.Modify)
            {
                SetState(WallOpeningBuilderState.Selected);
            }
            else if (_stateManager.CurrentState == WallOpeningBuilderState.Selected)
            {
                SetState(WallOpeningBuilderState.Complete);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
            else
            {
                SetState(WallOpeningBuilderState.Idle);
            }
        }

        /// <summary>
        /// Touch-down needs no handling; moving is handled in SingleMove.
        /// </summary>
        public override void Contact(World2DPoint position)
        {
        }

        /// <summary>
        /// Moves the opening to the new position only in Selected; in every other state the move is
        /// ignored.
        /// </summary>
        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            switch (State)
            {
                case WallOpeningBuilderState.Selected:
                    _drawingSketchWallOpening.Move(position);
                    StateManager.SetPositionChanged();

                    break;
            }
        }

        /// <summary>
        /// In Selected the exact-id test runs before the prefix tests, and the selection-line
        /// prefixes before the opening's own prefix, so the most specific hit wins when several ids
        /// match. An empty ids array matches nothing and calls Done, which makes the builder
        /// Complete; any tap in another state sends it to Idle.
        /// </summary>
        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position)
        {
            switch (_stateManager.CurrentState)
            {
                case WallOpeningBuilderState.Selected:
                    if (ids.Any(i => i == _drawingSketchWallOpening.Id))
                    {
                        SetState(WallOpeningBuilderState.Modify);
                    }
                    else if (ids.Any(i => i.StartsWith(_drawingSketchWallOpening.LeftSelectionLine.Id)))
                    {
                        SetState(WallOpeningBuilderState.LeftSelectionLine);
                    }
                    else if (ids.Any(i => i.StartsWith(_drawingSketchWallOpening.RightSelectionLine.Id)))
                    {
                        SetState(WallOpeningBuilderState.RightSelectionLine);
                    }
                    else if (ids.Any(i => i.StartsWith(_drawingSketchWallOpening.Id)))
                    {
                        SetState(WallOpeningBuilderState.Selected);
                    }
                    else
                    {
                        Done();
                    }
                    break;
                default:
                    SetState(WallOpeningBuilderState.Idle);
                    break;
            }
        }

        /// <summary>
        /// On release in Selected the selection lines are recomputed for the moved opening, and the
        /// changes are flagged for redraw.
        /// </summary>
        public override void NoContact(World2DPoint position)
        {
            switch (State)
            {
                case WallOpeningBuilderState.Selected:
                    _drawingSketchWallOpening.UpdateSelectionLines();
                    StateManager.SetElementChanged();
                    StateManager.SetLayerChanged();

                    break;
            }
        }

        /// <summary>
        /// NextState is assigned before the switch, so it is already written even when an undefined
        /// value throws. Only Idle deselects the elements; the other five states select them.
        /// </summary>
        private void SetState(WallOpeningBuilderState state)
        {
            _stateManager.NextState = state;

            switch (state)
            {
                case WallOpeningBuilderState.Modify:
                    SetSelection(true);
                    break;
                case WallOpeningBuilderState.Selected:
                    SetSelection(true);
                    break;
                case WallOpeningBuilderState.Idle:
                    SetSelection(false);
                    break;
                case WallOpeningBuilderState.LeftSelectionLine:
                    SetSelection(true);
                    break;
                case WallOpeningBuilderState.RightSelectionLine:
                    SetSelection(true);
                    break;
                case WallOpeningBuilderState.Complete:
                    SetSelection(true);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        private void SetSelection(bool selected)
        {
            foreach (var element in _elements)
            {
                element.Selected = selected;
            }
        }

        /// <summary>
        /// Shared refresh step for the measurement setters and external callers: recomputes the
        /// selection lines, then flags layer and element changes.
        /// </summary>
        public void Update()
        {
            _drawingSketchWallOpening.UpdateSelectionLines();
            StateManager.SetLayerChanged();
            StateManager.SetElementChanged();
        }

        /// <summary>
        /// Doors cycle InsideRight, InsideLeft, OutsideLeft, OutsideRight and back to InsideRight;
        /// any other value also resets to InsideRight. Windows only toggle between InsideRight and
        /// OutsideRight. Other opening types keep their direction but still refresh.
        /// </summary>
        internal void Rotate()
        {
            var directionType = _drawingSketchWallOpening.WallDirectionType;

            if (_drawingSketchWallOpening.WallOpeningType == WallOpeningType.Door)
            {
                if (directionType == DoorOpeningDirectionType.InsideRight)
                {
                    _drawingSketchWallOpening.WallDirectionType = DoorOpeningDirectionType.InsideLeft;
                }
                else if (directionType == DoorOpeningDirectionType.InsideLeft)
                {
                    _drawingSketchWallOpening.WallDirectionType = DoorOpeningDirectionType.OutsideLeft;
                }
                else if (directionType == DoorOpeningDirectionType.OutsideLeft)
                {
                    _drawingSketchWallOpening.WallDirectionType = DoorOpeningDirectionType.OutsideRight;
                }
                else
                {
                    _drawingSketchWallOpening.WallDirectionType = DoorOpeningDirectionType.InsideRight;
                }
            }
            else if (_drawingSketchWallOpening.WallOpeningType == WallOpeningType.Window)
            {
                // InsideLeft is treated like InsideRight here, so a window at InsideLeft goes to
                // OutsideRight and then back to InsideRight.
                if (directionType == DoorOpeningDirectionType.InsideRight || directionType == DoorOpeningDirectionType.InsideLeft)
                {
                    _drawingSketchWallOpening.WallDirectionType = DoorOpeningDirectionType.OutsideRight;
                }
                else
                {
                    _drawingSketchWallOpening.WallDirectionType = DoorOpeningDirectionType.InsideRight;
                }
            }

            _drawingSketchWallOpening.UpdateSelectionLines();
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        /// <summary>
        /// Each measurement setter writes one dimension, refreshes and returns to Selected; for
        /// example, entering a height while in Modify leaves the builder in Selected.
        /// </summary>
        public void SetWallOpeningHeight(double measurement)
        {
            _drawingSketchWallOpening.Height = measurement;
            Update();
            SetState(WallOpeningBuilderState.Selected);
        }

        public void SetDistanceFromGround(double measurement)
        {
            _drawingSketchWallOpening.DistanceFromGround = measurement;
            Update();
            SetState(WallOpeningBuilderState.Selected);
        }

        public void SetWallOpeningWidth(double measurement)
        {
            _drawingSketchWallOpening.Width = measurement;
            Update();
            SetState(WallOpeningBuilderState.Selected);
        }

        /// <summary>
        /// NaN removes the distance measurement in any state. Otherwise LeftSelectionLine writes
        /// DistanceFromStart and RightSelectionLine writes DistanceFromEnd: entering 1.2 while in
        /// LeftSelectionLine sets DistanceFromStart to 1.2 and returns true. In any other state
        /// nothing is written and false is returned, but the refresh and the return to Selected
        /// still happen.
        /// </summary>
        public bool SetLeftRightDistanceOrPosition(double measurement)
        {
            var updated = false;

            if (double.IsNaN(measurement))
            {
                _drawingSketchWallOpening.RemoveDistanceMeasurement();
                updated = true;
            }
            else if (_stateManager.CurrentState == WallOpeningBuilder.WallOpeningBuilderState.LeftSelectionLine)
            {
                _drawingSketchWallOpening.DistanceFromStart = measurement;
                updated = true;
            }
            else if (_stateManager.CurrentState == WallOpeningBuilder.WallOpeningBuilderState.RightSelectionLine)
            {
                _drawingSketchWallOpening.DistanceFromEnd = measurement;
                updated = true;
            }

            Update();
            SetState(WallOpeningBuilderState.Selected);
            return updated;
        }

        public override void Cancel()
        {
            // Goes through the Elements property, so the owned collection is emptied only if the
            // builder is neither idle nor complete at that moment.
            Elements.Clear();
            SetState(WallOpeningBuilderState.Idle);
            StateManager.SetElementChanged();
            StateManager.SetLayerChanged();
        }

        /// <summary>
        /// The memento records CurrentState, not NextState, and stores the converter as an
        /// assembly-qualified type name so that the restoring constructor can recreate it.
        /// </summary>
        public override SketchBuilderMemento GetMemento()
        {
            return new WallOpeningBuilderMemento
            {
                PolygonIndex = _polygonIndex,
                LineIndex = _lineIndex,
                WallOpeningIndex = _wallOpeningIndex,

                IsPolygonClosed = _isPolygonClosed,
                PolygonDirection = _polygonDirection,

                LineProjectedLength = _lineProjectedLength,
                LineStartPoint = _lineStartPoint,
                LineEndPoint = _lineEndPoint,
                LineId = _lineId,
                IsSketchScaled = _isSketchScaled,

                SketchWallOpening = _drawingSketchWallOpening.GetSketchWallOpening(),

                State = (int)_stateManager.CurrentState,
                CoordinateConverterType = _coordinateConverter.GetType().AssemblyQualifiedName
            };
        }

        /// <summary>
        /// Adds seven elements, which are the set SetSelection later toggles. UpdateSelectionLines
        /// runs before the selection line, ending and label properties are read, so they are read
        /// after that refresh.
        /// </summary>
        private void SetElements()
        {
            _elements.Add(_drawingSketchWallOpening);

            _drawingSketchWallOpening.UpdateSelectionLines();

            _elements.Add(_drawingSketchWallOpening.LeftSelectionLine);
            _elements.Add(_drawingSketchWallOpening.LeftSelectionLineEnding);

            _elements.Add(_drawingSketchWallOpening.RightSelectionLine);
            _elements.Add(_drawingSketchWallOpening.RightSelectionLineEnding);

            _elements.Add(_drawingSketchWallOpening.LeftSelectionLabel);
            _elements.Add(_drawingSketchWallOpening.RightSelectionLabel);
        }
    }

    /// <summary>
    /// Plain data holder for a builder's fields; RestoreBuilder hands it to the memento constructor
    /// of WallOpeningBuilder.
    /// </summary>
    public class WallOpeningBuilderMemento : SketchBuilderMemento
    {
        public int PolygonIndex { get; set; }
        public int LineIndex { get; set; }
        public int WallOpeningIndex { get; set; }

        public bool IsPolygonClosed { get; set; }
        public EPolygonDirection PolygonDirection { get; set; }

        public double LineProjectedLength { get; set; }
        public World2DPoint LineStartPoint { get; set; }
        public World2DPoint LineEndPoint { get; set; }

        public string LineId { get; set; }
        public bool IsSketchScaled { get; set; }

        public SketchWallOpening SketchWallOpening { get; set; }

        /// <summary>
        /// The builder state cast to int; it must be one of the defined enum values or restoring
        /// throws.
        /// </summary>
        public int State { get; set; }
        /// <summary>
        /// Assembly-qualified name of the converter's type, resolved with Type.GetType on restore.
        /// </summary>
        public string CoordinateConverterType { get; set; }

        public override DrawingSketchBuilder RestoreBuilder()
        {
            return new WallOpeningBuilder(this);
        }
    }
}
