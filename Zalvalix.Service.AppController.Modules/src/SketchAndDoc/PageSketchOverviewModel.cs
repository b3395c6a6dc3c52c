/*
 * Prepares a new sketch document for the overview page. OnActivate records the sender and keeps
 * the arguments only when they are new-sketch-in-project arguments. LoadNewSketchAndDoc later uses
 * them to choose a project or single document, then marks the active sketch as new, with the
 * requested type.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.AppController.Modules.Home;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class PageSketchOverviewModel : PageModel
    {
        private readonly ISketchService _sketchService;
        private ActivateNewSketchInProjectArgs _sketchArgs;
        private ActivationSender _comingFrom;
        private readonly ViewArea _viewArea;

        public PageSketchOverviewModel(ISketchService service, ViewArea viewArea)
        {
            _sketchService = service;
            _viewArea = viewArea;
        }

        public ActivationSender ComingFrom => _comingFrom;

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            _comingFrom = args.Sender;
            // The as-cast gives null for any other argument type, which sends LoadNewSketchAndDoc
            // down the single-document branch.
            _sketchArgs = args as ActivateNewSketchInProjectArgs;
        }

        public void LoadNewSketchAndDoc(SketchType sketchType)
        {
            if (_sketchArgs != null)
            {
                // Project arguments without a file set up no document, so the lines below change
                // whatever sketch is already active.
                if (_sketchArgs.File != null)
                {
                    _sketchService.SetupNewProjectDocument(_sketchArgs.File);
                }
            }
            else
            {
                _sketchService.SetupNewSingleDocument();
            }

            _viewArea.ZoomToFitRequired = true;
            _sketchService.ActiveSketch.IsReopened = false;
            _sketchService.ActiveSketch.SketchType = sketchType;
        }
    }
}
