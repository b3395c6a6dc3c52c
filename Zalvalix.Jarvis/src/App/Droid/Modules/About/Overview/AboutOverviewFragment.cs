/*
 * Fills the about page once from its view model: five text views get their strings and two buttons
 * get their own view models.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Controls.CustomViews.CustomButton;
using Zalvalix.Jarvis.Shared.Modules.About.Overview;

namespace Zalvalix.Jarvis.App.Droid.Modules.About.Overview
{
    /// <summary>
    /// About page: device name and model, app version and code, Android version, and the copy
    /// logs and privacy policy buttons.
    /// </summary>
    public class AboutOverviewFragment : PageFragment<PageAboutOverviewViewModelBase>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_about_overview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The texts are copied once when the view is created; a later change of a view model's
            // Text is not shown until the view is created again.
            view.FindViewById<TextView>(Resource.Id.AboutNameTextView).Text = ViewModel.NameViewModel.Text;
            view.FindViewById<TextView>(Resource.Id.AboutDeviceModelTextView).Text = ViewModel.DeviceModelViewModel.Text;
            view.FindViewById<TextView>(Resource.Id.AboutVersionTextView).Text = ViewModel.VersionViewModel.Text;
            view.FindViewById<TextView>(Resource.Id.AboutCodeTextView).Text = ViewModel.CodeViewModel.Text;
            view.FindViewById<TextView>(Resource.Id.AboutAndroidTextView).Text = ViewModel.AndroidViewModel.Text;

            // The buttons are handed their view models and this fragment attaches no click handler
            // itself, so what a tap does comes from those view models and the button control.
            view.FindViewById<CustomTextButton>(Resource.Id.AboutCopyLogsButton).SetViewModel(ViewModel.CopyLogsViewModel);
            view.FindViewById<CustomTextButton>(Resource.Id.AboutPrivacyButton).SetViewModel(ViewModel.PrivacyViewModel);
        }
    }
}
