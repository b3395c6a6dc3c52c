/*
 * Backs the user and company details page. SetModel builds five edit fields seeded from the model,
 * plus the company logo button, reset button, preview text and image. SetupBinding then wires each
 * field's text changes to the matching model setter. Focus handling and picking a logo are left to
 * the view through FocusMain and LogoButtonClicked, while the subclass redraws the logo in
 * UpdateCompanyLogo whenever the model raises CompanyLogoChanged. As a modal, the page has a done
 * button and goes back to the sender in ModalArgs; otherwise it has a back button and goes back to
 * the overview. SetModel must run before SetupBinding, which uses the view models SetModel
 * creates.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.User
{
    public abstract class PageSettingsUserViewModelBase : PageViewModel<PageSettingsUserModel>
    {
        #region Private Members
        
        private EditTextViewModelBase _userNameViewModel;
        private EditTextViewModelBase _userEmailViewModel;
        private EditTextViewModelBase _userPositionViewModel;
        private EditTextViewModelBase _companyNameViewModel;
        private EditTextViewModelBase _companyAddressViewModel;
        private TextButtonViewModelBase _companyLogoButtonViewModel;
        /// <summary>
        /// These are protected so that subclasses can reach the logo preview, image and reset
        /// button, for example from UpdateCompanyLogo.
        /// </summary>
        protected TextViewViewModelBase _companyLogoPreviewViewModel;
        protected ImageViewViewModel _companyLogoImageViewModel;
        protected TextButtonViewModelBase _companyLogoResetButtonViewModel;
        
        #endregion

        #region Event
        
        /// <summary>
        /// Raised when the company logo button is tapped. Choosing the image is left to the
        /// subscriber.
        /// </summary>
        public event EventHandler LogoButtonClicked;
        
        /// <summary>
        /// Raised when done is pressed in any of the five edit fields.
        /// </summary>
        public event EventHandler FocusMain;

        #endregion

        #region Interface

        #region Properties

        public EditTextViewModelBase UserNameViewModel => _userNameViewModel;
        public EditTextViewModelBase UserEmailViewModel => _userEmailViewModel;
        public EditTextViewModelBase UserPositionViewModel => _userPositionViewModel;
        public EditTextViewModelBase CompanyNameViewModel => _companyNameViewModel;
        public EditTextViewModelBase CompanyAddressViewModel => _companyAddressViewModel;
        public TextButtonViewModelBase CompanyLogoButtonViewModel => _companyLogoButtonViewModel;
		public TextViewViewModelBase CompanyLogoPreviewViewModel => _companyLogoPreviewViewModel;
        public ImageViewViewModel CompanyLogoImageViewModel => _companyLogoImageViewModel;
        public TextButtonViewModelBase CompanyLogoResetButtonViewModel => _companyLogoResetButtonViewModel;
        #endregion

        #endregion

        #region Constructor

        public PageSettingsUserViewModelBase() { }

        #endregion

        #region Protected
        
        protected abstract ToolbarImageTextItemViewModel GetToolbarDoneButton(int position, string text);
        
        protected abstract ToolbarImageTextItemViewModel GetToolbarBackButton(int position, string text);
        
        /// <summary>
        /// Called at the end of SetModel and again on each CompanyLogoChanged, so it must cope with
        /// repeated calls and with running before SetupBinding.
        /// </summary>
        protected abstract void UpdateCompanyLogo();

        #endregion

        #region Private

        private void SetupToolbar()
        {
            // In modal mode the title takes position 1 on the left and a done button sits on the
            // right at position 0. Otherwise a back button takes position 1 and the title position
            // 2. Both buttons come from subclass factories.
            if (this.Model.IsModal)
            {
                ToolbarViewModel toolbarVm = new ToolbarViewModel();
                toolbarVm.AddLeftItem(new ToolbarTextItemViewModelBase(1,"settings.user"));
                toolbarVm.AddRightItem(this.GetToolbarDoneButton(0,"settings.done"));
                this.Toolbar.SetViewModel(toolbarVm);
            }
            else
            {
                ToolbarViewModel toolbarVm = new ToolbarViewModel();
                toolbarVm.AddLeftItem(this.GetToolbarBackButton(1,"settings.settings"));
                toolbarVm.AddLeftItem(new ToolbarTextItemViewModelBase(2, "settings.user"));
                this.Toolbar.SetViewModel(toolbarVm);
            }
        }

        #endregion

        #region Event Handler

        private void NotifyLogoClicked()
        {
            this.LogoButtonClicked?.Invoke(this, EventArgs.Empty);
        }
        
        /// <summary>
        /// Each handler pushes the field's whole current text to the model, so every TextChanged
        /// rewrites the stored value in full.
        /// </summary>
        private void OnUserNameChanged(object sender, EventArgs e)
        {
            this.Model.SetUserName(_userNameViewModel.Text);
        }
        
        private void OnUserEmailChanged(object sender, EventArgs e)
        {
            this.Model.SetUserEmail(_userEmailViewModel.Text);
        }
        
        private void OnUserPositionChanged(object sender, EventArgs e)
        {
            this.Model.SetUserPosition(_userPositionViewModel.Text);
        }
        
        private void OnCompanyNameChanged(object sender, EventArgs e)
        {
            this.Model.SetCompanyName(_companyNameViewModel.Text);
        }
        
        private void OnCompanyAddressChanged(object sender, EventArgs e)
        {
            this.Model.SetCompanyAddress(_companyAddressViewModel.Text);
        }
        
        private void OnCompanyLogoChanged(object sender, EventArgs e)
        {
            this.UpdateCompanyLogo();
        }
        
        private void OnEditTextDonePressed(object sender, EventArgs e)
        {
            this.NotifyFocusMain();
        }
        
        private void NotifyFocusMain()
        {
            this.FocusMain?.Invoke(this, EventArgs.Empty);
        }
        
        #endregion

        # region Override Interface

        # region ViewModel

        /// <summary>
        /// New edit and button view models are created on every call, so handlers bound earlier
        /// stay on the old instances. ReleaseBinding therefore has to run before a model change and
        /// SetupBinding after it.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            
            // Runs after base.SetModel because it reads Model.IsModal.
            this.SetupToolbar();
            
            // All five fields share the same hint key and turn off the default app background.
            this._userNameViewModel = new EditTextViewModelBase
            {
                Text = this.Model.GetUserName(),
                Hint = this.TextLocalization.GetLocalizedText("settings.user.hint"),
                UseZalvalixAppDefaultBackground = false,
            };
            
            this._userEmailViewModel = new EditTextViewModelBase
            {
                Text = this.Model.GetUserEmail(),
                Hint = this.TextLocalization.GetLocalizedText("settings.user.hint"),
                UseZalvalixAppDefaultBackground = false,
            };

            this._userPositionViewModel = new EditTextViewModelBase()
            {
                Text = this.Model.GetUserPosition(),
                Hint = this.TextLocalization.GetLocalizedText("settings.user.hint"),
                UseZalvalixAppDefaultBackground = false,
            };
            
            this._companyNameViewModel = new EditTextViewModelBase
            {
                Text = this.Model.GetCompanyName(),
                Hint = this.TextLocalization.GetLocalizedText("settings.user.hint"),
                UseZalvalixAppDefaultBackground = false,
            };
            
            this._companyAddressViewModel = new EditTextViewModelBase()
            {
                Text = this.Model.GetCompanyAddress(),
                Hint = this.TextLocalization.GetLocalizedText("settings.user.hint"),
                UseZalvalixAppDefaultBackground = false,
            };
            
            this._companyLogoButtonViewModel = new TextButtonViewModelBase
            {
                Text = this.TextLocalization.GetLocalizedText("settings.user.company_logo_button"),
            };
            
            this._companyLogoResetButtonViewModel = new TextButtonViewModelBase
            {
                Text = this.TextLocalization.GetLocalizedText("settings.user.remove_company_logo_button"),
            };
            
            this._companyLogoPreviewViewModel = new TextViewViewModelBase();
            
            // The image view model receives a delegate to the current model's GetCompanyLogo
            // rather than the image data itself, so the logo is fetched through that delegate
            // instead of being copied here.
            this._companyLogoImageViewModel =
                new ImageViewViewModel(
                    new ImageViewViewModel.GetImageData(this.Model.GetCompanyLogo));
            
            // Called last, so the subclass finds every field already created.
            this.UpdateCompanyLogo();
        }

        # endregion

        public override void SetupBinding()
        {
            base.SetupBinding();

            // The fields exist only after SetModel, so nothing is bound when there is no model.
            if (this.Model != null)
            {
                this._userNameViewModel.TextChanged += OnUserNameChanged;
                this._userEmailViewModel.TextChanged += OnUserEmailChanged;
                this._userPositionViewModel.TextChanged += OnUserPositionChanged;
                this._companyNameViewModel.TextChanged += OnCompanyNameChanged;
                this._companyAddressViewModel.TextChanged += OnCompanyAddressChanged;
                // Button actions are assigned rather than added, so a repeated setup replaces them
                // instead of stacking them.
                this._companyLogoButtonViewModel.Action = (o) => this.NotifyLogoClicked();
                this.Model.CompanyLogoChanged += OnCompanyLogoChanged;
                this._userNameViewModel.DonePressed += OnEditTextDonePressed;
                this._userEmailViewModel.DonePressed += OnEditTextDonePressed;
                this._userPositionViewModel.DonePressed += OnEditTextDonePressed;
                this._companyNameViewModel.DonePressed += OnEditTextDonePressed;
                this._companyAddressViewModel.DonePressed += OnEditTextDonePressed;
                this._companyLogoResetButtonViewModel.Action = (o) => this.Model.ResetCompanyLogo();
            }
        }
        
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            // A modal page goes back to the sender module and page in ModalArgs and hands the same
            // ModalArgs back to it. Otherwise the overview opens with empty args. Both paths
            // return true, and defaultBackPressAction is never called here.
            if (this.Model.IsModal)
            {
                this.AppContext.TryActivateModulePage(this.Model.ModalArgs.Sender.Module.GetType(), this.Model.ModalArgs.Sender.Page.GetType(), this.Model.ModalArgs);
            }
            else
            {
                this.AppContext.TryActivatePage(typeof(PageJarvisSettingsOverviewModel),
                    DataModel.ApplicationManagement.ApplicationData.ActivationArgs.Empty, true);
            }
            return true;
        }

        /// <summary>
        /// Removes each event handler that SetupBinding added. The two button actions are assigned
        /// delegates, so they are left as they are.
        /// </summary>
        public override void ReleaseBinding()
        {
            if (this.Model != null)
            {
                this._userNameViewModel.TextChanged -= OnUserNameChanged;
                this._userEmailViewModel.TextChanged -= OnUserEmailChanged;
                this._userPositionViewModel.TextChanged -= OnUserPositionChanged;
                this._companyNameViewModel.TextChanged -= OnCompanyNameChanged;
                this._companyAddressViewModel.TextChanged -= OnCompanyAddressChanged;
                this.Model.CompanyLogoChanged -= OnCompanyLogoChanged;
                this._userNameViewModel.DonePressed -= OnEditTextDonePressed;
                this._userEmailViewModel.DonePressed -= OnEditTextDonePressed;
                this._userPositionViewModel.DonePressed -= OnEditTextDonePressed;
                this._companyNameViewModel.DonePressed -= OnEditTextDonePressed;
                this._companyAddressViewModel.DonePressed -= OnEditTextDonePressed;
            }
            base.ReleaseBinding();
        }

        #endregion
    }
}
