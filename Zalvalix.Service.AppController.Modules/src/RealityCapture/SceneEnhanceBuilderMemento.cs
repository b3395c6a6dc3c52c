using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    /// <summary>
    /// Saved editing state of a SceneEnhanceBuilder: four corners, the state as an int, and the
    /// underlying scene area.
    /// </summary>
    public class SceneEnhanceBuilderMemento : SceneBuilderMemento
    {
        public int State { get; set; }

        public World2DPoint P1 { get; set; }
        public World2DPoint P2 { get; set; }
        public World2DPoint P3 { get; set; }
        public World2DPoint P4 { get; set; }

        public SceneEnhanceArea EnhanceArea { get; set; }

        public override DrawingSceneBuilder RestoreBuilder()
        {
            // The corner selected for dragging is not saved, so that state restores as Selected.
            return new SceneEnhanceBuilder(P1, P2, P3, P4, State == (int) SceneEnhanceBuilder.EnhanceBuilderState.NPointSelected ? (int) SceneEnhanceBuilder.EnhanceBuilderState.Selected : State);
        }

        public override DrawingSceneBuilder RestoreBuilder(IScenePointCalulationService service, double zoom, bool perspectiveGridEnabled)
        {
            // Only a memento saved in Selected, or with a corner selected, rebuilds from the scene
            // area, which restarts editing in Selected; otherwise the four corners are used.
            if(EnhanceArea != null && (State == (int) SceneEnhanceBuilder.EnhanceBuilderState.Selected || State == (int) SceneEnhanceBuilder.EnhanceBuilderState.NPointSelected))
            {
                return new SceneEnhanceBuilder(EnhanceArea);
            }

            return RestoreBuilder();
        }
    }

}
