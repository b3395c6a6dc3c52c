/*
 * Portrait-locked view model for the list of all work-manager items. It shows project tiles, and
 * document tiles for files not referenced by a project. When a model is attached it picks the
 * toolbar from the model's selection state, and it opens the details page when exactly one tile is
 * selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Modules.WorkManager.Base;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List.All
{
    public class PageWorkManagerAllListViewModelBase : PageWorkManagerListViewModelBase<IPageWorkManagerListModel>
    {
        public PageWorkManagerAllListViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
        }

        public override void OnDestroy()
        {
            // Any active selection is cancelled before the base class tears the page down.
            SelectionCancelAction();
            base.OnDestroy();
        }

        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);
            // The selection flag is read only after base.SetModel has stored the incoming model,
            // so the toolbar matches the new model: the selection toolbar while selecting, the
            // default toolbar otherwise.
            if (Model.IsInSelectionMode)
            {
                ShowSelectionModeToolbar();
                return;
            }

            ShowDefaultToolbar();
        }

        protected override void UpdateTile(WorkManagerListItem listItem)
        {
            if (!string.IsNullOrEmpty(listItem.Name))
            {
                // Files referenced by a project get no tile of their own here. Each remaining
                // named item is passed to both the project-tile and the document-tile checks, in
                // that order.
                if (listItem.File.ReferencedByProject)
                {
                    return;
                }

                CheckAndAddProjectTile(listItem);
                CheckAndAddDocumentTile(listItem, false);
            }
            else
            {
                // An item with a null or empty name gets no tile and is only logged.
                Logger.Warn("DistoItem does not have file name in meta data.");
            }
        }

        protected override void ProjectDetailsAction()
        {
            // SelectedTiles is rebuilt from the current Items before the count check. With zero or
            // several selected tiles nothing happens.
            SelectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (SelectedTiles.Count == 1)
            {
                var tile = SelectedTiles.First().Item;

                NotifySendFirebaseEvent("FileSettings_ProjectDetail");

                Model.UpdateProjectDetails(tile);

                // AllList is passed as the caller type of the details page.
                ShowProjectDetailsPage(tile, WorkManagerListType.AllList);
            }
        }

        protected override void GetProjectNameDialog(System.Action<EditTextViewModelBase> doneAction)
        {
            ShowLocalizedToast("not_implemented_yet", false);
        }
    }
}
