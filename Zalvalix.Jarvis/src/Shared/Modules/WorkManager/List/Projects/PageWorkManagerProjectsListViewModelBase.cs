/*
 * View model for the projects list, which also acts as a modal picker for the target project when
 * moving items. SetupToolbars runs on both SetModel and OnResume and picks one of four toolbars.
 * In modal mode it shows a move-to-project toolbar for single selection, or a cancel/confirm
 * toolbar otherwise. Outside modal mode it shows the selection toolbar or the default one.
 * Confirming moves the model's selected items into the one selected project, then navigates to the
 * page named by CallerType; cancelling navigates the same way. The add-project button creates a
 * project, then either opens it or, in single selection mode, goes on to the move dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using ToolbarImageTextItem = Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Modules.WorkManager.Base;
using Zalvalix.Service.AppController.Validators;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects
{
    public class PageWorkManagerProjectsListViewModelBase : PageWorkManagerListViewModelBase<PageWorkManagerProjectListModel>
    {
        /// <summary>
        /// Both toolbars are rebuilt by SetupToolbars each time it runs in modal mode, then shown
        /// from these fields.
        /// </summary>
        private ToolbarViewModel _moveItemsProjectSelectionModeToolbar;
        private ToolbarViewModel _moveItemToProjectToolbar;

        public PageWorkManagerProjectsListViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
        }

        public override void OnResume()
        {
            base.OnResume();

            SetupToolbars();
        }

        public override void SetModel(IPageModel model)
        {
            base.SetModel(model);

            SetupToolbars();
        }

        private void SetupToolbars()
        {
            // The modal check comes first, so a modal picker shows its own toolbar even when
            // selection mode is also set.
            if (Model.IsModal)
            {
                if (Model.IsInSingleSelectionMode)
                {
                    // Each Setup call stores a new toolbar in its field before the matching Show
                    // call hands that field to Toolbar. Calling Show alone would set whatever the
                    // field held before, possibly null.
                    SetupMoveItemToProjectToolbar();
                    ShowMoveItemToProjectToolbar();
                }
                else
                {
                    SetupMoveItemsTargetProjectSelectionModeToolbar();
                    ShowMoveItemsTargetProjectSelectionModeToolbar();
                }

                return;
            }

            if (Model.IsInSelectionMode)
            {
                ShowSelectionModeToolbar();
                return;
            }

            ShowDefaultToolbar();
        }

        protected override ToolbarViewModel SetupSelectionModeToolbar()
        {
            // The inherited selection toolbar is reused, with its share and move-to-project items
            // collapsed.
            var model = base.SetupSelectionModeToolbar();

            _shareItem.Visibility = VisibilityStates.Collapsed;
            _moveToProjectItem.Visibility = VisibilityStates.Collapsed;

            return model;
        }

        protected override void ProjectDetailsAction()
        {
            // SelectedTiles is rebuilt from Items, and only a single selection opens details.
            // ProjectList is passed as the caller type.
            SelectedTiles = Items.Where(item => item.IsSelected).ToList();
            if (SelectedTiles.Count == 1)
            {
                var tile = SelectedTiles.First().Item;

                NotifySendFirebaseEvent("FileSettings_ProjectDetail");

                Model.UpdateProjectDetails(tile);

                ShowProjectDetailsPage(tile, WorkManagerListType.ProjectList);
            }
        }

        public override void OnDestroy()
        {
            SelectionCancelAction();
            base.OnDestroy();
        }

        public override bool HandleBackPress(System.Action defaultBackPressAction)
        {
            // A back press is handled in priority order: modal mode cancels the target picking and
            // navigates to the caller, then an active selection is cancelled, and only otherwise
            // does it go to the overview. Every path returns true.
            if (Model.IsModal)
            {
                CancelProjectSelectionAction();
            }
            else if (Model.IsInSelectionMode || Model.IsInSingleSelectionMode)
            {
                SelectionCancelAction();
            }
            else
            {
                GoToWorkManagerOverview();
            }

            return true;
        }

        private void SetupMoveItemsTargetProjectSelectionModeToolbar()
        {
            var toolbarModel = new ToolbarViewModel();
            // Cancel sits on the left at position 1, the projects title in the center, and confirm
            // on the right at position 0.
            toolbarModel.AddLeftItem(GetCancelToolbarButton(1, "common.label.cancel"));
            toolbarModel.AddCenterItem(new ToolbarTextItemViewModelBase(0, "work_manager.projects"));
            toolbarModel.AddRightItem(GetConfirmToolbarButton(0, "common.label.confirm"));

            _moveItemsProjectSelectionModeToolbar = toolbarModel;
        }

        protected ToolbarImageTextItem.ToolbarImageTextItemViewModel GetCancelToolbarButton(int position, string text)
        {
            return new ToolbarImageTextItem.ToolbarImageTextItemViewModel(position, text, GetImageId("ic_delete"))
            {
                Action = CancelProjectSelectionAction
            };
        }

        protected ToolbarImageTextItem.ToolbarImageTextItemViewModel GetConfirmToolbarButton(int position, string text)
        {
            return new ToolbarImageTextItem.ToolbarImageTextItemViewModel(position, text, GetImageId("ic_ok"))
            {
                Action = () => Task.Factory.StartNew(ConfirmSelectedProjectAction)
            };
        }

        protected override void GetProjectNameDialog(System.Action<EditTextViewModelBase> doneAction)
        {
            // The helper builds the name dialog. doneAction decides what happens with the entered
            // name, either CreateAndSwitchToProject or CreateAndMoveToProject.
            var vm = WorkManagerDialogHelper.CreateNewProjectDialogViewModel(AppContext, doneAction);
            vm.LockedOrientation = PageOrientation;
            NotifyShowCreateProjectDialog(vm);
        }

        protected void CreateAndSwitchToProject(EditTextViewModelBase viewModel)
        {
            Model.CreateProject(viewModel.Text);

            // Model.CurrentDirectory is read after CreateProject and passed as the project to
            // open, with Project as the list type.
            var args = new WorkManagerProjectArgs(Model.CurrentDirectory, WorkManagerListType.Project);
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectModel), args, true);
        }

        protected void CreateAndMoveToProject(EditTextViewModelBase viewModel)
        {
            Model.CreateProject(viewModel.Text);
            // In this path the new project is not opened. It goes to the move dialog with list
            // type Move.
            ShowMoveProjectDialog(Model.CurrentDirectory, WorkManagerListType.Move);
        }

        protected void CancelProjectSelection(WorkManagerListTile selectedProject)
        {
            // Navigation back to the page that opened the picker, chosen by CallerType. A Project
            // caller reopens Model.PreviousProject with Model.CurrentType. SketchPage and
            // SketchOnPhotoPage reactivate pages inside the sketch module. Any caller type not
            // listed, including ProjectList, returns without navigating.
            switch (Model.CallerType)
            {
                default:
                    return;
                case WorkManagerListType.AllList:
                    AppContext.TryActivatePage(typeof(PageWorkManagerAllListModel), ActivationArgs.Empty, true);
                    break;
                case WorkManagerListType.Sketch:
                    AppContext.TryActivatePage(typeof(PageJarvisWorkManagerSketchesListModel), ActivationArgs.Empty, true);
                    break;
                case WorkManagerListType.Project:
                    var workManagerArgs = new WorkManagerProjectArgs(Model.PreviousProject, Model.CurrentType);
                    AppContext.TryActivatePage(typeof(PageWorkManagerProjectModel), workManagerArgs, true);
                    break;
                case WorkManagerListType.SketchPage:
                    AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPlanModel), ActivationArgs.Empty);
                    break;
                case WorkManagerListType.SketchOnPhotoScenes:
                    AppContext.TryActivatePage(typeof(PageWorkManagerSketchOnPhotoListModel), ActivationArgs.Empty, true);
                    break;
                case WorkManagerListType.SketchOnPhotoPage:
                    AppContext.TryActivateModulePage(typeof(ModuleJarvisSketchModel), typeof(PageSketchOnPhotoModel), ActivationArgs.Empty);
                    break;
            }
        }

        protected override void SetupButtons()
        {
            base.SetupButtons();
            _btnAddProject.Visibility = VisibilityStates.Visible;

            // The add-project action is chosen once, from IsInSingleSelectionMode at setup time.
            // Single selection creates the project and then moves into it; otherwise it creates
            // the project and opens it.
            if (Model.IsInSingleSelectionMode)
            {
                _btnAddProject.Action = (sender) => { GetProjectNameDialog(CreateAndMoveToProject); };
            }
            else
            {
                _btnAddProject.Action = (sender) => { GetProjectNameDialog(CreateAndSwitchToProject); };
            }
        }

        private void SetupMoveItemToProjectToolbar()
        {
            // This toolbar hides the menu button and swaps the usual sides: a full-width title on
            // the left and cancel on the right.
            var toolbar = new ToolbarViewModel()
            {
                ShowMenuButton = false
            };

            toolbar.AddRightItem(GetCancelToolbarButton(1, "common.label.cancel"));
            toolbar.AddLeftItem(new ToolbarModalTextItemViewModelBase(0, "work_manager.move_to_project") { IsFullWidth = true });

            _moveItemToProjectToolbar = toolbar;
        }

        private void ShowMoveItemsTargetProjectSelectionModeToolbar()
        {
            Toolbar.SetViewModel(_moveItemsProjectSelectionModeToolbar);
        }

        private void ShowMoveItemToProjectToolbar()
        {
            Toolbar.SetViewModel(_moveItemToProjectToolbar);
        }

        protected void CancelProjectSelectionAction()
        {
            // The default toolbar is restored first. The parameterless overload then clears
            // IsInSingleSelectionMode and navigates by CallerType.
            ShowDefaultToolbar();
            CancelProjectSelection();
        }

        protected void ConfirmSelectedProjectAction()
        {
            // Exactly one selected project tile is required. With zero or several selected, only a
            // toast is shown and nothing moves.
            IList<WorkManagerListTile> selectedProject = Items.Where(item => item.IsSelected).ToList();

            if (selectedProject.Count == 1)
            {
                // File list updates are stopped before the move. Model.SelectedItems is copied
                // with ToList, so the move works on a fixed list even if the model's selection
                // changes.
                Model.StopUpdateZalvalixFileList();

                var sourceListItems = Model.SelectedItems.ToList();
                var targetProject = selectedProject[0];
                var notCopiedCount = Model.MoveAllSelectedScenesAndSketches(sourceListItems, targetProject.Item);

                // A positive count of items not copied shows one toast, whatever the count. For
                // example, 1 of 3 not copied gives the same toast as 3 of 3.
                if (notCopiedCount > 0)
                {
                    ShowLocalizedToast("work_manager.move.scenes_already_in_target", false);
                }

                // After the move, the selection toolbar is shown and then the page navigates back
                // to the caller by CallerType.
                ShowSelectionModeToolbar();
                CancelProjectSelection(targetProject);
            }
            else
            {
                ShowLocalizedToast("work_manager.move.multiple_projects", false);
            }
        }

        private void CancelProjectSelection()
        {
            Model.IsInSingleSelectionMode = false;
            CancelProjectSelection(null);
        }

        protected override void UpdateTile(WorkManagerListItem listItem)
        {
            if (!string.IsNullOrEmpty(listItem.Name))
            {
                // Only project tiles are added on this page; items get no document tiles here.
                CheckAndAddProjectTile(listItem);

            }
            else
            {
                Logger.Warn("DistoItem does not have file name in meta data.");
            }
        }
    }
}
