/*
 * Builds two Android toolbar items for the settings overview page. The back-arrow item leaves
 * settings for the home page of the home module. The clear-icon item calls ShowSettingsReset on
 * the base view model, which leads to the reset confirmation that SettingsOverviewFragment shows
 * when ShowResetDialog is raised.
 */
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Modules.Settings.Overview;
using Zalvalix.Service.AppController.Modules.Home;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Overview
{
    public class PageSettingsOverviewViewModel : PageSettingsOverviewViewModelBase
    {
        protected override ToolbarImageTextItemViewModel GetToolbarHomeButton(int position, string text)
        {
            return new ToolbarImageTextItemViewModel(position, text, Resource.Drawable.icon_back_arrow)
            {
                Action = () =>
                {
                    // Unlike the back item on the onboarding page, this one names both the target
                    // module and the target page, so navigation switches to the home module and
                    // does not stay among the settings pages.
                    AppContext.TryActivateModulePage(typeof(ModuleJarvisHomeModel), typeof(PageJarvisHomeModel), DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty);
                }
            };
        }
        protected override ToolbarImageTextItemViewModel GetToolbarResetButton(int position, string text)
        {
            return new ToolbarImageTextItemViewModel(position, text, Resource.Drawable.ic_clear)
            {
                Action = () =>
                {
                    ShowSettingsReset();
                }
            };
        }
    }
}
