/*
 * Backs the in-app sounds settings page. It sets up a toolbar with a back button and a full-width
 * title, one localized label, and one flag that is read from and written to the page model. It
 * builds its own back button rather than asking a subclass for one, and only the button's image is
 * looked up by name.
 */
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.Sounds
{
    public class PageSettingsSoundsViewModelBase : PageViewModel<PageSettingsSoundsModel>
    {
        public PageSettingsSoundsViewModelBase()
        {
            ToolbarViewModel toolbarVm = new ToolbarViewModel();
            toolbarVm.AddLeftItem(GetDoneButtonViewModel(1,"settings.settings"));
            toolbarVm.AddLeftItem(new ToolbarTextItemViewModelBase(2, "settings.sounds")
            {
                IsFullWidth = true
            });
            this.Toolbar.SetViewModel(toolbarVm);
        }

        /// <summary>
        /// This is also used from the constructor. The action always opens the settings overview
        /// with empty args, whichever page opened this one.
        /// </summary>
        protected ToolbarImageTextItemViewModel GetDoneButtonViewModel(int position, string text)
        {
            return
                new ToolbarImageTextItemViewModel(position, text, GetImageToolbar())
                {
                    Action = () =>
                    {
                        this.AppContext.TryActivatePage(typeof(PageJarvisSettingsOverviewModel),
                            DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty, true);
                    }
                };
        }
        
        public string PlaySoundsString => this.TextLocalization.GetLocalizedText("settings.in_app_sounds");
        
        /// <summary>
        /// A pass-through to the model: a write takes effect there directly, with no confirm step.
        /// </summary>
        public bool ShouldPlaySounds
        {
            get => this.Model.ShouldPlaySounds;
            set => this.Model.ShouldPlaySounds = value;
        }

        /// <summary>
        /// Resolves the toolbar image id by name through GetImageId.
        /// </summary>
        private int GetImageToolbar()  { return this.GetImageId("ic_left"); }
    }
}
