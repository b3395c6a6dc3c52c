/*
 * View model for the purchase screen: it tells the fragment whether to open on the purchases tab
 * and builds a toolbar with a full-width title in the centre and a home button on the left. The
 * home button asks the app context to activate the home module page with empty activation
 * arguments.
 */
using Zalvalix.DataModel.ApplicationManagement;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Service.AppController.Modules.Home;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases
{
    public class PageInAppPurchaseViewModel : PageInAppPurchaseBaseViewModel
    {
        /// <summary>
        /// True when the model says the screen was opened from the side menu; InAppPurchaseFragment
        /// then selects the second tab.
        /// </summary>
        public bool ShouldOpenMyPurchases => Model.IsFromSideMenu;

        public PageInAppPurchaseViewModel()
        {
            ToolbarViewModel toolbarViewModel = new ToolbarViewModel();

            toolbarViewModel.AddCenterItem(new ToolbarTextItemViewModelBase(0, "in_app_purchase")
            { IsFullWidth = true });
            toolbarViewModel.AddLeftItem(new ToolbarImageTextItemViewModel(1, "my_devices.home", Resource.Drawable.ic_home)
            { Action = ShowHome });

            Toolbar.SetViewModel(toolbarViewModel);
        }

        private void ShowHome()
        {
            AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), Zalvalix.DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty);
        }
    }
}
