/*
 * Contract between the work manager list view model and its subscribers. Change events signal that
 * items should be refreshed, removed, inserted or reloaded, and each dialog event carries the view
 * model of the dialog to show. Callers read Title, Items and BtnAddProject. They set LastPageType,
 * FileLoaderFinished, IsOpenedSketch and StartupAction, and they drive loading through
 * StartUpdateDistoList, WaitForModel and StopFileLoader.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.Jarvis.Shared.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls;
using Zalvalix.Jarvis.Shared.Controls.CustomViews;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;

namespace Zalvalix.Jarvis.Shared.Modules.WorkManager.List;

public interface IWorkManagerListViewModel
{
    /// <summary>
    /// These events pass plain EventArgs, so handlers have to read Items or Title again to see what
    /// changed.
    /// </summary>
    event EventHandler ItemsChanged;
    event EventHandler NameChanged;
    event EventHandler ItemRemoved;
    event EventHandler ItemsReload;
    event EventHandler InsertItem;


    event EventHandler<DialogEditTextViewModel> ShowRenameDialog;
    event EventHandler<DialogEditTextViewModel> ShowCreateProjectDialog;
    event EventHandler<YesNoDialogViewModel> ShowProjectConfirmationDialog;
    event EventHandler<YesNoDialogViewModel> ShowItemsConfirmationDialog;
    event EventHandler<YesNoDialogViewModel> ShowMoveToProjectDialog;
    event EventHandler<DialogTagListViewModel> ShowTagDialog;
    event EventHandler<DialogAddTagViewModel> OnShowAddTagDialog;
    event EventHandler<YesNoDialogViewModel> ShowUpdateUserInfoOnExportDialog;
    string Title { get; }

    ActionButtonViewModelBase BtnAddProject { get; }

    IList<WorkManagerListTile> Items { get; }

    Type LastPageType { get; set; }
    bool FileLoaderFinished { get; set; }
    bool IsOpenedSketch { get; set; }

    Action StartupAction { get; set; }

    void StartUpdateDistoList();
    void WaitForModel();
    void StopFileLoader();
}
