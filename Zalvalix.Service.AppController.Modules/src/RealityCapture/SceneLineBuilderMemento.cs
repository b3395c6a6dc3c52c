/*
 * Holds the persisted state of a line-drawing builder and turns it back into a live
 * SceneLineBuilder. RestoreBuilder reads the stored State and chooses which constructor and which
 * stored points to pass. The caller supplies the calculation service, zoom and grid flag, because
 * none of them are part of the saved state.
 */
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;
using System.Xml.Serialization;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneLineBuilderMemento : SceneBuilderMemento
    {
        public int State { get; set; }

        public int SnappingType { get; set; }

        public World2DPoint StartPoint { get; set; }

        public World2DPoint EndPoint { get; set; }

        public SceneLine Line { get; set; }

        public override DrawingSceneBuilder RestoreBuilder(IScenePointCalulationService service, double zoom, bool perspectiveGridEnabled)
        {
            // The stored int is cast to the builder's state enum. In the StartPoint state nothing
            // has been picked yet, so a fresh builder is made, and any stored points are ignored.
            switch ((SceneLineBuilder.LineBuilderState)State)
            {
                case SceneLineBuilder.LineBuilderState.StartPoint:
                    return new SceneLineBuilder(service, zoom, perspectiveGridEnabled);

                case SceneLineBuilder.LineBuilderState.EndPoint:
                    // While the end point is still being chosen, only StartPoint is restored and
                    // the end is passed as null.
                    return new SceneLineBuilder(service, StartPoint, null, (SnappingType)SnappingType, State, zoom, perspectiveGridEnabled);

                case SceneLineBuilder.LineBuilderState.PointSelected:
                    // This branch passes the fixed value 5 as the builder state instead of the
                    // stored State.
                    return new SceneLineBuilder(service, StartPoint, EndPoint, (SnappingType)SnappingType, 5, zoom, perspectiveGridEnabled);

                case SceneLineBuilder.LineBuilderState.Selected:
                    return new SceneLineBuilder(service, StartPoint, EndPoint, (SnappingType)SnappingType, State, zoom, perspectiveGridEnabled);
            }

            // Any State value that matches none of the four cases restores the empty builder.
            return DrawingSceneBuilder.Empty;
        }
    }
}
