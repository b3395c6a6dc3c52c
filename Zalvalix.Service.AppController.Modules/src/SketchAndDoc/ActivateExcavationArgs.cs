/*
 * Activation arguments for the excavation view; it adds nothing to ActivationArgs.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class ActivateExcavationArgs : ActivationArgs
    {
        public ActivateExcavationArgs()
        {
        }
    }
}
