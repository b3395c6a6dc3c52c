/*
 * Adds no members to ActivateSceneArgs; its constructor hands the file and scene id straight to
 * the base constructor.
 */
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs
{
    public class ActivateNewSceneInProjectArgs : ActivateSceneArgs
    {
        public ActivateNewSceneInProjectArgs(DistoFile file, IdType sceneId) : base(file, sceneId)
        {
        }
    }
}
