/*
 * Inflates the 3D sketch layout and binds its 3D view and three toolbar items to child view models
 * of the page view model. The page view model receives the 3D view's camera. The 3D view is
 * resumed and paused with the fragment's start and stop. Dialog requests raised by the view model
 * are moved to the UI thread and shown as dialog fragments tagged with the dialog's name, unless a
 * dialog with that name is already visible. SetupBinding and ReleaseBinding add and remove the
 * same three handlers.
 */
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditMeasurementDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.ListItemDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.Sketch3D
{
    /// <summary>
    /// 3D view of the sketch with the sketch / 3D / P2P toolbar items and the room height dialogs
    /// its view model asks for. The camera is handed to the model as soon as the view exists, and again when the
    /// page is left.
    /// </summary>
    public class Sketch3DFragment : PageFragment<PageSketch3DViewModelBase>
    {
        /// <summary>
        /// Assigned in OnViewCreated; the lifecycle overrides below check it for null before using
        /// it.
        /// </summary>
        private Sketch3DView _sketch3DView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The view is not attached here (attachToRoot false), because the fragment framework
            // adds the returned view to the container itself.
            return inflater.Inflate(Resource.Layout.module_sketch_3d, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _sketch3DView = view.FindViewById<Sketch3DView>(Resource.Id.sketchView);
            _sketch3DView.SetViewModel(ViewModel.Sketch3DViewModel);
            ViewModel.SetCamera(_sketch3DView.Camera);

            // All three toolbar items are the same control type; which page each one stands for
            // comes only from the child view model it is given.
            view.FindViewById<SketchToolbarItem>(Resource.Id.sketchPage).SetViewModel(ViewModel.ItemSketchViewModel);
            view.FindViewById<SketchToolbarItem>(Resource.Id.measurementsPage).SetViewModel(ViewModel.Item3DViewModel);
            view.FindViewById<SketchToolbarItem>(Resource.Id.sketchP2PPage).SetViewModel(ViewModel.ItemP2PViewModel);
        }

        public override void OnStart()
        {
            base.OnStart();
            // The 3D view runs from OnStart to OnStop rather than from OnResume to OnPause, so it
            // keeps rendering while the fragment is visible but not in focus.
            _sketch3DView?.OnResume();
        }

        public override void OnStop()
        {
            // The 3D view is paused before base.OnStop runs, the reverse of OnStart, which resumes
            // it after base.OnStart.
            _sketch3DView?.OnPause();
            base.OnStop();
        }

        public override void OnPause()
        {
            // OnPause runs before OnStop, so the camera is read while the 3D view is still
            // running.
            if (_sketch3DView != null && ViewModel != null)
            {
                ViewModel.SetCamera(_sketch3DView.Camera);
            }

            base.OnPause();
        }

        protected override void SetupBinding()
        {
            // Each handler added here must also be removed in ReleaseBinding; otherwise the
            // fragment stays subscribed to the view model after release.
            ViewModel.ShowYesNoDialog += OnShowYesNoDialog;
            ViewModel.ShowMeasurementDialog += OnShowMeasurementDialog;
            ViewModel.ShowEditMeasurementDialog += OnShowEditMeasurementDialog;
        }

        protected override void ReleaseBinding()
        {
            ViewModel.ShowYesNoDialog -= OnShowYesNoDialog;
            ViewModel.ShowMeasurementDialog -= OnShowMeasurementDialog;
            ViewModel.ShowEditMeasurementDialog -= OnShowEditMeasurementDialog;
        }

        private void OnShowYesNoDialog(object sender, YesNoDialogViewModel vm)
        {
            // The event may be raised off the UI thread. While the fragment has no Activity, the
            // request is dropped.
            Activity?.RunOnUiThread(() =>
            {
                // A second request that comes while a yes/no dialog is showing is dropped, not
                // queued, and its view model is not shown.
                if (!AppContext.IsDialogVisible(YesNoDialog.Name))
                {
                    CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(vm)
                        .Show(FragmentManager, YesNoDialog.Name);
                }
            });
        }

        private void OnShowMeasurementDialog(object sender, DialogListViewModel vm)
        {
            Activity?.RunOnUiThread(() =>
            {
                // Same rule as the yes/no dialog: only one list dialog at a time, and later
                // requests are ignored while it is visible.
                if (!AppContext.IsDialogVisible(ListItemDialog.Name))
                {
                    CustomDialogFragment.NewInstance<ListItemDialog, DialogListViewModel>(vm)
                        .Show(FragmentManager, ListItemDialog.Name);
                }
            });
        }

        private void OnShowEditMeasurementDialog(object sender, DialogEditMeasurementViewModel vm)
        {
            Activity?.RunOnUiThread(() =>
            {
                // Same rule again, keyed by the edit dialog's own name.
                if (!AppContext.IsDialogVisible(EditMeasurementDialog.Name))
                {
                    CustomDialogFragment.NewInstance<EditMeasurementDialog, DialogEditMeasurementViewModel>(vm)
                        .Show(FragmentManager, EditMeasurementDialog.Name);
                }
            });
        }
    }
}
