/*
 * Abstract base for drawing builders. Subclasses must supply the state manager, the status flags
 * and the element accessors. The optional members have defaults: AdditionalElements returns a new
 * empty collection on each read, ShowText is false, and Cancel and WaitForCalculationsComplete do
 * nothing.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Telrenex.Api.Service;

namespace Zalvalix.Service.AppController.Modules.TelrenexService.RealityCapture.Builder
{
    public abstract class DrawingBuilder
    {
        public abstract BuilderStateManager StateManager { get; }
        public abstract bool IsComplete { get; }
        public abstract bool IsIdle { get; }
        public abstract bool NoCustomToolbar { get; }
        public abstract bool HasValidMoveSelection { get; }
        public virtual ElementCollection AdditionalElements
        {
            get { return new ElementCollection(); }
        }
        public virtual bool ShowText
        {
            get { return false; }
        }
        public abstract ElementCollection Elements { get; }
        public abstract DrawingElement RootElement { get; }
        public abstract DrawingElement SelectedElement { get; }
        public virtual void Cancel() { }
        public abstract void Remove();
        public abstract void Done();
        public virtual void WaitForCalculationsComplete() {}
    }
}
