using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Views;
using AndroidX.Core.Content;
using Zalvalix.Jarvis.App.Droid.Controls.Belnodex;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomActionButton;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.ListItemDialog;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.PageSelectorDialog;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.DialogList;
using Zalvalix.Jarvis.Shared.Controls.Dialogs.PageSelectorDialog;
using Zalvalix.Jarvis.Shared.Modules.SketchModules;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvatia.Framework.Droid;

namespace Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SketchOnPhoto
{
    /// <summary>
    /// Sketch on photo: the photo with its sketch, the add line / enter value buttons, the start
    /// dialog that asks for a picture and the view model's messages. The picture comes from the
    /// camera or the gallery (through the system's apps) or from a PDF page (rasterized by the view
    /// model); it is kept as the temp sketch photo and handed to the view model's image cache.
    /// </summary>
    public class SketchOnPhotoFragment : JarvisSketchFragment<PageSketchOnPhotoViewModelBase, PageSketchOnPhotoModel>
    {
        private const int GalleryRequest = 1;
        private const int CameraRequest = 2;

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

            view.FindViewById<CustomActionButton>(Resource.Id.btnArea).SetViewModel(ViewModel.BtnAddArea);
            view.FindViewById<CustomActionButton>(Resource.Id.btnLine).SetViewModel(ViewModel.BtnAddLine);
            view.FindViewById<CustomActionButton>(Resource.Id.btnEnterValue).SetViewModel(ViewModel.BtnEnterValue);
        }

        protected override void SetupBinding()
        {
            base.SetupBinding();
            ViewModel.ShowStartUpDialog += OnShowStartUpDialog;
            ViewModel.RequestMessageDialog += OnRequestMessageDialog;
            ViewModel.GalleryBtnClickEvent += OnGalleryBtnClick;
            ViewModel.CameraBtnClickEvent += OnCameraBtnClick;
            // Set before the view model resumes, so an image extracted while no view listened is
            // shown now.
            ViewModel.ImageReadyAction = OnImageReady;
            ViewModel.ShowPdfSelectorDialog = OnShowPdfSelectorDialog;
            ViewModel.OpenPdfFromPageSelection = OnOpenPdfFromPageSelection;
        }

        protected override void ReleaseBinding()
        {
            base.ReleaseBinding();
            ViewModel.ShowStartUpDialog -= OnShowStartUpDialog;
            ViewModel.RequestMessageDialog -= OnRequestMessageDialog;
            ViewModel.GalleryBtnClickEvent -= OnGalleryBtnClick;
            ViewModel.CameraBtnClickEvent -= OnCameraBtnClick;
        }

        /// <summary>
        /// A new sketch without a picture asks where the picture comes from (after the onboarding
        /// while it is switched on); so does the return from a camera or gallery that gave none.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (ViewModel.IsNewSketch && !ViewModel.PdfSelectionWorkflowInProgress)
            {
                if (!ViewModel.AreSketchOnPhotoOnboardingsOn)
                {
                    ViewModel.ModuleOnboardingsAlreadyShown = true;
                }
                ViewModel.ShowCorrectSketchOnPhotoDialog();
            }
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Cancelled: the sketch stays new and the user is asked again where the picture comes from.
            if (resultCode != (int)Result.Ok)
            {
                ViewModel.ShowCorrectSketchOnPhotoDialog();
                return;
            }

            Android.Net.Uri picture = null;
            if (requestCode == GalleryRequest)
            {
                picture = data?.Data;
            }
            else if (requestCode == CameraRequest)
            {
                picture = Android.Net.Uri.FromFile(new Java.IO.File(ViewModel.CurrentCameraPhotoPath));
            }

            if (picture != null)
            {
                ViewModel.Model.HandleModeSelected();
                var message = requestCode == CameraRequest ? ViewModel.CameraMessageDialogViewModel : ViewModel.GalleryMessageDialogViewModel;
                Task.Factory.StartNew(() => LoadPicture(picture, message));
            }
        }

        private void OnGalleryBtnClick(object sender, EventArgs e)
        {
            var intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
            intent.SetType("image/*");
            StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), GalleryRequest);
        }

        /// <summary>
        /// The camera app writes the photo into a new file of the public pictures folder.
        /// </summary>
        private void OnCameraBtnClick(object sender, EventArgs e)
        {
            var intent = new Intent(MediaStore.ActionImageCapture);
            var photoUri = FileProvider.GetUriForFile(Context, Context.PackageName + ".pdf.fileprovider", ViewModel.CreateImageFile());
            intent.PutExtra(MediaStore.ExtraOutput, photoUri);
            intent.AddFlags(ActivityFlags.GrantWriteUriPermission);
            StartActivityForResult(intent, CameraRequest);
        }

        /// <summary>
        /// The picture is kept as the temp sketch photo (stored into the .cmi with the sketch), its
        /// EXIF location goes to the document, and its pixels to the image cache. A picture that
        /// cannot be read shows the camera or gallery error.
        /// </summary>
        private void LoadPicture(Android.Net.Uri picture, MessageDialogViewModel errorMessage)
        {
            try
            {
                var bitmap = BitmapUtil.HandleSamplingAndRotationBitmap(Context, picture);
                BitmapUtil.SaveTempSketchFoto(bitmap);
                using (var stream = Context.ContentResolver.OpenInputStream(picture))
                {
                    ViewModel.SaveImageLocation(stream);
                }
                ShowPicture(bitmap);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to load the picture", ex);
                OnShowMessageDialog(this, errorMessage);
            }
        }

        /// <summary>
        /// The temp sketch photo is ready: a rasterized PDF page or the photo of a reopened sketch.
        /// </summary>
        private void OnImageReady()
        {
            var bitmap = BitmapUtil.LoadTempSketchFoto();
            if (bitmap != null)
            {
                ShowPicture(bitmap);
            }
        }

        private void ShowPicture(Bitmap bitmap)
        {
            var imageData = BitmapUtil.GetImageData(bitmap, out int imageWidth, out int imageHeight);
            ViewModel.CacheImage(imageWidth, imageHeight, imageData);
            Activity?.RunOnUiThread(() => ViewModel.UpdateImage(imageWidth, imageHeight));
        }

        private void OnShowStartUpDialog(object sender, EventArgs e)
        {
            ShowDialog<ListItemDialog, DialogListViewModel>(ViewModel.StartDialogViewModel, ListItemDialog.Name);
        }

        private void OnShowPdfSelectorDialog(PageSelectorDialogViewModel vm)
        {
            ShowDialog<PageSelectorDialog, PageSelectorDialogViewModel>(vm, PageSelectorDialog.Name);
        }

        /// <summary>
        /// The local copy of the picked PDF (in the cache folder) is shown by the system's PDF viewer.
        /// </summary>
        private void OnOpenPdfFromPageSelection(string localFilePath)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(FileProvider.GetUriForFile(Context, Context.PackageName + ".pdf.fileprovider", new Java.IO.File(localFilePath)), "application/pdf");
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            StartActivity(intent);
        }

        private void OnRequestMessageDialog(object sender, EventArgs e)
        {
            OnShowMessageDialog(sender, ViewModel.MessageDialogViewModel);
        }
    }
}
