/*
 * Drives the settings overview page. It owns one text view model per settings entry, fills their
 * text from the page model's preview strings, and turns entry taps into page activations. Most
 * taps open sub-pages with empty activation arguments; unit and language both open the shared
 * selection page with arguments built by the model. Previews are refreshed in two cases: when a
 * model is set, and when the model raises SettingsReset, which SetupBinding subscribes to and
 * ReleaseBinding removes. A reset is confirmed through a yes/no dialog that the view shows when
 * ShowResetDialog fires, and confirming calls the model's ResetToDefaultValues.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.Overview
{
    public abstract class PageSettingsOverviewViewModelBase : PageViewModel<PageJarvisSettingsOverviewModel>
    {
        #region Private Members
        
        /// <summary>
        /// These are created once in the constructor and never replaced, so a view can hold these
        /// instances for the page's whole lifetime. Only their Text changes, in UpdatePreviews.
        /// </summary>
        private readonly TextViewViewModelBase _userPreviewViewModel;
        private readonly TextViewViewModelBase _unitPreviewViewModel;
        private readonly TextViewViewModelBase _drawSettingsPreviewViewModel;
        private readonly TextViewViewModelBase _languagePreviewViewModel;
        private readonly TextViewViewModelBase _sketchPreviewViewModel;
        private readonly TextViewViewModelBase _accessoriesPreviewViewModel;
        private readonly TextViewViewModelBase _sensorsPreviewViewModel;
        private readonly TextViewViewModelBase _regulatoryPreviewViewModel;
        private readonly TextViewViewModelBase _onboardingPreviewViewModel;
        private readonly TextViewViewModelBase _soundsPreviewViewModel;
        
        #endregion
        
        #region Events
        
        /// <summary>
        /// Raised by ShowSettingsReset with the dialog to display. With no subscriber the request
        /// is simply dropped, and no reset happens.
        /// </summary>
        public event EventHandler<YesNoDialogViewModel> ShowResetDialog;
        
        #endregion

        #region Interface
        
        #region Properties

        public TextViewViewModelBase UserPreviewViewModel => _userPreviewViewModel;
        public TextViewViewModelBase UnitPreviewViewModel => _unitPreviewViewModel;
        public TextViewViewModelBase DrawSettingsPreviewViewModel => _drawSettingsPreviewViewModel;
        public TextViewViewModelBase LanguagePreviewViewModel => _languagePreviewViewModel;
        public TextViewViewModelBase SketchPreviewViewModel => _sketchPreviewViewModel;
        public TextViewViewModelBase AccessoriesPreviewViewModel => _accessoriesPreviewViewModel;
        public TextViewViewModelBase SensorsPreviewViewModel => _sensorsPreviewViewModel;
        public TextViewViewModelBase RegulatoryPreviewViewModel => _regulatoryPreviewViewModel;
        public TextViewViewModelBase OnboardingPreviewViewModel => this._onboardingPreviewViewModel;
        public TextViewViewModelBase SoundsPreviewViewModel => this._soundsPreviewViewModel;
        
        #endregion

        #endregion

        #region Constructor
        
        public PageSettingsOverviewViewModelBase()
        {
            this._userPreviewViewModel = new TextViewViewModelBase();
            this._unitPreviewViewModel = new TextViewViewModelBase();
            this._drawSettingsPreviewViewModel = new TextViewViewModelBase();
            this._languagePreviewViewModel = new TextViewViewModelBase();
            this._sketchPreviewViewModel = new TextViewViewModelBase();
            this._accessoriesPreviewViewModel = new TextViewViewModelBase();
            this._sensorsPreviewViewModel = new TextViewViewModelBase();
            this._regulatoryPreviewViewModel = new TextViewViewModelBase();
            this._onboardingPreviewViewModel = new TextViewViewModelBase();
            this._soundsPreviewViewModel = new TextViewViewModelBase();
            
            // The title gets position 2 and the home button position 1, even though the title is
            // added first. Reset is the only right-side item, at position 0.
            ToolbarViewModel toolbarVm = new ToolbarViewModel();
            
            toolbarVm.AddLeftItem(new ToolbarTextItemViewModelBase(2, "settings.settings"));
            toolbarVm.AddRightItem(this.GetToolbarResetButton(0, "settings.reset"));
            toolbarVm.AddLeftItem(this.GetToolbarHomeButton(1, "menu.home"));
            
            this.Toolbar.SetViewModel(toolbarVm);
        }

        /// <summary>
        /// Both toolbar factories are called from the base constructor, before any derived
        /// constructor body runs, so overrides must not rely on state set there.
        /// </summary>
        protected abstract ToolbarImageTextItemViewModel GetToolbarResetButton(int position, string text);
        
        protected abstract ToolbarImageTextItemViewModel GetToolbarHomeButton(int position, string text);
        
        #endregion
        
        #region Interface
        
        /// <summary>
        /// The help settings entry is always shown for the "Alrinor" client; for every other client
        /// it follows the EnableStartScreens flag.
        /// </summary>
        public bool ShouldDisplayHelpSettingsSelection()
        {
            // string.Equals here is ordinal and case-sensitive, so a client named "alrinor" would
            // fall through to EnableStartScreens.
            if (this.ConfigData.ClientName.Equals("Alrinor"))
            {
                return true;
            }
            return this.ConfigData.EnableStartScreens;
        }

        public void ShowUserSelection()
        {
            this.AppContext.TryActivatePage(typeof(PageSettingsUserModel),
                ActivationArgs.Empty, true);
        }
        
        public void ShowUnitSelection()
        {
            // The model builds the unit list from "UnitValue" and true. Unit and language both
            // open the same PageSettingsSelectionModel page, told apart only by the arguments
            // passed.
            SettingsListActivationArgs args = this.Model.GetUnitListActivationArgs("UnitValue", true);
            
            this.AppContext.TryActivatePage(typeof(PageSettingsSelectionModel),
                args, true);
        }
        
        public void ShowLanguageSelection()
        {
            SettingsListActivationArgs args = this.Model.GetLanguageListActivationArgs("LanguageValue");
            
            this.AppContext.TryActivatePage(typeof(PageSettingsSelectionModel),
                args, true);
        }
        
        public void ShowSketchSelection()
        {
            this.AppContext.TryActivatePage(typeof(PageSettingsDrawModel),
                ActivationArgs.Empty, true);
        }
        
        public void ShowAccessoriesSelection()
        {
            this.AppContext.TryActivatePage(typeof(PageSettingsAccessoriesModel),
                ActivationArgs.Empty, true);
        }
        
        public void ShowOnboardingSelection()
        {
            this.AppContext.TryActivatePage(typeof(PageSettingsOnboardingModel),
                ActivationArgs.Empty, true);
        }
        
        public void ShowSoundsSelection()
        {
            this.AppContext.TryActivatePage(typeof(PageSettingsSoundsModel), 
                ActivationArgs.Empty, true);
        }
        
        /// <summary>
        /// base.SetModel runs first so that UpdatePreviews reads the preview strings of the model
        /// just passed in.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            this.UpdatePreviews();
        }
        
        public override void SetupBinding()
        {
            base.SetupBinding();
            // Binding is skipped when there is no model. In that case, finishing a reset will not
            // refresh the previews.
            if (this.Model != null)
            {
                this.Model.SettingsReset += this.OnSettingsResetFinish;
            }
        }
        
        public override void ReleaseBinding()
        {
            // Mirrors SetupBinding, so repeated setup and release cycles do not stack duplicate
            // handlers on the model.
            if (this.Model != null)
            {
                this.Model.SettingsReset -= this.OnSettingsResetFinish;
            }
            base.ReleaseBinding();
        }
        #endregion
        
        #region Helper

        
        private void NotifyShowResetDialog(YesNoDialogViewModel vm)
        {
            this.ShowResetDialog?.Invoke(this, vm);
        }

        protected void ShowSettingsReset()
        {
            // The confirm action is a method group bound to whichever Model instance is current at
            // this moment. The cancel action does nothing, so leaving the dialog changes no
            // setting.
            YesNoDialogViewModel vm = new YesNoDialogViewModel(
                () =>
                {
                    //User selected leave
                },
                Model.ResetToDefaultValues,
            "settings.reset_dialog_title",
            "settings.reset_dialog_message",
            "settings.reset_dialog_cancel_btn",
            "settings.reset_dialog_confirm_btn");
            
            NotifyShowResetDialog(vm);
        }
        
        /// <summary>
        /// A reset changes the values behind every preview, so all of them are read again from the
        /// model.
        /// </summary>
        private void OnSettingsResetFinish(object sender, EventArgs e)
        {
            this.UpdatePreviews();
        }
        
        /// <summary>
        /// Overwrites each listed entry's text with the model's current preview string. It reads
        /// this.Model without a null check, so it needs a model in place.
        /// </summary>
        private void UpdatePreviews()
        {
            _userPreviewViewModel.Text = this.Model.UserPreview;
            _unitPreviewViewModel.Text = this.Model.UnitPreview;
            _drawSettingsPreviewViewModel.Text = this.Model.DrawSettingsPreview;
            _languagePreviewViewModel.Text = this.Model.LanguagePreview;
            _accessoriesPreviewViewModel.Text = this.Model.AccessoriesPreview;
            this._onboardingPreviewViewModel.Text = this.Model.OnboardingPreview;
            this._soundsPreviewViewModel.Text = this.Model.SoundsPreview;
        }

        #endregion
    }
}
