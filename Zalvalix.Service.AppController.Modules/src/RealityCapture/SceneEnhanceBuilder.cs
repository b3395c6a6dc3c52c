/*
 * Edits a four-corner enhance area through a small state machine with four states: Selected,
 * NPointSelected (one corner being dragged), Idle and Complete. The constructors build a
 * DrawingSceneEnhanceArea and set a starting state. After that, taps, Next, Move, Done and Remove
 * request new states through SetState, which also shows or hides corners and dividers, and then
 * raise element, layer or position change flags on the state manager. IsComplete and
 * HasValidMoveSelection read the requested NextState, while the other state checks read
 * CurrentState. GetMemento saves the corners, the state and the scene area so the builder can be
 * rebuilt later.
 */
using System;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using Zalvalix.Service.RealityCapture;
using Telrenex.Api.Service;


namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneEnhanceBuilder : DrawingSceneBuilder
    {

        /// <summary>
        /// The implicit values are Selected=0, NPointSelected=1, Idle=2 and Complete=3; mementos
        /// store and cast these ints, so reordering the members changes what a saved state restores
        /// to.
        /// </summary>
        public enum EnhanceBuilderState
        {
            Selected,
            NPointSelected,
            Idle,
            Complete
        }

        readonly DrawingSceneEnhanceArea _area;
        /// <summary>
        /// Assigned when a tap in Selected hits a corner, or when Next cycles to another corner;
        /// SetState(NPointSelected) hides whichever point is held here.
        /// </summary>
        DrawingScenePoint _selectedPoint;

        readonly BuilderStateManager<EnhanceBuilderState> _stateManager;

        const int DividerSizePx = 80;

        /// <summary>
        /// Reads NextState, so this turns true as soon as Done requests Complete.
        /// </summary>
        public override bool IsComplete => _stateManager.NextState == EnhanceBuilderState.Complete;

        public override bool IsIdle => _stateManager.CurrentState == EnhanceBuilderState.Idle || _stateManager.CurrentState == EnhanceBuilderState.Complete;

        public override bool NoCustomToolbar => _stateManager.CurrentState == EnhanceBuilderState.Idle || _stateManager.CurrentState == EnhanceBuilderState.Complete;

        public override bool HasValidMoveSelection => _stateManager.NextState == EnhanceBuilderState.NPointSelected;

        public override ElementCollection Elements => _area.NestedElements;

        public override DrawingElement RootElement => _area;
        public override DrawingElement SelectedElement => _selectedPoint;

        public bool AreaSelectable => false;

        public override BuilderStateManager StateManager => _stateManager;

        /// <summary>
        /// A snapped position is asked for only while a corner is being dragged.
        /// </summary>
        public override bool RequestsSnappedPoint => _stateManager.CurrentState == EnhanceBuilderState.NPointSelected;

        public DrawingSceneEnhanceArea Area => _area;

        public SceneEnhanceBuilder(World2DPoint p1, World2DPoint p2, World2DPoint p3, World2DPoint p4)
        {
            _stateManager = new BuilderStateManager<EnhanceBuilderState>(EnhanceBuilderState.Idle);
            _area = new DrawingSceneEnhanceArea(p1, p2, p3, p4, DividerSizePx);

            // The state manager starts Idle; this then requests Selected, which shows the corners
            // and dividers.
            SetState(EnhanceBuilderState.Selected);
            _stateManager.SetElementChanged();
        }

        public SceneEnhanceBuilder(World2DPoint p1, World2DPoint p2, World2DPoint p3, World2DPoint p4, int state)
        {
            // The saved state is cast straight back and SetState is not called, so corner and
            // divider visibility stay as the new area sets them.
            _stateManager = new BuilderStateManager<EnhanceBuilderState>((EnhanceBuilderState)state);
            _area = new DrawingSceneEnhanceArea(p1, p2, p3, p4, DividerSizePx);
            _stateManager.SetElementChanged();
        }

        public SceneEnhanceBuilder(SceneEnhanceArea enhanceArea)
        {
            _stateManager = new BuilderStateManager<EnhanceBuilderState>(EnhanceBuilderState.Idle);

            _area = new DrawingSceneEnhanceArea(enhanceArea, DividerSizePx);

            SetState(EnhanceBuilderState.Selected);
            _stateManager.SetElementChanged();
        }

        public override void NoContact(World2DPoint position)
        {

        }

        public override void SingleTap(string[] ids, ElementCollection elements, World2DPoint position, SnappingType snappingType)
        {
            switch (_stateManager.CurrentState)
            {
                case EnhanceBuilderState.Selected:
                    {
                        // Only tapped ids that resolve to corner points of this area count; if
                        // several match, the first one is taken.
                        var points = _area.NestedElements.GetElements<DrawingScenePoint>(ids);
                        if (points.Any())
                        {
                            _selectedPoint = points.First();
                            SetState(EnhanceBuilderState.NPointSelected);
                            _stateManager.SetElementChanged();
                        }
                        else
                        {
                            // A tap that misses every corner ends editing.
                            Done();
                        }
                    }
                    break;
                case EnhanceBuilderState.NPointSelected:
                {
                    // Re-requesting the current state overwrites any pending NextState, so the
                    // dragged corner stays selected and hidden with the dividers off.
                    SetState(_stateManager.CurrentState);
                }
                    break;
                default:
                {
                    // From Idle or Complete, any tap goes back to Idle, which clears the area.
                    SetState(EnhanceBuilderState.Idle);
                    _stateManager.SetElementChanged();
                    _stateManager.SetLayerChanged();
                }
                    break;
            }
        }

        void SetState(EnhanceBuilderState state)
        {
            // Only NextState is recorded here, and callers raise the change flags themselves.
            _stateManager.NextState = state;
            switch (state)
            {
                case EnhanceBuilderState.Selected:
                    _area.SetPointVisibility(true);
                    _area.SetDividerVisibility(true);
                    break;
                case EnhanceBuilderState.NPointSelected:
                    // Dereferences _selectedPoint, so it must be assigned before this state is
                    // requested.
                    _selectedPoint.IsVisible = false;
                    _area.SetDividerVisibility(false);
                    break;
                case EnhanceBuilderState.Idle:
                    // The area is cleared before its points are hidden.
                    _area.Clear();
                    _area.SetPointVisibility(false);
                    break;
                case EnhanceBuilderState.Complete:
                    _area.SetPointVisibility(false);
                    _area.SetDividerVisibility(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(state));
            }
        }

        public override void Remove()
        {
            SetState(EnhanceBuilderState.Idle);

            // Elements is the area's nested element collection, so this empties what the Idle
            // transition left.
            Elements.Clear();

            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public override void Move(World2DPoint newPosition, SnappingType snappingType)
        {
            _selectedPoint.Position = newPosition;
            _selectedPoint.SnappingType = snappingType;
            // Recomputes the area from the moved corner; only a position change is flagged, not an
            // element or layer change.
            _area.Update();
            _stateManager.SetPositionChanged();
        }

        public override void Next()
        {
            if (_stateManager.CurrentState == EnhanceBuilderState.NPointSelected)
            {
                var points = _area.NestedElements.GetElements<DrawingScenePoint>();
                // If _selectedPoint is not among the points, IndexOf gives -1, and the next index
                // works out to 0, the first corner.
                var selectedIndex = points.IndexOf(_selectedPoint);

                // The corner left behind is shown again; SetState then hides the new _selectedPoint.
                _selectedPoint.IsVisible = true;

                // Wraps around the corners: with 4 points and the selected index at 3, (3+1)%4 = 0
                // selects the first corner again.
                _selectedPoint = points[(selectedIndex + 1) % points.Count];

                SetState(EnhanceBuilderState.NPointSelected);
                _stateManager.SetElementChanged();
                _stateManager.SetLayerChanged();
            }
        }

        public override void Done()
        {
            // Requesting Complete hides both corners and dividers, and IsComplete turns true
            // immediately.
            SetState(EnhanceBuilderState.Complete);
            _stateManager.SetElementChanged();
            _stateManager.SetLayerChanged();
        }

        public override SceneBuilderMemento GetMemento()
        {
            // P1 to P4 come from the first four polyline vertices; if the area or its polyline is
            // null, every corner in the memento is null.
            var p2DlWorlds = _area?.PolyLine?.Vertices;
            return new SceneEnhanceBuilderMemento()
            {
                P1 = p2DlWorlds?[0],
                P2 = p2DlWorlds?[1],
                P3 = p2DlWorlds?[2],
                P4 = p2DlWorlds?[3],
                State = (int) _stateManager.CurrentState,
                EnhanceArea = _area?.SceneArea
            };
        }
    }
}
