/*
 * Builder that does nothing. It has a single Idle state, and its overridden properties are never
 * assigned, so they stay false or null. Cancel, Remove and Done do nothing. SketchMemento also
 * recognises this type and stores its memento through the generic builder memento.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.SketchAndDoc.Drawing;
using Zalvalix.Utilities.Geometry;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class SketchEmptyBuilder : DrawingSketchBuilder
    {
        private enum SketchEmptyState
        {
            Idle
        }

        private readonly BuilderStateManager<SketchEmptyState> _stateManager;

        public SketchEmptyBuilder()
        {
            _stateManager = new BuilderStateManager<SketchEmptyState>(SketchEmptyState.Idle);
        }

        /// <summary>
        /// Getter-only auto-properties that are never set, so every flag reads false and every
        /// element reads null.
        /// </summary>
        public override bool IsComplete { get; }
        public override bool IsIdle { get; }
        public override bool NoCustomToolbar { get; }
        public override bool HasValidMoveSelection { get; }
        public override ElementCollection Elements { get; }
        public override DrawingElement RootElement { get; }
        public override DrawingElement SelectedElement { get; }

        public override BuilderStateManager StateManager => _stateManager;

        public override void Cancel()
        {
        }

        public override void Remove()
        {
        }

        public override void Done()
        {
        }
    }
}
