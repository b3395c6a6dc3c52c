/*
 * Captures a SceneAreaBuilder's state and rebuilds a builder from the saved SceneArea. An area
 * saved in Selected reopens in Selected. One saved with a vertex picked reopens as Idle, since the
 * picked vertex is not stored, and any other saved state is passed through unchanged. An area with
 * two or fewer vertices is recalculated before it is returned, which blocks until every vertex
 * calculation finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.DistoFileModel.ComputationResults;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvalix.Utilities.Geometry;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class SceneAreaBuilderMemento : SceneBuilderMemento
    {
        public List<World2DPoint> Vertices;
        public int State { get; set; }
        public int SnapingType { get; set; }
        public SceneArea Area { get; set; }

        public override DrawingSceneBuilder RestoreBuilder(IScenePointCalulationService service, double zoom, bool perspectiveGridEnabled)
        {
            if (Area != null && State == (int)SceneAreaBuilder.AreaBuilderState.Selected)
            {
                DrawingSceneArea sceneArea = new DrawingSceneArea(Area);
                return new SceneAreaBuilder(service, sceneArea);
            }
            else if (Area != null && State == (int)SceneAreaBuilder.AreaBuilderState.NPointSelected)
            {
                DrawingSceneArea sceneArea = new DrawingSceneArea(Area);
                return new SceneAreaBuilder(service, sceneArea, (int)SceneAreaBuilder.AreaBuilderState.Idle);
            }
            else
            {
                var area = new DrawingSceneArea(Area);
                if (area.Vertices.Count <= 2)
                {
                    var builder = new SceneAreaBuilder(service, area, State);
                    builder.Recalculate();
                    return builder;
                }
                return new SceneAreaBuilder(service, area, State);
            }
        }
    }
}
