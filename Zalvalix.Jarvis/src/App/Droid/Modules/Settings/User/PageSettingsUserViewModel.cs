/*
 * The Android part of the user settings page. It supplies the toolbar's done and back buttons,
 * reports whether the page returns to a GL view and refreshes the company logo controls. The done
 * button goes back to the module and page named by the sender in the model's modal arguments and
 * passes those arguments along. The back button goes to the settings overview, and both buttons
 * then close the keyboard. A static list of storage permissions is filled once per process by the
 * application class.
 */
using System.Collections.Generic;
using Zalvalix.Common.Droid.Helper;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Jarvis.Shared.Modules.Settings.User;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.User
{
    public class PageSettingsUserViewModel : PageSettingsUserViewModelBase
    {
        #region members

        /// <summary>
        /// Filled once, in the static constructor, before any member of the class is used. It holds
        /// whatever storage permissions the application added.
        /// </summary>
        public static readonly IList<string> Permissions;
        #endregion


        #region ctors

        static PageSettingsUserViewModel()
        {
            Permissions = new List<string>();

            Zalvalix.Jarvis.App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }
        #endregion

        #region properties

        public override bool ContainsGlView { get => Model.ReturnOnGlView; }
        #endregion

        #region methods

        protected override ToolbarImageTextItemViewModel GetToolbarDoneButton(int position, string text)
        {
            return new ToolbarImageTextItemViewModel(position, text, Resource.Drawable.checkmark_icon)
            {
                Action = () =>
                {
                    // ModalArgs' Sender must carry a module and a page; a missing one throws here
                    // when the button is pressed.
                    AppContext.TryActivateModulePage(Model.ModalArgs
                        .Sender.Module.GetType(), Model.ModalArgs
                        .Sender.Page.GetType(), Model.ModalArgs);

                    // The keyboard is closed after navigation is requested, so an open input does
                    // not leave the keyboard showing over the next page.
                    ViewHelper.CloseKeyboard();
                }
            };
        }
        protected override ToolbarImageTextItemViewModel GetToolbarBackButton(int position, string text)
        {
            return new ToolbarImageTextItemViewModel(position, text, Resource.Drawable.icon_back_arrow)
            {
                Action = () =>
                {
                    AppContext.TryActivatePage(typeof(PageJarvisSettingsOverviewModel),
                    DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty, true);

                    ViewHelper.CloseKeyboard();
                }
            };
        }
        #endregion

        /// <summary>
        /// Keeps the preview text, the image and the reset button in line with the model's logo.
        /// With no logo, the text says so and the image and the reset button are collapsed. With a
        /// logo, the text names its file, the image is told that its source changed and both
        /// controls become visible.
        /// </summary>
        protected override void UpdateCompanyLogo()
        {
            if (Model.GetCompanyLogo() == null)
            {
                _companyLogoPreviewViewModel.Text = TextLocalization.GetLocalizedText("settings.user.no_logo");
                _companyLogoResetButtonViewModel.Visibility = VisibilityStates.Collapsed;
                _companyLogoImageViewModel.Visibility = VisibilityStates.Collapsed;
            }
            else
            {
                _companyLogoPreviewViewModel.Text = TextLocalization.GetLocalizedText("settings.user.current_logo", Model.GetCompanyLogoFileName());

                _companyLogoImageViewModel.NotifySourceChanged();

                _companyLogoResetButtonViewModel.Visibility = VisibilityStates.Visible;
                _companyLogoImageViewModel.Visibility = VisibilityStates.Visible;
            }
        }
    }
}
