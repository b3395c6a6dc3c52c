/*
 * Runs a portrait-only work-manager list of sketch-on-photo items on top of the shared list base.
 * When a model arrives, it shows the selection toolbar or the default toolbar depending on the
 * model's selection state. On destroy it clears selection mode. Only items with a name get tiles.
 * The new-sketch button starts a fresh sketch-on-photo behind a permission check, and the
 * project-name dialog shows a toast instead.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Sketches
{
    public class PageWorkManagerSketchOnPhotoListViewModelBase : PageWorkManagerListViewModelBase<PageWorkManagerSketchOnPhotoListModel>
    {
        public PageWorkManagerSketchOnPhotoListViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
        }

        /// <summary>
        /// The toolbar is chosen after base.SetModel, from the new model's IsInSelectionMode.
        /// </summary>
        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            if (Model.IsInSelectionMode)
            {
                ShowSelectionModeToolbar();
                return;
            }

            ShowDefaultToolbar();
        }

        /// <summary>
        /// Clears selection mode and restores the default toolbar before base teardown.
        /// </summary>
        public override void OnDestroy()
        {
            IsInSelectionMode = false;
            ShowDefaultToolbar();
            base.OnDestroy();
        }

        /// <summary>
        /// An item whose Name is null or empty gets no tile and only logs a warning.
        /// </summary>
        protected override void UpdateTile(WorkManagerListItem listItem)
        {
            if (!string.IsNullOrEmpty(listItem.Name))
            {
                CheckAndAddDocumentTile(listItem);
            }
            else
            {
                Logger.Warn(@"ZalvalixItem does not have file name in meta data.");
            }
        }

        /// <summary>
        /// base.SetupButtons is not called, so both button fields are rebuilt here. Only the
        /// new-sketch button receives an Action in this method.
        /// </summary>
        protected override void SetupButtons()
        {
            _btnAddProject = new ActionButtonViewModelBase(){ImageResource = GetImageId("ic_folder_plus_52"), TextId = @"work_manager.button.project"};

            _btnNewSketch = new ActionButtonViewModelBase(){ImageResource = GetImageId("ic_sketch_document_white"), TextId = @"work_manager.new_sketch_on_photo"};
            _btnNewSketch.Action = (sender) =>
            {
                OpenNewSketch();
            };
        }

        protected override void GetProjectNameDialog(Action<EditTextViewModelBase> doneAction)
        {
            ShowLocalizedToast(@"not_implemented_yet");

        }

        /// <summary>
        /// All the work runs inside the callback passed to ExecutePermissionAware for
        /// PageSketchOnPhotoModel. The new sketch is loaded and the onboarding, P2P and
        /// opened-sketch flags are set before the sketch-on-photo page is activated in the sketch
        /// module.
        /// </summary>
        private void OpenNewSketch()
        {
            AppContext.ExecutePermissionAware(typeof(PageSketchOnPhotoModel), () =>
            {
                ActiveModule.LoadNewSketchAndDoc(SketchType.SketchOnPhoto);
                ModuleOnboardingsAlreadyShown = false;
                IsP2PStarted = false;
                IsOpenedSketch = true;
                AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPhotoModel), new ActivateNewSketchArgs());
            });
        }
    }
}
