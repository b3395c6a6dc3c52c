/*
 * View model for one open project's page, titled with the project's name and listing its
 * documents. A toolbar submenu offers four actions on the current project: details, rename, tags
 * and delete. Back navigation is routed by the model's CallerType: AllList goes to the all-items
 * list, ProjectList or Project to the projects list, and anything else to the work manager
 * overview. The toolbar back button, the hardware back press and the post-delete return all use
 * this mapping. SetModel chooses the selection or default toolbar. Building the default toolbar
 * first rewires the buttons: new sketches start from this project, and the add-project button is
 * hidden.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar;
using ToolbarImageTextItem = Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.AppController.Modules.WorkManager;
using Zalvalix.Service.AppController.Validators;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List.Projects
{
    public class PageWorkManagerProjectViewModelBase : PageWorkManagerListViewModelBase<PageWorkManagerProjectModel>
    {
        public ActivateSketchArgs ActivateSketchArgs { get; set; }

        // The open project's page is titled with the project's name (the list type it shares with the projects list reads "Projects").
        public override string Title => Model.CurrentDirectory?.Name;

        public PageWorkManagerProjectViewModelBase()
        {
            PageOrientation = DeviceOrientation.Portrait;
        }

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

        public override bool HandleBackPress(System.Action defaultBackPressAction)
        {
            // A back press first leaves either kind of selection mode. It navigates only when no
            // selection is active. Every path returns true without calling defaultBackPressAction.
            if (Model.IsInSelectionMode || Model.IsInSingleSelectionMode)
            {
                SelectionCancelAction();
            }
            else
            {
                switch (Model.CallerType)
                {
                    case WorkManagerListType.AllList:
                        GoToAll();
                        break;
                    case WorkManagerListType.ProjectList:
                    // ProjectList and Project callers both lead back to the projects list.
                    case WorkManagerListType.Project:
                        GoToProjects();
                        break;
                    default:
                        GoToWorkManagerOverview();
                        break;
                }
            }
            return true;
        }

        protected override ToolbarViewModel SetupDefaultToolbar()
        {
            // SetupButtons runs before SetupToolbar, so the overridden button actions are in place
            // when the default toolbar is returned.
            SetupButtons();
            return SetupToolbar();
        }

        protected ToolbarViewModel SetupToolbar()
        {
            var model = new ToolbarViewModel();
            model.AddLeftItem(CreateBackButton());

            // The edit item, id 0, carries a submenu of four items with ids 0 to 3. Each is bound
            // to a method that acts on Model.CurrentDirectory rather than on selected tiles.
            var editItem = new ToolbarImageTextItem.ToolbarImageTextItemViewModel(0,
                "work_manager.edit",
                GetImageId("ic_edit"));
            editItem.SubItems = new List<IToolbarItemViewModelBase>()
            {
                new ToolbarImageTextItem.ToolbarImageTextItemViewModel(0, "work_manager.project_details",  GetImageId("ic_list_1"))
                {
                    Action = ProjectDetailsAction
                },
                new ToolbarImageTextItem.ToolbarImageTextItemViewModel(1, "work_manager.rename_project",  GetImageId("ic_textcursor"))
                {
                    Action = RenameCurrentProjectAction
                },
                new ToolbarImageTextItem.ToolbarImageTextItemViewModel(2, "work_manager.project_tags",  GetImageId("ic_tags"))
                {
                    Action = EditProjectTagsAction
                },
                new ToolbarImageTextItem.ToolbarImageTextItemViewModel(3, "work_manager.delete_project",  GetImageId("ic_trash"))
                {
                    Action = DeleteCurrentProjectAction
                },
            };
            model.AddRightItem(editItem);

            // Sort and select items follow the edit item on the right side; both are fields set
            // outside this class.
            model.AddRightItem(_sortItem);
            model.AddRightItem(_selectItem);

            return model;
        }

        protected override void SetupButtons()
        {
            base.SetupButtons();

            // Replaces the action assigned by base.SetupButtons, so the new-sketch button starts a
            // sketch from this project.
            _btnNewSketch.Action = (sender) => { ActivateSketchActionFromProject(); };
        }

        protected void GoToProjects()
        {
            // Selection mode is switched off before the projects list page is activated.
            IsInSelectionMode = false;
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectListModel), ActivationArgs.Empty, true);
        }

        protected void GoToAll()
        {
            IsInSelectionMode = false;
            AppContext.TryActivatePage(typeof(PageWorkManagerAllListModel), ActivationArgs.Empty, true);
        }

        protected override void ProjectDetailsAction()
        {
            // Details come from the current project, not from selected tiles, so this works with
            // nothing selected. Project is passed as the caller type.
            Model.UpdateCurrentProjectDetails();
            var args = new WorkManagerProjectArgs(Model.CurrentDirectory, WorkManagerListType.Project);
            AppContext.TryActivatePage(typeof(PageWorkManagerProjectDetailsModel), args, true);
        }

        protected void RenameCurrentProjectAction()
        {
            NotifySendFirebaseEvent("FileSettings_Rename");

            // The dialog starts with the current name, and the validator is built from that same
            // starting text. Done hands the edited view model and Model.CurrentDirectory, read at
            // the moment Done is pressed, to ProjectTextInputDialogDoneAction. Cancel does
            // nothing.
            var vm = new EditTextViewModelBase() { Text = Model.CurrentDirectory.Name };
            var dialog = new DialogEditTextViewModel(() => { ProjectTextInputDialogDoneAction(vm, Model.CurrentDirectory); },
                () => { },
                new FileNameValidator(vm.Text),
                "work_manager.rename.project_title",
                string.Empty,
                "label.common.save",
                "label.common.cancel",
                vm)
            { LockedOrientation = PageOrientation };

            NotifyShowRenameDialog(dialog);
        }

        protected void EditProjectTagsAction()
        {
            // Tags are edited for a one-element list holding the current project, starting from an
            // empty tag list.
            EditItemTags(new List<WorkManagerListItem>() { Model.CurrentDirectory }, new List<TagItem>());
        }

        protected void DeleteCurrentProjectAction()
        {
            NotifySendFirebaseEvent("FileSettings_Delete");

            // The first callback is empty and the second is DeleteCurrentProject. They pair, in
            // that order, with the cancel and confirm labels passed after the title and text keys.
            var dialog = new YesNoDialogViewModel(() => { },
                DeleteCurrentProject,
                "work_manager.delete.project_title",
                "work_manager.delete.project_text",
                "label.common.cancel",
                "label.common.confirm")
            { LockedOrientation = PageOrientation };

            NotifyProjectConfirmationDialog(dialog);
        }

        protected ToolbarImageTextItem.ToolbarImageTextItemViewModel CreateBackButton()
        {
            // The back action is fixed when the toolbar is built, from CallerType at that moment.
            // A later change of CallerType does not affect an existing button.
            var backButton = new ToolbarImageTextItem.ToolbarImageTextItemViewModel(1, "work_manager.back", GetImageId("ic_left"));

            switch (Model.CallerType)
            {
                case WorkManagerListType.AllList:
                    backButton.Action = GoToAll;
                    break;
                case WorkManagerListType.ProjectList:
                case WorkManagerListType.Project:
                    backButton.Action = GoToProjects;
                    break;
                default:
                    backButton.Action = GoToWorkManagerOverview;
                    break;
            }

            return backButton;
        }

        protected override void GetProjectNameDialog(System.Action<EditTextViewModelBase> doneAction)
        {
            ShowLocalizedToast("not_implemented_yet", false);
        }

        private void DeleteCurrentProject()
        {
            // After the model deletes the project, the page navigates away with the same
            // CallerType mapping as the back button.
            Model.DeleteCurrentProject();
            GoBack();
        }

        private void GoBack()
        {
            switch (Model.CallerType)
            {
                case WorkManagerListType.AllList:
                    GoToAll();
                    break;
                case WorkManagerListType.ProjectList:
                case WorkManagerListType.Project:
                    GoToProjects();
                    break;
                default:
                    GoToWorkManagerOverview();
                    break;
            }
        }

        protected override void UpdateTile(WorkManagerListItem listItem)
        {
            // Only document tiles are added here. Unlike the all-items list, no project tile is
            // created and project-referenced files are not skipped.
            if (!string.IsNullOrEmpty(listItem.Name))
            {
                CheckAndAddDocumentTile(listItem, false);
            }
            else
            {
                Logger.Warn("DistoItem does not have file name in meta data.");
            }
        }

        protected override void ChangeButtonVisibility(VisibilityStates state)
        {
            // The add-project button is collapsed whatever state is requested; only the new-sketch
            // button follows the state.
            _btnAddProject.Visibility = VisibilityStates.Collapsed;
            _btnNewSketch.Visibility = state;
        }
    }
}
