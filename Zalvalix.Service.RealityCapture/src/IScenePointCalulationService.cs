/*
 * Contract for computing scene geometry from drawing elements: a single point, a scene line, an
 * area line written into a given computation result, and a scene area. It also exposes the base
 * pose and a flag for whether computation is ready.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.Service.RealityCapture.Drawing;

namespace Zalvalix.Service.RealityCapture
{
    public interface IScenePointCalulationService
    {
        ScenePoint CalculatePoint(PicturePoint point);
        SceneLine TryCalculateSceneLine(DrawingSceneLine line);
        bool TryCalculateAreaLine(DrawingAreaLine line, LineComputationResult computationResult);
        SceneArea TryComputeSceneArea(DrawingSceneArea area);

        Pose BasePose { get; }
        bool IsComputationReady { get; }
    }
}
