using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Service.AppController.Modules.InAppPurchase;

namespace Zalvalix.Jarvis.Shared.Modules.InAppPurchases
{
    /// <summary>
    /// Base view model of the store page (the store list and my purchases).
    /// </summary>
    public class PageInAppPurchaseBaseViewModel : PageViewModel<PageInAppPurchaseModel>
    {
    }
}
