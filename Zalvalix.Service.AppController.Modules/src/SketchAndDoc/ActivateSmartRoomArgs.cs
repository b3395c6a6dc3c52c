/*
 * Activation arguments for the smart room view, optionally carrying the module page to return to.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class ActivateSmartRoomArgs : ActivationArgs
    {
        /// <summary>
        /// Null when the parameterless constructor is used, so readers must handle a missing back
        /// target.
        /// </summary>
        public ModulePage BackModulePage { get; private set; }
        public ActivateSmartRoomArgs()
        {

        }

        public ActivateSmartRoomArgs(ModulePage backModulePage)
        {
            BackModulePage = backModulePage;
        }
    }
}
