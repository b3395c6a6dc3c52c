/*
 * Drives placing, selecting and moving one marker on the sketch through the states PlacePoint,
 * Selected, Complete and Idle. A new marker goes straight from PlacePoint to Complete on its first
 * tap, and the tapped position becomes its place. An existing marker starts in Selected, with its
 * position point as the point to move, and keeps a copy of its description. In Selected, drags
 * move the selected point. Tapping the marker keeps it selected; tapping elsewhere, or lifting the
 * finger, completes it. SetState only requests NextState, while most checks read CurrentState from
 * the shared state manager.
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
    public class SketchMarkerBuilder : DrawingSketchBuilder
    {
        private readonly DrawingSketchMarker _marker;
        /// <summary>
        /// Copied from the marker when an existing marker is wrapped. The setter changes only this
        /// field, not the marker.
        /// </summary>
        private string _markerDescription;

        public enum SketchMarkerBuilderState
        {
            PlacePoint,
            Selected,
            Complete,
            Idle
        }
        private DrawingSketchPoint _selectedPoint;
        private readonly BuilderStateManager<SketchMarkerBuilderState> _stateManager;


        private readonly ElementCollection _elements = new ElementCollection();

        public override bool IsIdle => _stateManager.CurrentState == SketchMarkerBuilderState.Idle;

        /// <summary>
        /// Same rule as the label builder: the live list only while active, otherwise a new empty
        /// collection whose changes go nowhere.
        /// </summary>
        public override ElementCollection Elements
        {
            get
            {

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

        public override BuilderStateManager StateManager
        {
            get { return _stateManager; }
        }
        public override DrawingElement RootElement => _marker;

        public override bool IsComplete => _stateManager.NextState == SketchMarkerBuilderState.Complete;

        public override DrawingElement SelectedElement => _selectedPoint;


        public override bool NoCustomToolbar => _stateManager.CurrentState == SketchMarkerBuilderState.Idle || _stateManager.CurrentState == SketchMarkerBuilderState.Complete;
        public override bool HasValidMoveSelection => _stateManager.CurrentState == SketchMarkerBuilderState.Selected;

        public SketchMarkerBuilderState State => _stateManager.CurrentState;

        public DrawingSketchMarker Marker => _marker;

        /// <summary>
        /// True while the builder is still waiting for the tap that places the marker.
        /// </summary>
        public bool IsMarkerIconSelected => _stateManager.CurrentState == SketchMarkerBuilderState.PlacePoint;

        public string MarkerDescription
        {
            get
            {
                return _markerDescription;
            }
            set
            {
                _markerDescription = value;
            }
        }

        public SketchMarkerBuilder(int markerIndex, ICoordinateConverter coordinateConverter)
        {
            _stateManager = new BuilderStateManager<SketchMarkerBuilderState>(SketchMarkerBuilderState.Idle);
 
            _marker = new DrawingSketchMarker(markerIndex, coordinateConverter);

            SetState(SketchMarkerBuilderState.PlacePoint);
        }

        /// <summary>
        /// Selects the marker's own position point up front, so drags can move it straight away
        /// without a tap to select it first.
        /// </summary>
        public SketchMarkerBuilder(DrawingSketchMarker marker)
        {
            _stateManager = new BuilderStateManager<SketchMarkerBuilderState>(SketchMarkerBuilderState.Idle);
            
            _marker = marker;
            _markerDescription = marker.Description;
            SetMarker(_marker);
            _selectedPoint = _marker.MarkerPosition;

            SetState(SketchMarkerBuilderState.Selected);

            _stateManager.SetLayerChanged();
            _stateManager.SetElementChanged();
        }


        public override void Remove()
        {
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();

            SetState(SketchMarkerBuilderState.Idle);
        }

        public override void Done()
        {
            if (_stateManager.CurrentState == SketchMarkerBuilderState.Selected)
            {
                SetState(SketchMarkerBuilderState.Complete);
            }
            else
            {
                SetState(SketchMarkerBuilderState.Idle);
            }
        }

        /// <summary>
        /// In the new-marker path the selected point stays null until a tap selects the marker. A
        /// move then only raises the position-changed flag.
        /// </summary>
        private void Move(World2DPoint newPosition)
        {
            if (_selectedPoint != null)
            {
                _selectedPoint.Position = newPosition;
            }

            _stateManager.SetPositionChanged();
        }

        /// <summary>
        /// Switches to Selected on any touch-down, whatever the current state, including Idle or
        /// Complete.
        /// </summary>
        public override void Contact(World2DPoint position)
        {
            SetState(SketchMarkerBuilderState.Selected);
        }

        public override void SingleMove(World2DPoint position, World2DPoint contactPosition)
        {
            if (_stateManager.CurrentState == SketchMarkerBuilderState.Selected)
            {
                Move(position);
            }
        }

        /// <summary>
        /// Unlike labels, the first tap in PlacePoint completes the marker immediately. In
        /// Selected, a tap is matched against the marker's own id rather than the id of its
        /// position point.
        /// </summary>
        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position)
        {
            if (_stateManager.CurrentState == SketchMarkerBuilderState.PlacePoint)
            {
                SetPlacePosition(position);
                SetState(SketchMarkerBuilderState.Complete);
            }
            else if (_stateManager.CurrentState == SketchMarkerBuilderState.Selected)
            {
                if (ids.Contains(_marker.Id))
                {
                    _selectedPoint = _marker.MarkerPosition;
                    SetState(SketchMarkerBuilderState.Selected);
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

        public override void NoContact(World2DPoint position)
        {
            if (_stateManager.CurrentState == SketchMarkerBuilderState.Selected)
            {
                Done();

                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        private void SetMarker(DrawingSketchMarker marker)
        {
            _elements.Clear();
            _elements.Add(marker);
        }

        /// <summary>
        /// Adds the marker to the working list after positioning it. For a new marker, this is the
        /// first time it enters that list.
        /// </summary>
        private void SetPlacePosition(World2DPoint position)
        {
            _marker.AddPoint(position, true);
            _elements.Add(_marker);
            _stateManager.SetElementChanged();
        }

        private void SetSelection(bool selected)
        {
            _marker.Selected = selected;

            foreach (var element in Elements)
            {
                element.Selected = selected;
            }
        }

        /// <summary>
        /// Requests the new state and updates selection. Complete and Idle both deselect, and
        /// Selected selects.
        /// </summary>
        private void SetState(SketchMarkerBuilderState state)
        {
            _stateManager.NextState = state;
            
            switch (state)
            {
                case SketchMarkerBuilderState.PlacePoint:
                    break;
                case SketchMarkerBuilderState.Selected:
                    SetSelection(true);
                    break;
                case SketchMarkerBuilderState.Idle:
                    SetSelection(false);
                    break;
                case SketchMarkerBuilderState.Complete:
                    SetSelection(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        /// <summary>
        /// Clears the result of Elements, which is the real list only while the builder is still
        /// active, and then goes Idle.
        /// </summary>
        public override void Cancel()
        {
            Elements.Clear();
            SetState(SketchMarkerBuilderState.Idle);

            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }
    }
}
