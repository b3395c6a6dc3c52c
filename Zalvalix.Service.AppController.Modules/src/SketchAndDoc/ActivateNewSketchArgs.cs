/*
 * Activation arguments for opening a new sketch, optionally recording the module and page the user
 * came from.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class ActivateNewSketchArgs : ActivationArgs
    {
        public ActivateNewSketchArgs()
        {
        }

        /// <summary>
        /// Both values are stored as given; the parameterless constructor leaves them null.
        /// </summary>
        public ActivateNewSketchArgs(ModuleModel fromModule, PageModel fromPage)
        {
            ComingFromModule = fromModule;
            ComingFromPage = fromPage;
        }        
        
        public ModuleModel ComingFromModule { set; get; }
        public PageModel ComingFromPage { set; get; }
    }
}
