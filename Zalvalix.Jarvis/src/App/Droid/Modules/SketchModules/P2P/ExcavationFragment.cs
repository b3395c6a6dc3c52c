/*
 * Android page fragment for the excavation point-to-point sketch, built on the shared
 * SketchP2PFragment base. OnViewCreated inflates the common sketch layout and binds the sketch
 * view, the toolbar items and the distance and area buttons to child view models. It hides the
 * line, point and secure-point buttons and registers the width and height callbacks with the
 * sketch view model. While resumed, it answers three view model events by showing a radio button
 * dialog, showing an edit measurement dialog, or closing the onboarding dialog. Once the
 * excavation is finished, it reports no unusable screen width.
 */
using System;
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.EditMeasurementDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.RadioButtonDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Object = Android.Views.View.IOnCreateContextMenuListener;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P
{
    public class ExcavationFragment : SketchP2PFragment<PageExcavationViewModelBase, PageExcavationModel>
    {
        private SketchP2PView _excavationView;

        protected override MultiCompositeView SketchView => _excavationView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.module_sketch, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // map views
            _excavationView = view.FindViewById<SketchP2PView>(Resource.Id.sketchView);
            // The sketch view is driven by the SketchP2PViewModel child; the base class reads this
            // view through SketchView for its width math and its start and stop handling.
            _excavationView.SetViewModel(ViewModel.SketchP2PViewModel);

            var itemP2PToolbar = view.FindViewById<SketchToolbarItem>(Resource.Id.sketchP2PPage);
            itemP2PToolbar.SetViewModel(ViewModel.ItemP2PViewModel);

            ItemSketch = view.FindViewById<SketchToolbarItem>(Resource.Id.sketchPage);
            ItemSketch.SetViewModel(ViewModel.ItemSketchViewModel);

            Item3D = view.FindViewById<SketchToolbarItem>(Resource.Id.measurementsPage);
            Item3D.SetViewModel(ViewModel.Item3DViewModel);

            BtnDist = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.distBtn);
            BtnDist.Visibility = ViewStates.Visible;
            BtnDist.SetViewModel(ViewModel.BtnDistViewModel);

            // These three buttons exist in the shared layout but are hidden on this page, and
            // BtnSecurePoint is not assigned by this fragment.
            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnLine).Visibility = ViewStates.Gone;
            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnPoint).Visibility = ViewStates.Gone;
            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnSecurePoint).Visibility = ViewStates.Gone;

            BtnArea = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnArea);
            BtnArea.SetViewModel(ViewModel.BtnAreaViewModel);

            // Method groups are passed, so the view model calls back into this instance and gets
            // the override of GetUnuseableScreenWidth below.
            ViewModel.SketchP2PViewModel.RegisterUnuseableScreenWidthFunction(GetUnuseableScreenWidth);
            ViewModel.SketchP2PViewModel.RegisterUnuseableScreenHeightFunction(GetUnuseableScreenHeight);
        }

        protected override double GetUnuseableScreenWidth()
        {
            // When the excavation is finished, 0 is returned so the whole sketch width counts as
            // usable; otherwise the area-button-based width from the base class applies, read each
            // time the callback runs.
            if (ViewModel.IsExcavationFinished)
            {
                return 0f;
            }

            return base.GetUnuseableScreenWidth();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Each subscription is removed in OnPause, so these dialog handlers run only while the
            // fragment is resumed and are never attached twice.
            ViewModel.RequestRadioButtonDialog += OnRequestRadioButtonDialogEventHandler;
            ViewModel.PointMeasurementReceived += OnPointMeasurementReceivedEventHandler;
            ViewModel.RequestEditTextDialog += OnRequestRdiTextDialogEventHandler;
        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel.RequestRadioButtonDialog -= OnRequestRadioButtonDialogEventHandler;
            ViewModel.PointMeasurementReceived -= OnPointMeasurementReceivedEventHandler;
            ViewModel.RequestEditTextDialog -= OnRequestRdiTextDialogEventHandler;
        }

        private void OnRequestRadioButtonDialogEventHandler(object sender, RadioButtonViewModel vm)
        {
            const string dialogName = "dialog.radio_button";
            // A visible radio button dialog under the same tag is dismissed first, so the new
            // request replaces it instead of stacking on it.
            if (AppContext.IsDialogVisible(dialogName))
            {
                AppContext.GetDialogViewModel(dialogName).DismissDialog();
            }

            CustomDialogFragment.NewInstance<RadioButtonDialog, RadioButtonViewModel>(vm)
                                .Show(FragmentManager, dialogName);
        }

        private void OnPointMeasurementReceivedEventHandler(object sender, EventArgs e)
        {
            const string dialogName = "dialog.onboarding";
            if (AppContext.IsDialogVisible(dialogName))
            {
                AppContext.GetDialogViewModel(dialogName).DismissDialog();
            }
        }

        private void OnRequestRdiTextDialogEventHandler(object sender, DialogEditMeasurementViewModel vm)
        {
            // No visibility check is made here, unlike the radio button handler, so each request
            // opens a new edit measurement dialog under this tag.
            const string dialogName = "dialog.edit_text";
            CustomDialogFragment.NewInstance<EditMeasurementDialog, DialogEditMeasurementViewModel>(vm)
                                .Show(FragmentManager, dialogName);
        }
    }
}
