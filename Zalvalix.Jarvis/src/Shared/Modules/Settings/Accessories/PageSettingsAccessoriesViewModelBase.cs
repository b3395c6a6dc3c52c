/*
 * Backs the accessories settings page. The constructor fills the shared toolbar with a back-style
 * button and a full-width title. The auto-connect toggle keeps no copy of its own and reads and
 * writes the page model directly.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.Accessories
{
    public class PageSettingsAccessoriesViewModelBase : PageViewModel<PageSettingsAccessoriesModel>
    {
        public PageSettingsAccessoriesViewModelBase()
        {
            var toolbarViewModel = new ToolbarViewModel();
            toolbarViewModel.AddLeftItem(GetDoneButtonViewModel(1, "settings.settings"));
            // Position 2 places the title after the button added at position 1, and the title is
            // marked full width.
            toolbarViewModel.AddLeftItem(new ToolbarTextItemViewModelBase(2, "jarvis.settings.accessories") {IsFullWidth = true});
            Toolbar.SetViewModel(toolbarViewModel);
        }

        public string DeviceAutoConnectString => TextLocalization.GetLocalizedText("settings.auto_connect");

        /// <summary>
        /// The getter and setter both go straight through Model, so the toggle always mirrors
        /// whichever page model is currently set.
        /// </summary>
        public bool DeviceAutoConnect
        {
            get { return Model.DeviceAutoConnect; }
            set { Model.DeviceAutoConnect = value; }
        }

        private ToolbarImageTextItemViewModel GetDoneButtonViewModel(int position, string text)
        {
            // The text key labels the button next to the ic_left image. Tapping it asks the app
            // context to activate the settings overview page with empty activation arguments.
            return new ToolbarImageTextItemViewModel(position, text, GetImageId("ic_left"))
            {
                Action = () => AppContext.TryActivatePage(typeof (PageJarvisSettingsOverviewModel), ActivationArgs.Empty, true)
            };
        }
    }
}
