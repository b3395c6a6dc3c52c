/*
 * A scene area typed separately so the layer can find its unmeasurable-image overlay by type.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.RealityCapture.Drawing
{
    public class DrawingUnmeasurableSceneArea : DrawingSceneArea
    {
        public DrawingUnmeasurableSceneArea(SceneArea area) : base(area)
        {
        }
    }
}
