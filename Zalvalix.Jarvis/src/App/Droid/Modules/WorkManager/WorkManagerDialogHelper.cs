/*
 * Builds the view model for a dialog that asks for a new project name, checks it as a file name,
 * and hands the entered text to a callback on confirmation.
 */
using System;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Service.AppController.Validators;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager
{
    public static class WorkManagerDialogHelper
    {
        public static DialogEditTextViewModel CreateNewProjectDialogViewModel(DistoApplication context, Action<EditTextViewModelBase> switchToWorkManager)
        {
            // The confirm action and the dialog capture this same instance, so the callback
            // receives the text the user typed; the cancel action does nothing.
            var editTextViewModel = new EditTextViewModelBase();
            return new DialogEditTextViewModel(
                () => switchToWorkManager(editTextViewModel),
                () => { },
                new FileNameValidator(context.TextLocalization),
                "work_manager.dialog.new_project",
                "work_manager.dialog.projects_list.enter_project_name",
                "work_manager.dialog.create",
                "work_manager.dialog.cancel",
                editTextViewModel);
        }
    }
}
