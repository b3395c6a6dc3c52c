/*
 * Shows and edits the user and company details, binding each input and each logo control to a view
 * model taken from the page view model. While the fragment is resumed, it listens for two view
 * model events: a logo request opens the system image picker, and a focus request moves focus to
 * the main layout. A picked image comes back through OnActivityResult and is opened on a
 * background task. It is then handed to the model's SetCompanyLogo as a stream together with its
 * display name, and any failure is logged.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.DocumentFile.Provider;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomButton;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomEditText;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomImageView;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomTextView;
using Zalvalix.Jarvis.Shared.Modules.Settings.User;

namespace Zalvalix.Jarvis.App.Droid.Modules.Settings.User
{
    public class SettingsUserFragment : PageFragment<PageSettingsUserViewModel>
    {
        #region fields

        private LinearLayout _main;

        private CustomEditText _userNameCustomEditText;
        private CustomEditText _userEmailCustomEditText;
        private CustomEditText _userPositionCustomEditText;

        private CustomEditText _companyNameCustomEditText;
        private CustomEditText _companyAddressCustomEditText;

        private CustomTextButton _companyLogoButton;
        private CustomTextView _companyLogoPreviewTextView;
        private CustomImageView _companyLogoImageView;
        private CustomTextButton _companyLogoResetButton;

        /// <summary>
        /// This request code links the picker result in OnActivityResult to the request started in
        /// OnCompanyLogoButtonClicked. Results with other codes are ignored.
        /// </summary>
        private static readonly int GalleryRequest = 2;
        #endregion


        #region methods

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.settings_user_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            _main = view.FindViewById<LinearLayout>(Resource.Id.main);

            _userNameCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.settings_user_name);
            _userNameCustomEditText.SetViewModel(ViewModel.UserNameViewModel);

            _userEmailCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.settings_user_email);
            _userEmailCustomEditText.SetViewModel(ViewModel.UserEmailViewModel);

            _userPositionCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.settings_user_position);
            _userPositionCustomEditText.SetViewModel(ViewModel.UserPositionViewModel);

            _companyNameCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.settings_user_company_name);
            _companyNameCustomEditText.SetViewModel(ViewModel.CompanyNameViewModel);

            _companyAddressCustomEditText = view.FindViewById<CustomEditText>(Resource.Id.settings_user_company_address);
            _companyAddressCustomEditText.SetViewModel(ViewModel.CompanyAddressViewModel);

            _companyLogoButton = view.FindViewById<CustomTextButton>(Resource.Id.settings_user_company_logo);
            _companyLogoButton.SetViewModel(ViewModel.CompanyLogoButtonViewModel);

            _companyLogoPreviewTextView = view.FindViewById<CustomTextView>(Resource.Id.settings_user_logo_preview);
            _companyLogoPreviewTextView.SetViewModel(ViewModel.CompanyLogoPreviewViewModel);

            _companyLogoImageView = view.FindViewById<CustomImageView>(Resource.Id.settings_user_company_logo_image);
            _companyLogoImageView.SetViewModel(ViewModel.CompanyLogoImageViewModel);

            _companyLogoResetButton = view.FindViewById<CustomTextButton>(Resource.Id.reset_company_logo);
            _companyLogoResetButton.SetViewModel(ViewModel.CompanyLogoResetButtonViewModel);

            // The reset button starts with the same visibility as the image, so the two appear and
            // disappear together, as UpdateCompanyLogo also keeps them.
            _companyLogoResetButton.Visibility = _companyLogoImageView.Visibility;
        }

        public override void OnResume()
        {
            base.OnResume();

             // This call is paired with ReleaseBinding in OnPause, so each resume adds exactly one
             // handler per view model event.
             SetupBinding();
        }
        public override void OnPause()
        {
            ReleaseBinding();

            base.OnPause();
        }
        private void SetupBinding()
        {
            ViewModel.LogoButtonClicked += OnCompanyLogoButtonClicked;
            ViewModel.FocusMain += OnFocusMain;
        }

        private void ReleaseBinding()
        {
            ViewModel.LogoButtonClicked -= OnCompanyLogoButtonClicked;
            ViewModel.FocusMain -= OnFocusMain;
        }

        private void OnCompanyLogoButtonClicked(object sender, EventArgs eventArgs)
        {
            var intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
            intent.SetType("image/*");
            StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), GalleryRequest);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a successful result for this request is used. A cancelled pick leaves the logo
            // as it was.
            if (resultCode == (int)Result.Ok && requestCode == GalleryRequest)
            {
                // The image is read off the UI thread. The task is not awaited, so
                // OnActivityResult returns at once, and errors appear only through the logging in
                // HandleImage.
                System.Threading.Tasks.Task.Factory.StartNew(() => HandleImage(data.Data));
            }
        }

        private void HandleImage(Android.Net.Uri uri)
        {
            try
            {
                // The display name comes from DocumentFile. If it yields no file, null is passed
                // as the name.
                var documentFile = DocumentFile.FromSingleUri(Context, uri);

                // The stream is disposed as soon as SetCompanyLogo returns, so the model has to
                // read the data it needs during that call.
                using (var stream = ActiveActivity.ContentResolver.OpenInputStream(uri))
                {
                    ViewModel.Model.SetCompanyLogo(stream, documentFile?.Name);
                }
            }
            catch (Exception ex)
            {
                // Any exception, from resolving the URI to storing the logo, is caught here and
                // only logged.
                Logger.Error("Failed to set company logo", ex);
            }
        }

        private void OnFocusMain(object sender, EventArgs e)
        {
            // Moving focus to the main layout takes it away from whichever input held it.
            _main.RequestFocus();
        }
        #endregion
    }
}
