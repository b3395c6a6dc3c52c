/*
 * Carries the project to open when a capture scene is activated, as an ActivationArgs payload
 * exposing the given DistoFile unchanged.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common.DistoFileModel;

namespace Zalvalix.Service.AppController.Modules.RealityCapture.ActivateSceneArgs
{
    public class ActivateLantatecCaptureArgs : ActivationArgs
    {
        private readonly DistoFile _project;

        public ActivateLantatecCaptureArgs(DistoFile project)
        {
            _project = project;
        }

        public DistoFile Project
        {
            get { return _project; }
        }
    }
}
