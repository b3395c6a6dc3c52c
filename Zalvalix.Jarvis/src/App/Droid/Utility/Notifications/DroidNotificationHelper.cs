/*
 * Schedules a one-shot alarm that starts NotificationService at the given wall-clock time, passing
 * a localized subscription title and message. The request code does two jobs: as a
 * FunctionalityEnum value it selects the title key, and it identifies the pending intent. Each
 * functionality therefore keeps one pending alarm, and later calls update its time and extras.
 * Without a localization object both strings stay null.
 */
using Android.Content;
using Zalvalix.DataModel.ApplicationManagement.NotificationService;
using Zalvalix.DataModel.Localization;
using System;
using Android.App;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;

namespace Zalvalix.Jarvis.App.Droid.Utility.Notifications
{
    public class DroidNotificationHelper : INotificationHelper
    {
        private readonly Context _ctx;
        private readonly ITextLocalization? _textLocalization;

        public DroidNotificationHelper(Context ctx)
        {
            _ctx = ctx;
        }

        public DroidNotificationHelper(Context ctx, ITextLocalization textLocalization)
        {
            _ctx = ctx;
            _textLocalization = textLocalization;
        }

        /// <summary>
        /// totalMillis is an absolute time in milliseconds since the Unix epoch, as the Rtc alarm
        /// type expects; extend picks the has-expired text instead of the will-expire text.
        /// </summary>
        public void Notify(int rquestCode, long totalMillis, bool extend = false)
        {
            var subscriptionsTitle = _textLocalization?.GetLocalizedText(GetSubscriptionsTitle(rquestCode));
            var subscriptionsText = _textLocalization?.GetLocalizedText(!extend
                ? "in_app_purchases_notification.subscription_will_expire"
                : "in_app_purchases_notification.subscription_has_expired");

            Intent intent = new Intent(_ctx, typeof(NotificationService));
            intent.PutExtra(NotificationService.ExtraExtendValue, extend);
            intent.PutExtra(NotificationService.SubscriptionsTitleValue, subscriptionsTitle);
            intent.PutExtra(NotificationService.SubscriptionsTextValue, subscriptionsText);
            // Android 12 (API 31) and later require an explicit mutability flag on every pending
            // intent; UpdateCurrent puts the new extras into an existing pending intent with this
            // code.
            var flagsPendingIntent = OperatingSystem.IsAndroidVersionAtLeast(31) ? PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable : PendingIntentFlags.UpdateCurrent;
            PendingIntent pendingIntent = PendingIntent.GetService(_ctx, rquestCode, intent, flagsPendingIntent);

            AlarmManager alarmManager = (AlarmManager)_ctx.GetSystemService(Context.AlarmService);
            // Rtc does not wake a sleeping device, so the alarm fires at the next wake-up after
            // the set time has passed.
            alarmManager.Set(AlarmType.Rtc, totalMillis, pendingIntent);
        }

        private string GetSubscriptionsTitle(int subscriptionValue)
        {
            // A request code that matches none of the five functionalities leaves the key empty.
            var title = "";
            switch (subscriptionValue)
            {
                case (int)FunctionalityEnum.SmartRoom:
                    title = "subscriptions.smart_room";
                    break;
                case (int)FunctionalityEnum.JpgPdfExport:
                    title = "subscriptions.basic_export";
                    break;
                case (int)FunctionalityEnum.P2PMeasure:
                    title = "subscriptions.p2p_measure";
                    break;
                case (int)FunctionalityEnum.WorkManagerPro:
                    title = "subscriptions.work_manager_pro";
                    break;
                case (int)FunctionalityEnum.CadExport:
                    title = "subscriptions.cad_export";
                    break;
            }
            return title;
        }
    }
}
