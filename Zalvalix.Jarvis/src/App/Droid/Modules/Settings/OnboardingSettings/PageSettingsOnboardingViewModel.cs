/*
 * Supplies the done button for the onboarding settings toolbar on Android. It is a back-arrow
 * item, and pressing it activates the settings overview page with empty activation arguments. The
 * base class supplies the rest of the page's behaviour.
 */
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Modules.Settings.Onboarding;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.OnboardingSettings
{
    public class PageSettingsOnboardingViewModel : PageSettingsOnboardingViewModelBase
    {
        protected override ToolbarImageTextItemViewModel GetDoneButtonViewModel(int position, string text)
        {
            return new ToolbarImageTextItemViewModel(position, text, Resource.Drawable.icon_back_arrow)
            {
                Action = () =>
                {
                    AppContext.TryActivatePage(typeof(PageJarvisSettingsOverviewModel),
                    DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty, true);
                }
            };
        }
    }
}
