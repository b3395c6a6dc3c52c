/*
 * Shows the state of the user's subscription. On resume it asks the billing service for home data
 * with the current receipt id, and the callback picks a message on the UI thread. The latest hold
 * and pause flags are saved to shared preferences, so a later visit can tell that a paused
 * subscription came back. The page forces portrait and hides navigation while shown, restores the
 * earlier orientation when its view is destroyed, and returns home on OK.
 */
using System;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{

    internal class SubscriptionMessageFragment : PageFragment<SubscriptionMessageViewModel>, View.IOnClickListener
    {
        private const string GooglePlaySubscriptionHtmlText = "<a href=\"https://play.google.com/store/account/subscriptions\">Google Play Subscriptions</a>";
        private TextView _message;
        private TextView _googlePlayUrl;
        private Button _okBtn;
        private Android.Content.PM.ScreenOrientation _previousOrientation;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.subscription_message_screen, container, false);
        }

        public override void OnViewCreated(View view, Android.OS.Bundle savedInstanceState)
        {
            HideNavigation();
            // Kept so OnDestroyView can put back whatever orientation the activity had before.
            _previousOrientation = Activity.RequestedOrientation;
            Activity.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            _message = view.FindViewById<TextView>(Resource.Id.subscription_message_label);
            _googlePlayUrl = view.FindViewById<TextView>(Resource.Id.subscription_message_google_play_app_url);
            _okBtn = view.FindViewById<Button>(Resource.Id.ok_btn);
            _okBtn.Text = ViewModel.TextLocalization.GetLocalizedText("dialog.ok");
            _okBtn.SetOnClickListener(this);
        }

        public override void OnDestroyView()
        {
            if (Activity != null)
            {
                Activity.RequestedOrientation = _previousOrientation;
            }
            base.OnDestroyView();
        }

        public override void OnResume()
        {
            base.OnResume();
            SetMessageText();
        }

        private void SetMessageText()
        {
            var receiptInfo = ViewModel.GetReceiptId();
            // The message is filled in by the callback, not here; until the reply arrives the
            // label keeps whatever text it had.
            ViewModel.service.PingForHomeData(OnInAppPurchaseHomeDataReceived, null, receiptInfo, false);
        }

        private void OnInAppPurchaseHomeDataReceived(HomeData data)
        {
            if (data == null) return;

            // Activity?. drops the update when the fragment is no longer attached by the time the
            // reply comes.
            Activity?.RunOnUiThread(() =>
            {
                // Read before SaveSubscriptionPreviousState overwrites it, so it holds the pause
                // flag from the previous reply.
                var previous_status_account_paused = AppContext.SharedPreferences.GetBoolean("was_account_paused", false);
                SaveSubscriptionPreviousState(data.AccountHold, data.AccountPaused);

                // Hold is checked before pause. For example, hold false and paused false with a
                // stored paused true gives the restored message; with a stored false it gives the
                // renew text.
                if (data.AccountHold)
                {
                    _message.Text = ViewModel.TextLocalization.GetLocalizedText("subscription_message_account_hold");
                    // LinkMovementMethod makes the link in the HTML text open when tapped.
                    _googlePlayUrl.TextFormatted = Html.FromHtml(GooglePlaySubscriptionHtmlText);
                    _googlePlayUrl.MovementMethod = LinkMovementMethod.Instance;
                    return;
                }

                // Clears a link left over from an earlier hold reply.
                _googlePlayUrl.Text = string.Empty;
                if (data.AccountPaused)
                {
                    _message.Text = ViewModel.TextLocalization.GetLocalizedText("subscription_message_account_pause");
                    return;
                }

                if (previous_status_account_paused)
                {
                    _message.Text = "Your DISTO Plan subscription has been restored";
                    return;
                }

                _message.Text = ViewModel.TextLocalization.GetLocalizedText("subscription_message_account_renew");
            });
        }

        private void SaveSubscriptionPreviousState(bool wasAccountOnHold, bool wasAccountPaused)
        {
            AppContext?.SharedPrefEditor?.PutBoolean("was_account_disabled", wasAccountOnHold);
            AppContext?.SharedPrefEditor?.PutBoolean("was_account_paused", wasAccountPaused);
            AppContext?.SharedPrefEditor?.Apply();
        }

        public void OnClick(View v)
        {
            // Returns home with SubscriptionScreenArgs and clears the flag that the start screen
            // set.
            var args = new SubscriptionScreenArgs();
            HomeActivity.ShouldShowSubscriptionScreen = false;
            AppContext.TryActivatePage(typeof(PageJarvisHomeModel), args, true);
        }
    }
}
