/*
 * Supplies the Android back-arrow drawable for the back button of the settings selection page.
 */
using Zalvalix.Jarvis.Shared.Modules.Settings.Selection;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.Selection
{
    public class PageSettingsSelectionViewModel : PageSettingsSelectionViewModelBase
    {
        protected override int GetBackBtnImage()
        {
            return Resource.Drawable.icon_back_arrow;
        }
    }
}
