using System;
using Android.OS;
using Android.Views;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomActionButton;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.ListItemDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SketchOnPhoto
{
    /// <summary>
    /// Sketch on photo: the photo with its sketch, the add line / enter value buttons, the start
    /// dialog that asks for a picture and the view model's messages.
    /// </summary>
    public class SketchOnPhotoFragment : JarvisSketchFragment<PageSketchOnPhotoViewModelBase, PageSketchOnPhotoModel>
    {
        private SketchOnPhotoView _sketchView;

        protected override MultiCompositeView SketchView => _sketchView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.module_sketch_on_photo, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _sketchView = view.FindViewById<SketchOnPhotoView>(Resource.Id.sketchView);
            _sketchView.SetViewModel(ViewModel.SketchViewViewModel);

            view.FindViewById<CustomActionButton>(Resource.Id.btnLine).SetViewModel(ViewModel.BtnAddLine);
            view.FindViewById<CustomActionButton>(Resource.Id.btnEnterValue).SetViewModel(ViewModel.BtnEnterValue);
        }

        protected override void SetupBinding()
        {
            base.SetupBinding();
            ViewModel.ShowStartUpDialog += OnShowStartUpDialog;
            ViewModel.RequestMessageDialog += OnRequestMessageDialog;
        }

        protected override void ReleaseBinding()
        {
            base.ReleaseBinding();
            ViewModel.ShowStartUpDialog -= OnShowStartUpDialog;
            ViewModel.RequestMessageDialog -= OnRequestMessageDialog;
        }

        private void OnShowStartUpDialog(object sender, EventArgs e)
        {
            ShowDialog<ListItemDialog, DialogListViewModel>(ViewModel.StartDialogViewModel, ListItemDialog.Name);
        }

        private void OnRequestMessageDialog(object sender, EventArgs e)
        {
            OnShowMessageDialog(sender, ViewModel.MessageDialogViewModel);
        }
    }
}
