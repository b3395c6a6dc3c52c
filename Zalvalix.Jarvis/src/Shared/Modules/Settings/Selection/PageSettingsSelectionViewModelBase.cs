/*
 * Backs the shared list-selection page. It exposes the list's size, the text at each position and
 * the selected index straight from the page model. Both the toolbar back button and the system
 * back press send the user back to the page recorded as the opener in the model.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Service.AppController.Modules.Settings;

namespace Zalvalix.Jarvis.Shared.Modules.Settings.Selection
{
    public abstract class PageSettingsSelectionViewModelBase : PageViewModel<PageSettingsSelectionModel>
    {
        #region Properties
        
        /// <summary>
        /// Writes go straight to the model, so picking an item takes effect there with no confirm
        /// step in this class.
        /// </summary>
        public int SelectedIndex
        {
            get => this.Model.SelectedIndex;
            set => this.Model.SelectedIndex = value;
        }

        protected PageSettingsSelectionViewModelBase() { }

        #endregion

        #region Interface
        
        /// <summary>
        /// Always returns true after navigating back, so defaultBackPressAction is never called
        /// here.
        /// </summary>
        public override bool HandleBackPress(Action defaultBackPressAction)
        {
            this.ActivateSenderPage();
            return true;
        }
        
        public int ItemCount => this.Model.ItemCount;
        
        public override void SetModel(IPageModel model)
        {
            // The toolbar is rebuilt on every SetModel because its title comes from the incoming
            // model. The title is read from the parameter and left out when the model is not a
            // PageSettingsSelectionModel.
            ToolbarViewModel toolbarVm = new ToolbarViewModel();
            
            ToolbarImageTextItemViewModel backBtn = new ToolbarImageTextItemViewModel(1, "settings.settings", this.GetBackBtnImage())
            {
                Action = this.ActivateSenderPage,
            };
            toolbarVm.AddLeftItem(backBtn);
            
            if (model is PageSettingsSelectionModel viewModel)
            {
                toolbarVm.AddLeftItem(new ToolbarTextItemViewModelBase(2, viewModel.Title));
            }
            
            this.Toolbar.SetViewModel(toolbarVm);
            
            base.SetModel(model);
        }

        public string TextAtPosition(int position) => this.Model.TextAtPosition(position);
        
        public string GetFirebaseSelectionType() => this.Model.FireBaseId;
        
        #endregion

        #region Helper

        protected abstract int GetBackBtnImage();

        protected void ActivateSenderPage()
        {
            // Returns to the module and page recorded in the model's ActivationPage. It passes
            // SettingsDrawModalArgs when that is set and empty args otherwise.
            this.AppContext.TryActivateModulePage(this.Model.ActivationPage.Module.GetType(), this.Model.ActivationPage.Page.GetType(), this.Model.SettingsDrawModalArgs ?? ActivationArgs.Empty);
        }
        #endregion
    }
}
