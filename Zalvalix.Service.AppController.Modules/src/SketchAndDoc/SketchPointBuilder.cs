/*
 * Models a single existing sketch point as a builder that starts Selected and ends either
 * Complete, after a tap or Done, or Idle, after Remove or a Done from any other state. Every
 * transition goes through SetState, which writes the requested state into the state manager's
 * NextState and sets the point's Selected flag to match. Element and layer changes are flagged
 * alongside each transition. The point is listed in Elements only while the builder is neither
 * idle nor complete.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using System;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchPointBuilder : DrawingSketchBuilder
    {
        public enum PointBuilderState
        {
            Selected,
            Idle,
            Complete
        }

        /// <summary>
        /// Built with Idle as its starting state; the constructor then requests Selected.
        /// </summary>
        private readonly BuilderStateManager<PointBuilderState> _stateManager;

        private readonly DrawingSketchPoint _point;

        public SketchPointBuilder(DrawingSketchPoint point)
        {
            _stateManager = new BuilderStateManager<PointBuilderState>(PointBuilderState.Idle);
            _point = point;
            // Requests Selected through NextState and marks the point selected; CurrentState is
            // not touched here.
            SetState(PointBuilderState.Selected);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public override BuilderStateManager StateManager => _stateManager;

        /// <summary>
        /// Reads NextState, so this is true as soon as Complete has been requested, whereas IsIdle
        /// and the other flags below read CurrentState.
        /// </summary>
        public override bool IsComplete => _stateManager.NextState == PointBuilderState.Complete;

        public override bool IsIdle => _stateManager.CurrentState == PointBuilderState.Idle || _stateManager.CurrentState == PointBuilderState.Complete;

        public override bool NoCustomToolbar => _stateManager.CurrentState == PointBuilderState.Idle || _stateManager.CurrentState == PointBuilderState.Complete;

        public override bool HasValidMoveSelection => _stateManager.CurrentState == PointBuilderState.Selected;

        public override ElementCollection Elements
        {
            get
            {
                // When idle or complete, the point is not offered as an element.
                if (IsIdle || IsComplete)
                {
                    return new ElementCollection();
                }

                var elements = new ElementCollection();
                elements.Add(_point);
                return elements;
            }
        }

        public override DrawingElement RootElement => _point;

        public override DrawingElement SelectedElement => _point;

        public override void Remove()
        {
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
            SetState(PointBuilderState.Idle);
        }

        public override void Done()
        {
            // Done from Selected finishes as Complete; from any other state it falls back to Idle,
            // and both element and layer changes are flagged either way.
            if (_stateManager.CurrentState == PointBuilderState.Selected)
            {
                SetState(PointBuilderState.Complete);
            }
            else
            {
                SetState(PointBuilderState.Idle);
            }
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position)
        {
            // Taps only matter while selected; the ids, elements and position are ignored.
            if (_stateManager.CurrentState == PointBuilderState.Selected)
            {
                SetState(PointBuilderState.Complete);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        private void SetState(PointBuilderState state)
        {
            _stateManager.NextState = state;
            // Only Selected marks the point selected; an integer cast to an undefined enum value
            // throws.
            switch (state)
            {
                case PointBuilderState.Selected:
                    SetSelection(true);
                    break;
                case PointBuilderState.Idle:
                    SetSelection(false);
                    break;
                case PointBuilderState.Complete:
                    SetSelection(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        private void SetSelection(bool selected)
        {
            _point.Selected = selected;
        }
    }
}
