/*
 * Shared base for sketch screens that ties a sketch view and a sketch view model to the fragment
 * life cycle. OnStart resumes the sketch view and keeps the screen on, and OnStop undoes both in
 * reverse order. SetupBinding subscribes a handler to each dialog request event of the view model,
 * and ReleaseBinding removes the same set. Each handler funnels into ShowDialog, which creates the
 * dialog fragment with the request's view model and shows it through the fragment manager on the
 * UI thread.
 */
using System;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.AddTagDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditMeasurementDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditTextDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.PropertyDialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.TagListDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.Tags;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules
{
    /// <summary>
    /// Base of the sketch-on-plan and sketch-on-photo screens: keeps the sketch view running while
    /// the fragment is visible and shows the dialogs the sketch view model asks for. A dialog
    /// already visible under the same tag is not opened twice.
    /// </summary>
    public abstract class JarvisSketchFragment<TViewModel, TModel> : PageFragment<TViewModel>
        where TViewModel : PageJarvisSketchViewModelBase<TModel>
        where TModel : PageJarvisSketchModel
    {
        /// <summary>
        /// Supplied by the subclass; it may be null, in which case the start and stop steps skip
        /// it.
        /// </summary>
        protected abstract MultiCompositeView SketchView { get; }

        public override void OnStart()
        {
            base.OnStart();
            SketchView?.OnResume();
            Activity?.Window?.AddFlags(WindowManagerFlags.KeepScreenOn);
        }

        public override void OnStop()
        {
            // Stop reverses start: the screen may sleep again before the sketch view pauses.
            Activity?.Window?.ClearFlags(WindowManagerFlags.KeepScreenOn);
            SketchView?.OnPause();
            base.OnStop();
        }

        /// <summary>
        /// Several events share OnShowYesNoDialog. ReleaseBinding must remove exactly the pairs
        /// added here, or the view model's events keep a reference to this fragment.
        /// </summary>
        protected override void SetupBinding()
        {
            ViewModel.ShowLinePropertyDialog += OnShowLinePropertyDialog;
            ViewModel.ShowPointPropertyDialog += OnShowPointPropertyDialog;
            ViewModel.ShowEnterUserInfoDialog += OnShowYesNoDialog;
            ViewModel.ShowEditTextDialog += OnShowEditTextDialog;
            ViewModel.ShowEditMeasurementDialog += OnShowEditMeasurementDialog;
            ViewModel.ShowTagListDialog += OnShowTagListDialog;
            ViewModel.OnShowAddTagDialog += OnShowAddTagDialog;
            ViewModel.OnOverwriteLineValueEvent += OnShowYesNoDialog;
            ViewModel.AreaOrVolumeReceivedEvent += OnShowYesNoDialog;
            ViewModel.ShowCannotOverwriteP2PLineDialogEvent += OnShowMessageDialog;
            ViewModel.ShowYesNoDialog += OnShowYesNoDialog;
            ViewModel.DeviceDisconnectedEvent += OnDeviceDisconnected;
        }

        protected override void ReleaseBinding()
        {
            ViewModel.ShowLinePropertyDialog -= OnShowLinePropertyDialog;
            ViewModel.ShowPointPropertyDialog -= OnShowPointPropertyDialog;
            ViewModel.ShowEnterUserInfoDialog -= OnShowYesNoDialog;
            ViewModel.ShowEditTextDialog -= OnShowEditTextDialog;
            ViewModel.ShowEditMeasurementDialog -= OnShowEditMeasurementDialog;
            ViewModel.ShowTagListDialog -= OnShowTagListDialog;
            ViewModel.OnShowAddTagDialog -= OnShowAddTagDialog;
            ViewModel.OnOverwriteLineValueEvent -= OnShowYesNoDialog;
            ViewModel.AreaOrVolumeReceivedEvent -= OnShowYesNoDialog;
            ViewModel.ShowCannotOverwriteP2PLineDialogEvent -= OnShowMessageDialog;
            ViewModel.ShowYesNoDialog -= OnShowYesNoDialog;
            ViewModel.DeviceDisconnectedEvent -= OnDeviceDisconnected;
        }

        /// <summary>
        /// Shows the dialog on the UI thread unless one is already visible under the tag.
        /// </summary>
        protected void ShowDialog<TDialog, TDialogViewModel>(TDialogViewModel vm, string tag)
            where TDialog : CustomDialogFragment<TDialogViewModel>, new()
            where TDialogViewModel : DialogViewModel
        {
            // Nothing is shown when the fragment has no activity. The checks run inside the posted
            // action, so they see the state at the time it runs on the UI thread rather than when
            // the event was raised.
            Activity?.RunOnUiThread(() =>
            {
                // A null request, a fragment with no fragment manager, or a dialog already visible
                // under the tag drops the request silently.
                if (vm == null || FragmentManager == null || AppContext.IsDialogVisible(tag))
                {
                    return;
                }

                // NewInstance builds the dialog type for the given view model; the tag passed to
                // Show is the same string IsDialogVisible was asked about.
                CustomDialogFragment.NewInstance<TDialog, TDialogViewModel>(vm).Show(FragmentManager, tag);
            });
        }

        /// <summary>
        /// Four view model events feed this handler and all use YesNoDialog.Name, so while a yes/no
        /// dialog counts as visible under that tag, a request from any of the four is dropped.
        /// </summary>
        protected void OnShowYesNoDialog(object sender, YesNoDialogViewModel vm)
        {
            ShowDialog<YesNoDialog, YesNoDialogViewModel>(vm, YesNoDialog.Name);
        }

        protected void OnShowMessageDialog(object sender, MessageDialogViewModel vm)
        {
            ShowDialog<MessageDialog, MessageDialogViewModel>(vm, MessageDialog.Name);
        }

        private void OnShowLinePropertyDialog(object sender, DialogLinePropertyViewModel vm)
        {
            ShowDialog<LinePropertyDialog, DialogLinePropertyViewModel>(vm, LinePropertyDialog.Name);
        }

        private void OnShowPointPropertyDialog(object sender, DialogPointPropertyViewModel vm)
        {
            ShowDialog<PointPropertyDialog, DialogPointPropertyViewModel>(vm, PointPropertyDialog.Name);
        }

        protected void OnShowEditTextDialog(object sender, DialogEditTextViewModel vm)
        {
            ShowDialog<EditTextDialog, DialogEditTextViewModel>(vm, EditTextDialog.Name);
        }

        protected void OnShowEditMeasurementDialog(object sender, DialogEditMeasurementViewModel vm)
        {
            ShowDialog<EditMeasurementDialog, DialogEditMeasurementViewModel>(vm, EditMeasurementDialog.Name);
        }

        private void OnShowTagListDialog(object sender, DialogTagListViewModel vm)
        {
            ShowDialog<TagListDialog, DialogTagListViewModel>(vm, TagListDialog.Name);
        }

        private void OnShowAddTagDialog(object sender, DialogAddTagViewModel vm)
        {
            ShowDialog<AddTagDialog, DialogAddTagViewModel>(vm, AddTagDialog.Name);
        }

        /// <summary>
        /// A new message view model is built for each event from three text keys. It shares
        /// MessageDialog.Name with the cannot-overwrite message, so it is dropped while that one is
        /// visible under the tag.
        /// </summary>
        private void OnDeviceDisconnected(object sender, EventArgs e)
        {
            // Like the P2P screens: the user is told the meter is gone; the sketch stays open.
            ShowDialog<MessageDialog, MessageDialogViewModel>(
                new MessageDialogViewModel("dialog.device_disconnected", "dialog.connection_lost", "dialog.ok"),
                MessageDialog.Name);
        }
    }
}
