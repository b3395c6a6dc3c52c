/*
 * Base memento whose two RestoreBuilder overloads both return DrawingSceneBuilder.Empty.
 * SceneAreaBuilderMemento overrides the overload that takes the calculation service, zoom and grid
 * flag.
 */
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneBuilderMemento
    {
        public virtual DrawingSceneBuilder RestoreBuilder()
        {
            return DrawingSceneBuilder.Empty;
        }

        public virtual DrawingSceneBuilder RestoreBuilder(IScenePointCalulationService service, double zoom, bool perspectiveGridEnabled)
        {
            return DrawingSceneBuilder.Empty;
        }
    }
}
