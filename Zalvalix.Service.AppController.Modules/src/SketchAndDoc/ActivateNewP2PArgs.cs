/*
 * Activation arguments for the new P2P view; it adds nothing to ActivationArgs.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class ActivateNewP2PArgs : ActivationArgs
    {
        public ActivateNewP2PArgs()
        {
        }
    }
}
