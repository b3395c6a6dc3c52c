/*
 * Point-to-point page fragment that measures in 3D, built on SketchP2PFragment with its own layout
 * and a SketchP2PMeasure3DView. OnViewCreated binds that view to the SketchP2PMeasure3DViewModel
 * child, binds the toolbar items and all five action buttons, and registers the width and height
 * callbacks on the SketchP2PViewModel child. It also turns off the base class's onboarding-driven
 * disabling of the sketch and 3D toolbar items.
 */
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.SketchToolbarItem;
using Zalvalix.Jarvis.Shared.Modules.SketchModules.P2P;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Object = Android.Views.View.IOnCreateContextMenuListener;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.P2P
{
    public class SketchP2PMeasure3DFragment : SketchP2PFragment<PageSketchP2PMeasure3DViewModelBase, PageSketchP2PMeasure3DModel>
    {
        private SketchP2PMeasure3DView _sketchP2PMeasure3DView;

        /// <summary>
        /// The 3D view is returned as SketchView, so the base class resumes, pauses and measures it
        /// like the 2D sketch views.
        /// </summary>
        protected override MultiCompositeView SketchView => _sketchP2PMeasure3DView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Uses the 3D layout instead of the module_sketch layout shared by the other P2P
            // pages.
            return inflater.Inflate(Resource.Layout.module_sketch_measure_3d, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // map views
            _sketchP2PMeasure3DView = view.FindViewById<SketchP2PMeasure3DView>(Resource.Id.sketchView);
            _sketchP2PMeasure3DView.SetViewModel(ViewModel.SketchP2PMeasure3DViewModel);
            
            var itemP2PToolbar = view.FindViewById<SketchToolbarItem>(Resource.Id.sketchP2PPage);
            itemP2PToolbar.SetViewModel(ViewModel.ItemP2PViewModel);

            ItemSketch = view.FindViewById<SketchToolbarItem>(Resource.Id.sketchPage);
            ItemSketch.SetViewModel(ViewModel.ItemSketchViewModel);

            Item3D = view.FindViewById<SketchToolbarItem>(Resource.Id.measurementsPage);
            Item3D.SetViewModel(ViewModel.Item3DViewModel);
            
            BtnDist = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.distBtn);
            BtnDist.Visibility = ViewStates.Visible;
            BtnDist.SetViewModel(ViewModel.BtnDistViewModel);

            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnPoint).SetViewModel(ViewModel.BtnPointViewModel);

            view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnLine).SetViewModel(ViewModel.BtnLineViewModel);

            BtnArea = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnArea);
            BtnArea.SetViewModel(ViewModel.BtnAreaViewModel);

            BtnSecurePoint = view.FindViewById<Controls.CustomViews.CustomActionButton.CustomActionButton>(Resource.Id.btnSecurePoint);
            BtnSecurePoint.SetViewModel(ViewModel.BtnSecurePointViewModel);
            
            // The callbacks go to SketchP2PViewModel, not to the SketchP2PMeasure3DViewModel bound
            // to the view above.
            ViewModel.SketchP2PViewModel.RegisterUnuseableScreenWidthFunction(GetUnuseableScreenWidth);
            ViewModel.SketchP2PViewModel.RegisterUnuseableScreenHeightFunction(GetUnuseableScreenHeight);
        }

        /// <summary>
        /// With no body, the sketch and 3D items keep their enabled state when the bottom toolbar
        /// event fires, even while onboarding would be shown.
        /// </summary>
        protected override void UpdateSketchAnd3DEnabled()
        {
            // empty override -> do not disable sketch views
        }
    }
}
