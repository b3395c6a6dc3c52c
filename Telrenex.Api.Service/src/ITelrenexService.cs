/*
 * Runs a layer command on a composite and returns a world position for a screen point. It also
 * repeats ITelrenex's render-thread and initialisation members.
 */
using Zalvalix.Utilities.Geometry;

namespace Telrenex.Api.Service
{
    public interface ITelrenexService
    {
        bool Execute(int compositeId, LayerCommand command);
        World2DPoint GetPosition(int compositeId, int layerId, double screenX, double screenY);
        void PrepareRenderThreadChange();
        void HandleRenderTreadChanged();
        bool IsInitialized { get; }
    }
}
