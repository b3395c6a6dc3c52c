/*
 * Drives placing and moving one text label on the sketch through the states PlacePoint, Selected,
 * Complete and Idle. A new label starts in PlacePoint: the first tap sets its position and selects
 * it. An existing label starts directly in Selected. While Selected, drags move the label. A tap
 * on anything other than the label's position point, or the finger lifting, finishes the edit.
 * SetState writes only the state manager's NextState and updates selection. The read-side checks
 * use CurrentState, except IsComplete, which reads NextState. The element, layer and position
 * change flags are raised on the state manager for whoever consumes them.
 */
using System;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Utilities.Geometry.CoordinateConverters;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchLabelBuilder : DrawingSketchBuilder
    {
        public enum SketchLabelBuilderState
        {
            PlacePoint,
            Selected,
            Complete,
            Idle
        }

        private DrawingSketchLabel _sketchLabelText;
        private DrawingSketchPoint _selectedPoint;
        private readonly BuilderStateManager<SketchLabelBuilderState> _stateManager;

        private readonly ElementCollection _elements = new ElementCollection();

        /// <summary>
        /// Creates a fresh label with the given index and waits for the first tap to place it. The
        /// label is not added to the working element collection in this path.
        /// </summary>
        public SketchLabelBuilder(int labelIndex, ICoordinateConverter coordinateConverter)
        {
            _stateManager = new BuilderStateManager<SketchLabelBuilderState>(SketchLabelBuilderState.Idle);

            _sketchLabelText = new DrawingSketchLabel(labelIndex, coordinateConverter);

            SetState(SketchLabelBuilderState.PlacePoint);

        }

        /// <summary>
        /// Wraps an existing label, puts it in the working collection, selects it, and flags both
        /// the element and the layer as changed so the label is redrawn.
        /// </summary>
        public SketchLabelBuilder(DrawingSketchLabel sketchLabelText)
        {
            _stateManager = new BuilderStateManager<SketchLabelBuilderState>(SketchLabelBuilderState.Idle);

            SetSketchLabelText(sketchLabelText);
            _sketchLabelText = sketchLabelText;

            SetState(SketchLabelBuilderState.Selected);

            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }

        public override bool IsIdle => _stateManager.CurrentState == SketchLabelBuilderState.Idle;

        public override BuilderStateManager StateManager
        {
            get { return _stateManager; }
        }

        /// <summary>
        /// Returns the live working collection only while the builder is neither idle nor complete.
        /// Otherwise it hands back a new empty collection, so changes to that result, such as
        /// Cancel's Clear, do not reach the internal list.
        /// </summary>
        public override ElementCollection Elements
        {
            get {

                if (!IsIdle && !IsComplete)
                {
                    return _elements;
                }
                else
                {
                    return new ElementCollection();
                }
            }
        }
        public override DrawingElement RootElement => _sketchLabelText;

        /// <summary>
        /// Reads NextState rather than CurrentState, so the builder counts as complete as soon as
        /// Complete is requested.
        /// </summary>
        public override bool IsComplete => _stateManager.NextState == SketchLabelBuilderState.Complete;

        public override DrawingElement SelectedElement => _selectedPoint;

        public DrawingSketchLabel SketchLabelText => _sketchLabelText;

        public override bool NoCustomToolbar => _stateManager.CurrentState == SketchLabelBuilderState.Idle || _stateManager.CurrentState == SketchLabelBuilderState.Complete;
        public override bool HasValidMoveSelection => _stateManager.CurrentState == SketchLabelBuilderState.Selected;

        public SketchLabelBuilderState State => _stateManager.CurrentState;

        public bool IsSketchLabelComplete => _stateManager.CurrentState == SketchLabelBuilderState.Complete;

        public override void Remove()
        {
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();

            SetState(SketchLabelBuilderState.Idle);
        }

        /// <summary>
        /// Clear runs before the state change. It acts on the real collection only if the builder
        /// is still active at that moment.
        /// </summary>
        public override void Cancel()
        {
            Elements.Clear();
            SetState(SketchLabelBuilderState.Idle);

            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        /// <summary>
        /// Only a selected label becomes Complete. From PlacePoint, Complete or Idle, Done drops
        /// the builder to Idle.
        /// </summary>
        public override void Done()
        {
            if (_stateManager.CurrentState == SketchLabelBuilderState.Selected)
            {
                SetState(SketchLabelBuilderState.Complete);
            }
            else
            {
                SetState(SketchLabelBuilderState.Idle);
            }
        }

        public override void Contact(World2DPoint position)
        {
            return;
        }

        public override void NoContact(World2DPoint position)
        {
            if (_stateManager.CurrentState == SketchLabelBuilderState.Selected)
            {
                Done();

                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        /// <summary>
        /// In Selected, a tap that hits the label's position point keeps the label selected and
        /// records that point as the selected element. Any other tap flags the element as changed
        /// and finishes the edit. In every other state except PlacePoint, a tap goes through Done,
        /// which leads to Idle.
        /// </summary>
        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position)
        {
            if (_stateManager.CurrentState == SketchLabelBuilderState.PlacePoint)
            {
                SetTextPosition(position);
                SetState(SketchLabelBuilderState.Selected);
            }
            else if (_stateManager.CurrentState == SketchLabelBuilderState.Selected)
            {
                if (ids.Contains(_sketchLabelText.SketchLabelPosition.Id))
                {
                    _selectedPoint = _sketchLabelText.SketchLabelPosition;
                    SetState(SketchLabelBuilderState.Selected);
                }
                else
                {
                    _stateManager.SetElementChanged();
                    Done();
                }
            }
            else
            {
                Done();
            }
        }

        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            if (_stateManager.CurrentState == SketchLabelBuilderState.Selected)
            {
                Move(position);
            }
        }

        private void SetSketchLabelText(DrawingSketchLabel sketchLabel)
        {
            _sketchLabelText = sketchLabel;

            _elements.Clear();
            _elements.Add(sketchLabel);
        }

        /// <summary>
        /// Places the label at the position through AddPoint with its second argument true. It does
        /// nothing if the label is null.
        /// </summary>
        private void SetTextPosition(World2DPoint position)
        {
            _sketchLabelText?.AddPoint(position, true);
        }

        private void Move(World2DPoint newPosition)
        {
            SetTextPosition(newPosition);

            _stateManager.SetPositionChanged();
        }

        /// <summary>
        /// Elements is resolved after NextState has been written. When moving to Complete or Idle,
        /// the loop therefore sees an empty collection, and only the label itself is deselected.
        /// </summary>
        private void SetSelection(bool selected)
        {
            _sketchLabelText.Selected = selected;

            foreach (var element in Elements)
            {
                element.Selected = selected;
            }
        }

        private void SetState(SketchLabelBuilderState state)
        {
            _stateManager.NextState = state;

            switch (state)
            {
                case SketchLabelBuilderState.PlacePoint:
                    break;
                case SketchLabelBuilderState.Selected:
                    SetSelection(true);
                    break;
                case SketchLabelBuilderState.Idle:
                    SetSelection(false);
                    break;
                case SketchLabelBuilderState.Complete:
                    SetSelection(false);
                    break;
                default:
                    // Reached only for enum values outside the four defined states, for example an
                    // out-of-range cast.
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }
    }
}
