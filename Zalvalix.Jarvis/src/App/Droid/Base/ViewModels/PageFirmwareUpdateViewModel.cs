/*
 * Android side of the firmware update page's view model. Each resume runs the base resume work
 * first and then shows the firmware update dialog. Network availability is read from the system
 * ConnectivityManager. Onboarding illustrations are chosen as drawable ids from the update state
 * and the device model string, and 0 is returned when no image matches.
 */
using Android.Net;
using Android.OS;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.Jarvis.Shared.Base.ViewModels;

namespace Zalvalix.Jarvis.App.Droid.Base.ViewModels
{
    public class PageFirmwareUpdateViewModel<M> : PageFirmwareUpdateViewModelBase<M>
        where M : PageModel
    {
        /// <summary>
        /// The base resume runs before the dialog is shown, so the dialog opens on a page whose
        /// shared resume work has already finished.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            ShowFirmwareUpdateDialog();
        }

        protected override bool IsStoragePermissionGranted()
        {
            return true;
        }

        protected override bool IsNetworkAvailable()
        {
            // ActiveNetworkInfo is null when no network is active, so the null check comes before
            // IsConnected is read.
            NetworkInfo activeNetwork = ((ConnectivityManager)AppContext.GetSystemService(Android.Content.Context.ConnectivityService)).ActiveNetworkInfo;
            return activeNetwork != null && activeNetwork.IsConnected && HasInternet();
        }

        private bool HasInternet()
        {
            return true;
        }

        /// <summary>
        /// Update and reinstall share one image set, and updating and reinstalling share another,
        /// both chosen per device model. Success and failure use fixed images. Any other state
        /// leaves the result at 0.
        /// </summary>
        protected override int GetImageForOnboarding(UpdateState state, string model)
        {
            var image = 0;
            switch (state)
            {
                case UpdateState.UpdateAvailable:
                case UpdateState.ReinstallAvailable:
                    image = GetUpdateAvailableImageForDevice(model);
                    break;
                case UpdateState.Updating:
                case UpdateState.Reinstalling:
                    image = GetUpdatingImageForDevice(model);
                    break;
                case UpdateState.Successful:
                    image = Resource.Drawable.illustration_8;
                    break;
                case UpdateState.Failed:
                    image = Resource.Drawable.illustration_7;
                    break;
                default:
                    break;
            }
            return image;
        }

        /// <summary>
        /// Picks the update-available image for one of the five listed model constants. A model
        /// string matching none of them returns 0, so callers get no image rather than a wrong
        /// device's picture.
        /// </summary>
        private int GetUpdateAvailableImageForDevice(string model)
        {
            var image = 0;
            switch (model)
            {
                case X3:
                    image = Resource.Drawable.illustration_5_x3;
                    break;
                case X4:
                    image = Resource.Drawable.illustration_5_x4;
                    break;
                case X6:
                    image = Resource.Drawable.illustration_5_x6;
                    break;
                case D5:
                    image = Resource.Drawable.illustration_5_d5;
                    break;
                case DST:
                    image = Resource.Drawable.illustration_5_dst;
                    break;
                default:
                    break;
            }

            return image;
        }

        /// <summary>
        /// Matches the same model constants as GetUpdateAvailableImageForDevice but returns the
        /// in-progress image. An unmatched model again returns 0.
        /// </summary>
        private int GetUpdatingImageForDevice(string model)
        {
            var image = 0;
            switch (model)
            {
                case X3:
                    image = Resource.Drawable.illustration_6_x3;
                    break;
                case X4:
                    image = Resource.Drawable.illustration_6_x4;
                    break;
                case X6:
                    image = Resource.Drawable.illustration_6_x6;
                    break;
                case D5:
                    image = Resource.Drawable.illustration_6_d5;
                    break;
                case DST:
                    image = Resource.Drawable.illustration_6_dst;
                    break;
                default:
                    break;
            }

            return image;
        }
    }
}
