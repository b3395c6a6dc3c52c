/*
 * Inflates the plan layout and binds the 2D sketch view, the toolbar items and four action buttons
 * to the page view model's children. The sketch view is also exposed to JarvisSketchFragment
 * through SketchView. The dist button sends its clicks straight to the view model. Its icon
 * follows the meter's connection state: it is read once when the view is created and updated
 * whenever the view model raises DistButtonStateEvent. List and wall-opening dialog requests go
 * through the base ShowDialog helper, and hidden-corner messages go through the base message
 * handler.
 */
using System;
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomActionButton;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.ListItemDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.WallOpeningDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SketchPlan
{
    /// <summary>
    /// Sketch on plan: the 2D sketch with its add area / add line / enter value / add opening
    /// buttons, the sketch / 3D / P2P toolbar items and the dist button that follows the meter's
    /// connection.
    /// </summary>
    public class SketchOnPlanFragment : JarvisSketchFragment<PageSketchPlanViewModelBase, PageJarvisSketchModel>
    {
        /// <summary>
        /// Handed to the base class through SketchView; null until OnViewCreated.
        /// </summary>
        private JarvisSketchView _sketchView;
        /// <summary>
        /// Kept as a field so connection events that arrive after OnViewCreated can swap its icon.
        /// </summary>
        private CustomActionButton _btnDist;

        protected override MultiCompositeView SketchView => _sketchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.module_sketch_plan, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _sketchView = view.FindViewById<JarvisSketchView>(Resource.Id.sketchView);
            _sketchView.SetViewModel(ViewModel.SketchViewViewModel);

            view.FindViewById<SketchToolbarItem>(Resource.Id.sketchPage).SetViewModel(ViewModel.ItemSketchViewModel);
            view.FindViewById<SketchToolbarItem>(Resource.Id.measurementsPage).SetViewModel(ViewModel.Item3DViewModel);
            view.FindViewById<SketchToolbarItem>(Resource.Id.sketchP2PPage).SetViewModel(ViewModel.ItemP2PViewModel);

            view.FindViewById<CustomActionButton>(Resource.Id.btnArea).SetViewModel(ViewModel.BtnAddArea);
            view.FindViewById<CustomActionButton>(Resource.Id.btnLine).SetViewModel(ViewModel.BtnAddLine);
            view.FindViewById<CustomActionButton>(Resource.Id.btnEnterValue).SetViewModel(ViewModel.BtnEnterValue);
            view.FindViewById<CustomActionButton>(Resource.Id.btnAddOpening).SetViewModel(ViewModel.BtnAddOpening);

            _btnDist = view.FindViewById<CustomActionButton>(Resource.Id.distBtn);
            // The click goes directly to the view model's handler, with no fragment method in
            // between. It is attached once for each created view, not in SetupBinding.
            _btnDist.Click += ViewModel.OnDistButtonClicked;
            // The icon is set from the current state here because ToggleDistButtonImage otherwise
            // runs only when the view model raises its state event.
            ToggleDistButtonImage(ViewModel.HasConnectedDevice());
        }

        /// <summary>
        /// A new empty sketch (once its document is there) shows the grid hints while they are switched on in the settings.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // Both conditions must hold: a new sketch whose document is still missing gets no
            // onboarding on this resume, and a later resume checks again.
            if (ViewModel.Model.IsNewSketch && ViewModel.Model.SketchService.ActiveDocument != null)
            {
                ViewModel.ShowOnboardings();
            }
        }

        protected override void SetupBinding()
        {
            base.SetupBinding();
            ViewModel.ShowListDialog += OnShowListDialog;
            ViewModel.ShowWallOpeningDialog += OnShowWallOpeningDialog;
            // Hidden-corner messages reuse the base class's OnShowMessageDialog, so this event's
            // argument type has to match that handler.
            ViewModel.HiddenCornerDialogEvent += OnShowMessageDialog;
            ViewModel.DistButtonStateEvent += OnDistButtonStateChanged;
        }

        protected override void ReleaseBinding()
        {
            base.ReleaseBinding();
            ViewModel.ShowListDialog -= OnShowListDialog;
            ViewModel.ShowWallOpeningDialog -= OnShowWallOpeningDialog;
            ViewModel.HiddenCornerDialogEvent -= OnShowMessageDialog;
            ViewModel.DistButtonStateEvent -= OnDistButtonStateChanged;
        }

        private void OnShowListDialog(object sender, DialogListViewModel vm)
        {
            // The dialog's name serves as the fragment tag that the base helper shows it under.
            ShowDialog<ListItemDialog, DialogListViewModel>(vm, ListItemDialog.Name);
        }

        private void OnShowWallOpeningDialog(object sender, WallOpeningDialogViewModel vm)
        {
            ShowDialog<WallOpeningDialog, WallOpeningDialogViewModel>(vm, WallOpeningDialog.Name);
        }

        private void OnDistButtonStateChanged(object sender, bool hasConnectedDevice)
        {
            // Connection changes may arrive off the UI thread. The change is dropped while no
            // Activity is attached.
            Activity?.RunOnUiThread(() => ToggleDistButtonImage(hasConnectedDevice));
        }

        private void ToggleDistButtonImage(bool hasConnectedDevice)
        {
            // For example, true selects the connected icon and false the disconnected one.
            var resourceId = hasConnectedDevice
                ? Resource.Mipmap.icon_sketch_measure_dist_connected
                : Resource.Mipmap.icon_sketch_measure_dist_disconnected;

            // Before OnViewCreated, _btnDist is null and the call is skipped.
            _btnDist?.SetDrawable(Context?.GetDrawable(resourceId));
        }
    }
}
