/*
 * Puts an IScenePointCalulationService face on an ISceneService. The pose, readiness flag and
 * point calculation are passed straight through. The line and area methods take the scene points
 * out of drawing objects and hand them to the scene service together with a computation-result
 * object. Success is read back from those result objects.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvatia.Framework.Logging;
using System;
using System.Collections.Generic;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class ScenePointCalculationService : IScenePointCalulationService
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ScenePointCalculationService));
        private readonly ISceneService _service;
        public ScenePointCalculationService(ISceneService service)
        {
            _service = service;
        }

        public Pose BasePose
        {
            get { return _service.BasePose; }
        }

        public bool IsComputationReady
        {
            get { return _service.IsComputationReady; }
        }

        public ScenePoint CalculatePoint(PicturePoint point)
        {
            return _service.CalculatePoint(point);
        }

        public SceneLine TryCalculateSceneLine(DrawingSceneLine line)
        {
            // The service is given the scene line's own ComputationResult. The same SceneLine
            // instance is returned whatever the call produced.
            _service.TryCalculateLine(line.SceneLine.ComputationResult, line.StartPoint.ScenePoint, line.EndPoint.ScenePoint);
            return line.SceneLine;
        }

        public bool TryCalculateAreaLine(DrawingAreaLine line, LineComputationResult computationResult)
        {
            _service.TryCalculateLine(computationResult, line.StartPoint.ScenePoint, line.EndPoint.ScenePoint);
            // Success is judged only by whether the service has set Length on the result that was
            // passed in.
            return computationResult.Length != null;
        }

        public SceneArea TryComputeSceneArea(DrawingSceneArea area)
        {
            try
            {
                // Each drawing vertex's ScenePoint is copied into the result's vertex list by
                // index. This needs Vertices to be a List<ScenePoint> with at least as many
                // entries as the drawing has vertices.
                for (int i = 0; i < area.Vertices.Count; i++)
                {
                    ((List<ScenePoint>)area.SceneArea.ComputationResult.Vertices)[i] = area.Vertices[i].ScenePoint;
                }
                // Area calculation runs after all vertices are copied, so it sees the current
                // drawing positions.
                _service.CalculateArea(area.SceneArea);
            }
            catch (Exception e)
            {
                // A failed cast, a short vertex list or a service error is logged here and not
                // rethrown. The area is returned in whatever state it reached.
                Logger.Error("Failed to compute area", e);
            }

            return area.SceneArea;
        }
    }
}
