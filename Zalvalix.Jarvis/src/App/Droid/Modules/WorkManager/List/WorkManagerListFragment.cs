/*
 * Shows a view model's work manager items in a two-column grid and turns the view model's events
 * into adapter updates and dialogs. The handlers are attached in OnResume and detached in OnPause,
 * so the list reacts only while the fragment is resumed. On resume, the adapter and Items are
 * cleared and reloaded on a background task when the view model reports another last page, an
 * unfinished file loader or an opened sketch. Events raised off the UI thread are posted to it,
 * and the raising thread blocks on a ManualResetEvent until the adapter has changed, so the view
 * model never runs ahead of the list.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.ApplicationManagement.Module.WorkManager;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Jarvis.App.Droid.Base.Adapters;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.AddTagDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditTextDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.TagListDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;
using Zalvalix.Jarvis.Shared.Modules.WorkManager.List;

namespace Zalvalix.Jarvis.App.Droid.Modules.WorkManager.List
{
    /// <summary>
    /// The view model must be both a PageViewModel and an IWorkManagerListViewModel, so concrete
    /// fragments share this list and dialog handling.
    /// </summary>
    public abstract class WorkManagerListFragment<TViewModel> : PageFragment<TViewModel>
        where TViewModel : Base.ViewModels.PageViewModel, IWorkManagerListViewModel
    {
        /// <summary>
        /// Created in SetupList during OnFragmentViewCreated; every handler and OnResume use it, so
        /// they rely on the view having been created first.
        /// </summary>
        protected WorkManagerListAdapter _adapter;
        protected TextView _title;
        protected RecyclerView _recyclerView;
        /// <summary>
        /// Kept so OnInsertItem can read the first visible position before an insert.
        /// </summary>
        private GridLayoutManager _layoutManager;
        private Type _lastPage;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_project_list, container, false);
        }

        protected override void OnFragmentViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            base.OnFragmentViewCreated(view, savedInstanceState);
            SetupList(view);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Attaching before the startup action and the reload below lets events raised by them
            // reach these handlers.
            ViewModel.NameChanged += OnNameChanged;
            ViewModel.ItemRemoved += OnItemRemoved;
            ViewModel.ItemsReload += OnReloadAll;
            ViewModel.InsertItem += OnInsertItem;
            ViewModel.ItemsChanged += OnItemsChanged;
            ViewModel.ShowRenameDialog += OnShowRenameDialog;
            ViewModel.ShowCreateProjectDialog += OnShowCreateProjectDialog;
            ViewModel.ShowProjectConfirmationDialog += OnShowProjectConfirmationDialog;
            ViewModel.ShowItemsConfirmationDialog += OnShowItemsConfirmationDialog;
            ViewModel.ShowMoveToProjectDialog += OnShowMoveToProjectDialog;
            ViewModel.ShowTagDialog += OnShowTagListDialog;
            ViewModel.OnShowAddTagDialog += OnShowAddTagDialog;
            ViewModel.ShowUpdateUserInfoOnExportDialog += OnShowUpadteUserInfoOnExportDialog;

            // The action is cleared before it runs, so it is consumed by a single resume.
            if (ViewModel.StartupAction is {} action)
            {
                ViewModel.StartupAction = null;
                action();
            }

            _lastPage = ViewModel.LastPageType;
            var t = GetType();
            // The list is rebuilt when the view model last showed another page type, when the file
            // loader did not finish, or when a sketch was opened; otherwise the existing items
            // stay.
            if (_lastPage != t || !ViewModel.FileLoaderFinished || ViewModel.IsOpenedSketch)
            {
                _adapter.Clear();
                ViewModel.Items.Clear();
                ViewModel.IsOpenedSketch = false;
                // WaitForModel blocks, so it runs off the UI thread; the title is set only after
                // the model is ready, and the list update starts last.
                Task.Factory.StartNew(() =>
                {
                    ViewModel.WaitForModel();
                    TitleChanged();
                    ViewModel.StartUpdateDistoList();
                });
            }
        }

        protected void TitleChanged()
        {
            // Skips the update when the title view is missing or the view model has no title yet,
            // keeping the previous text.
            if (_title != null
                && !string.IsNullOrEmpty(ViewModel.Title))
            {
                Activity.RunOnUiThread(() =>
                {
                    _title.Text = ViewModel.Title;
                });
            }
        }

        public override void OnPause()
        {
            _lastPage = GetType();
            // Stops the loader started in OnResume, then detaches all thirteen handlers attached
            // there.
            ViewModel.StopFileLoader();
            ViewModel.NameChanged -= OnNameChanged;
            ViewModel.ItemRemoved -= OnItemRemoved;
            ViewModel.ItemsReload -= OnReloadAll;
            ViewModel.InsertItem -= OnInsertItem;
            ViewModel.ItemsChanged -= OnItemsChanged;
            ViewModel.ShowRenameDialog -= OnShowRenameDialog;
            ViewModel.ShowCreateProjectDialog -= OnShowCreateProjectDialog;
            ViewModel.ShowProjectConfirmationDialog -= OnShowProjectConfirmationDialog;
            ViewModel.ShowItemsConfirmationDialog -= OnShowItemsConfirmationDialog;
            ViewModel.ShowMoveToProjectDialog -= OnShowMoveToProjectDialog;
            ViewModel.ShowUpdateUserInfoOnExportDialog -= OnShowUpadteUserInfoOnExportDialog;
            ViewModel.ShowTagDialog -= OnShowTagListDialog;
            ViewModel.OnShowAddTagDialog -= OnShowAddTagDialog;
            base.OnPause();
        }

        protected void SetupList(View view)
        {
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.rvProjects);

            // Two columns per row.
            _layoutManager = new GridLayoutManager(Activity, 2);

            _adapter = new WorkManagerListAdapter();

            _recyclerView.HasFixedSize = true;
            _recyclerView.SetLayoutManager(_layoutManager);
            _recyclerView.SetAdapter(_adapter);

            // Remove item animation
            _recyclerView.SetItemAnimator(null);
        }

        /// <summary>
        /// Clears only the adapter; ViewModel.Items is left as it is.
        /// </summary>
        protected void OnReloadAll(object sender, EventArgs e)
        {
            _adapter.Clear();
        }

        protected void OnItemsChanged(object sender, EventArgs e)
        {
            UpdateUi();
        }

        protected void OnNameChanged(object sender, EventArgs eventArgs)
        {
            _adapter.NotifyDataSetChanged();
        }

        protected void OnItemRemoved(object sender, EventArgs e)
        {
            // Other event args are ignored without logging.
            if (e is WorkManagerItemRemovedEventArgs args)
            {
                // On the UI thread the adapter is changed directly; posting and waiting there
                // would block the thread that has to run the post.
                if (((DistoApplication)Context.ApplicationContext!).UiThreadId == Environment.CurrentManagedThreadId)
                {
                    _adapter.RemoveItem(args.Id);
                }
                else
                {
                    // The caller waits until the removal is done, so its next event sees an
                    // adapter without the item.
                    var finished = new ManualResetEvent(false);
                    Activity.RunOnUiThread(() =>
                    {
                        _adapter.RemoveItem(args.Id);
                        finished.Set();
                    });
                    finished.WaitOne();
                }
            }
        }

        protected void UpdateUi()
        {
            if (((DistoApplication)Context.ApplicationContext!).UiThreadId == Environment.CurrentManagedThreadId)
            {
                InsertIntoAdapter();
            }
            else
            {
                var finished = new ManualResetEvent(false);

                Activity.RunOnUiThread(() =>
                {
                    InsertIntoAdapter();
                    finished.Set();
                });

                finished.WaitOne();
            }
        }

        private void InsertIntoAdapter()
        {
            // Always inserts the last entry of Items, so the view model must append before raising
            // ItemsChanged and Items must not be empty; with 5 items the index is 4.
            var indexToInsert = ViewModel.Items.Count - 1;
            _adapter.InsertItem(indexToInsert, ViewModel.Items[indexToInsert]);
        }

        protected void OnInsertItem(object sender, EventArgs e)
        {
            if (e is AddItemEventArgs addItemEventArgs)
            {
                // Unlike UpdateUi, this always posts to the UI thread and waits for the insert to
                // finish.
                var finished = new ManualResetEvent(false);
                Activity.RunOnUiThread(() =>
                {
                    try
                    {
                        // The first visible position and its pixel offset are captured before the
                        // insert so the view can be restored afterwards.
                        var previousFirstVisibleItem = _layoutManager.FindFirstVisibleItemPosition();
                        // The top offset is the first child's top minus the padding; a child at 40
                        // px with 16 px top padding gives 24.
                        var topView = _recyclerView.GetChildAt(0);
                        var topOffset = (topView == null)
                            ? 0
                            : topView.Top - _recyclerView.PaddingTop;

                        // The position comes from the event args and must be a valid index into
                        // ViewModel.Items.
                        var insertIndex = addItemEventArgs.ItemPositon;
                        _adapter.InsertItem(insertIndex, ViewModel.Items[insertIndex]);
                        // FindFirstVisibleItemPosition returns -1 when nothing is visible, and
                        // then no scroll restore is done.
                        if (previousFirstVisibleItem != -1)
                        {
                            _layoutManager
                                .ScrollToPositionWithOffset(previousFirstVisibleItem, topOffset);
                        }

                        finished.Set();
                    }
                    catch (Exception ex)
                    {
                        // The event is also set on failure, so the thread waiting in WaitOne is
                        // never left blocked.
                        Logger.Error("Failed to update recycler view", ex);
                        finished.Set();
                    }
                });
                finished.WaitOne();
            }
            else
            {
                Logger.Warn("No add Item Args");
            }
        }

        private void OnShowUpadteUserInfoOnExportDialog(object sender, YesNoDialogViewModel vm) { ShowYesNoDialog(vm); }

        private void OnShowTagListDialog(object sender, DialogTagListViewModel vm)
        {
            // A visible tag list dialog is dismissed and replaced by one for the new view model.
            if (AppContext.IsDialogVisible("dialog.tag_list"))
            {
                AppContext.GetDialogViewModel("dialog.tag_list").DismissDialog();
            }
            CustomDialogFragment.NewInstance<TagListDialog, DialogTagListViewModel>(vm)
                .Show(FragmentManager, "dialog.tag_list");
        }

        private void OnShowAddTagDialog(object sender, DialogAddTagViewModel vm)
        {
            if (!AppContext.IsDialogVisible("dialog.add_tag"))
            {
                CustomDialogFragment.NewInstance<AddTagDialog, DialogAddTagViewModel>(vm)
                    .Show(FragmentManager, "dialog.tag_list");
            }
        }

        private void OnShowCreateProjectDialog(object sender, DialogEditTextViewModel vm)
        {
            // Create and rename share the "dialog.edit_text" tag, so only one of them can be open
            // at a time and a second request is dropped.
            if (!AppContext.IsDialogVisible("dialog.edit_text"))
            {
                CustomDialogFragment.NewInstance<EditTextDialog, DialogEditTextViewModel>(vm)
                    .Show(FragmentManager, "dialog.edit_text");
            }
        }

        private void OnShowRenameDialog(object sender, DialogEditTextViewModel vm)
        {
            if (!AppContext.IsDialogVisible("dialog.edit_text"))
            {
                CustomDialogFragment.NewInstance<EditTextDialog, DialogEditTextViewModel>(vm)
                    .Show(FragmentManager, "dialog.edit_text");
            }
        }

        private void OnShowItemsConfirmationDialog(object sender, YesNoDialogViewModel vm)
        {
            ShowYesNoDialog(vm);
        }

        private void OnShowProjectConfirmationDialog(object sender, YesNoDialogViewModel vm)
        {
            ShowYesNoDialog(vm);
        }

        private void OnShowMoveToProjectDialog(object sender, YesNoDialogViewModel vm)
        {
            ShowYesNoDialog(vm);
        }
    }
}
