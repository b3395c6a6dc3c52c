/*
 * Android view model for the smart room sketch page. Cancelling and activating the sketch both
 * navigate to the plan sketch page. The only difference between the two is the activation
 * arguments passed: empty arguments on cancel, ActivateSmartRoomArgs on activation.
 */
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SmartRoom;

public class PageSketchSmartRoomViewModel<TPageModel> : PageSketchSmartRoomViewModelBase<TPageModel>
        where TPageModel : PageSketchSmartRoomModel
{
    protected override void SetupToolbar()
    {
    }

    public override void CancelAction()
    {
        AppContext.TryActivatePage(typeof(PageSketchOnPlanModel), ActivationArgs.Empty, true);
    }

    protected override void ActivatePageSketch()
    {
        AppContext.TryActivatePage(typeof(PageSketchOnPlanModel), new ActivateSmartRoomArgs(), true);
    }
}
