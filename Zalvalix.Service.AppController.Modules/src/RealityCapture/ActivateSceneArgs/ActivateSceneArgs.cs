/*
 * Carries a DistoFile and a scene id as activation arguments, both fixed at construction and
 * exposed read-only, plus a settable ComingFrom value.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs
{
    public class ActivateSceneArgs : ActivationArgs
    {
        private readonly DistoFile _file;
        private readonly IdType _sceneId;

        public DistoFile File
        {
            get { return _file; }
        }

        public IdType SceneId
        {
            get { return _sceneId; }
        }

        /// <summary>
        /// Unlike File and SceneId, this is not set by the constructor and keeps its default until
        /// a caller assigns it.
        /// </summary>
        public SceneArgComingFrom ComingFrom { get; set; }

        public ActivateSceneArgs(DistoFile file, IdType sceneId)
        {
            _file = file;
            _sceneId = sceneId;
        }
    }
}
