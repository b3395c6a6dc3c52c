/*
 * Android page fragment for the plan and facade point-to-point measuring page, built on
 * SketchP2PFragment with PageJarvisP2PModel itself as the model type. OnViewCreated inflates the
 * shared sketch layout and binds the sketch view and the three toolbar items. It also binds the
 * distance, point, line, area and secure-point buttons to their child view models, then registers
 * the width and height callbacks. Unlike the excavation page, no action button is hidden, and the
 * base unusable-width calculation is kept.
 */
using System;
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Object = Android.Views.View.IOnCreateContextMenuListener;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P
{
    public class MeasurePlanAndFacadeFragment : SketchP2PFragment<PageMeasurePlanAndFacadeViewModelBase, Service.AppController.Modules.JarvisSketch.PageJarvisP2PModel>
    {
        private SketchP2PView _measurePlanAndFaceView;

        protected override MultiCompositeView SketchView => _measurePlanAndFaceView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.module_sketch, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            // map views
            _measurePlanAndFaceView = view.FindViewById<SketchP2PView>(Resource.Id.sketchView);
            // The view is exposed through SketchView so the base class can resume, pause and
            // measure it.
            _measurePlanAndFaceView.SetViewModel(ViewModel.SketchP2PViewModel);
            
            var itemP2PToolbar = view.FindViewById<SketchToolbarItem>(Resource.Id.sketchP2PPage);
            itemP2PToolbar.SetViewModel(ViewModel.ItemP2PViewModel);
            
            ItemSketch = view.FindViewById<SketchToolbarItem>(Resource.Id.sketchPage);
            ItemSketch.SetViewModel(ViewModel.ItemSketchViewModel);
            
            Item3D = view.FindViewById<SketchToolbarItem>(Resource.Id.measurementsPage);
            Item3D.SetViewModel(ViewModel.Item3DViewModel);

            BtnDist = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.distBtn);
            BtnDist.Visibility = ViewStates.Visible;
            BtnDist.SetViewModel(ViewModel.BtnDistViewModel);
            
            // The point and line buttons are only bound; unlike area, distance and secure point,
            // they are not stored in base class fields.
            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnPoint).SetViewModel(ViewModel.BtnPointViewModel);

            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnLine).SetViewModel(ViewModel.BtnLineViewModel);

            BtnArea = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnArea);
            BtnArea.SetViewModel(ViewModel.BtnAreaViewModel);

            BtnSecurePoint = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnSecurePoint);
            BtnSecurePoint.SetViewModel(ViewModel.BtnSecurePointViewModel);
            
            // These registrations rely on BtnArea and BtnDist being assigned above, because the
            // base callbacks read both.
            ViewModel.SketchP2PViewModel.RegisterUnuseableScreenWidthFunction(GetUnuseableScreenWidth);
            ViewModel.SketchP2PViewModel.RegisterUnuseableScreenHeightFunction(GetUnuseableScreenHeight);
        }
    }
}
