/*
 * Defines the common contract for interactive drawing builders that turn taps and drags on a 2D
 * scene into elements, plus a builder that does nothing. The abstract class requires subclasses to
 * handle no-contact, single-tap and move input. It supplies neutral defaults for the optional
 * hooks (no selection, no vertices, an empty memento, an empty move set), so a subclass overrides
 * only what it supports. Subclasses report changes by calling NotifyBuilderChanged, which raises
 * BuilderChanged. The shared Empty instance is a ready-made builder whose input handlers ignore
 * everything.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public abstract class DrawingSceneBuilder : DrawingBuilder
    {
        /// <summary>
        /// A single static instance of the no-op builder, shared by every caller that reads Empty.
        /// </summary>
        public static readonly DrawingSceneBuilder Empty = new EmptySceneBuilder();

        /// <summary>
        /// Exposed through InMove; nothing in this class sets it, so only subclasses change it.
        /// </summary>
        protected bool _inMove = false;

        public abstract bool RequestsSnappedPoint { get; }

        public event EventHandler BuilderChanged;

        public abstract void NoContact(World2DPoint position);

        public abstract void SingleTap(string[] ids, ElementCollection elements, 
            World2DPoint position, SnappingType snappingType);

        public abstract void Move(World2DPoint newPosition, SnappingType snappingType);
        
        public bool InMove => _inMove;

        public virtual bool HasPointSelected => false;
        public virtual void Next()
        {
        }

        /// <summary>
        /// Builds a new empty list on each read, so adding to the returned list does not change the
        /// builder.
        /// </summary>
        public virtual IList<DrawingScenePoint> Vertices => new List<DrawingScenePoint>();

        public virtual bool NextStateIsSelected => false;

        public virtual string SceneElementId => string.Empty;

        public virtual bool IsLaserMeasurementAvailabel => false;

        public virtual SceneBuilderMemento GetMemento()
        {
            return new SceneBuilderMemento();
        }

        public virtual void SetupBinding()
        {
        }

        public virtual void ReleaseBinding()
        {
        }
        
        /// <summary>
        /// Raises BuilderChanged with empty args, and does nothing when no handler is attached.
        /// </summary>
        protected void NotifyBuilderChanged()
        {
            if (BuilderChanged != null)
            {
                BuilderChanged(this, EventArgs.Empty);
            }
        }

        public virtual void HandleResolvedConflict(int vertexIndex, HandledConflict conflict)
        {
        }

        public virtual void UpdateZoom(double zoom)
        {
            
        }

        public virtual ElementCollection GetElementsToMove()
        {
            return new ElementCollection();
        }

        public virtual void RemoveLaserMeasurement()
        {
        }

        /// <summary>
        /// The default ignores the state change; subclasses can use IsRecomputatuionRequired to
        /// decide whether to act.
        /// </summary>
        public virtual void RecomputeIfRequired(PointComputationStates newState)
        {
            
        }

        /// <summary>
        /// True only when the point and its scene point both exist and the current computation
        /// state is lower than newState by underlying integer value. For example, current 1 and new
        /// 2 gives true, equal values give false, and a null point gives false.
        /// </summary>
        protected bool IsRecomputatuionRequired(PointComputationStates newState,
            DrawingScenePoint point)
        {
            if (point != null && point.ScenePoint != null)
            {
                int newPointComputationState = (int) newState;
                int currentPointComputationState = (int) point.ScenePoint.ComputationState;
                return currentPointComputationState < newPointComputationState;
            }

            return false;
        }

    }

    /// <summary>
    /// Builder with no behaviour: every input handler is empty, every auto-property keeps its
    /// default of false or null, and its state manager is fixed at Idle.
    /// </summary>
    public class EmptySceneBuilder : DrawingSceneBuilder
    {
        /// <summary>
        /// Holds the single Idle state, so StateManager returns a real manager rather than null.
        /// </summary>
        private readonly BuilderStateManager<EBuilderState> _stateManager;

        private enum EBuilderState
        {
            Idle
        }

        public EmptySceneBuilder()
        {
            _stateManager = new BuilderStateManager<EBuilderState>(EBuilderState.Idle);
        }

        public override bool RequestsSnappedPoint { get; }
        public override bool IsComplete { get; }
        public override bool IsIdle { get; }
        public override bool NoCustomToolbar { get; }
        public override bool HasValidMoveSelection { get; }

        public override SceneBuilderMemento GetMemento()
        {
            return new SceneBuilderMemento();
        }
        
        public override ElementCollection Elements => new ElementCollection();
        public override DrawingElement RootElement { get; }
        public override DrawingElement SelectedElement { get; }
        
        public override BuilderStateManager StateManager => _stateManager;

        public override void Remove()
        {
        }

        public override void Done()
        {
        }

        public override void NoContact(World2DPoint position)
        {
        }

        public override void SingleTap(string[] ids, ElementCollection elements, 
            World2DPoint position, SnappingType snappingType)
        {
        }

        public override void Move(World2DPoint newPosition, SnappingType snappingType)
        {
        }
    }
}
