/*
 * Holds the state of the new sketch tile page. On each activation it keeps the sketch activation
 * arguments if it got any, and records the sender's page type when the caller is the Jarvis work
 * manager module.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using System;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    public class PageNewSketchTilesModel : PageTilesModel
    {
        public ActivateSketchArgs ActivateSketchArgs { get; private set; }

        public Type LastPageType { get; set; }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // The value is reset first so that arguments from an earlier activation do not carry
            // over when these arguments are of another type.
            ActivateSketchArgs = null;
            
            var sketchArgs = args as ActivateSketchArgs;
            if (sketchArgs != null)
            {
                ActivateSketchArgs = sketchArgs;
            }

            // For callers from any other module, LastPageType keeps whatever value it had before.
            if (args.Sender.Module is ModuleJarvisWorkManagerModel)
            {
                LastPageType = args.Sender.Page.GetType();
            }
        }
    }
}
