/*
 * Background service that turns an alarm intent into a single status-bar notification, which
 * reopens StartupActivity when tapped. The title and text arrive as extras under the keys below,
 * written by DroidNotificationHelper; missing ones are replaced with built-in English strings
 * chosen by the extend flag. On Android 8 and later the notification goes to a channel created on
 * first use. The strings are kept in fields between OnHandleIntent and the builder methods.
 * IntentService handles intents one at a time on a worker thread, so one intent's values do not
 * mix with another's.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Zalvalix.Jarvis.App.Droid.Utility.Notifications
{
    [Service]
    public class NotificationService : IntentService
    {
        public const string ExtraExtendValue  = "extra_extend_value";
        public const string SubscriptionsTitleValue  = "subscriptions_title_value";
        public const string SubscriptionsTextValue  = "subscriptions_text_value";

        /// <summary>
        /// The ID is fixed, so each new notification replaces any that is still shown instead of
        /// stacking.
        /// </summary>
        const int NotificationId = 5;

        private string _subscriptionsTitle;
        private string _subscriptionsText;

        private string _channelId = "default_channel_id";
        private string _channelDescription = "default_channel";
        public NotificationService() : base("NotificationService"){}

        protected override void OnHandleIntent(Intent intent)
        {
            var notificationManager = (NotificationManager)GetSystemService(Context.NotificationService);

            var startActivityIntent = new Intent (this, typeof (StartupActivity));
            // NewTask is required to start an activity from a service.
            startActivityIntent.SetFlags(ActivityFlags.ResetTaskIfNeeded | ActivityFlags.NewTask);

            // CancelCurrent discards any earlier pending intent with request code 0 so that the
            // new one is used; API 31 and later also need the mutability flag.
            var flagsPendingIntent = (int)Build.VERSION.SdkInt >= 31 ? (int)(PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable) : (int)PendingIntentFlags.CancelCurrent;
            PendingIntent pendingIntent = PendingIntent.GetActivity (this, 0, startActivityIntent, (PendingIntentFlags)flagsPendingIntent);

            var extendValue = intent.GetBooleanExtra(ExtraExtendValue, false);
            _subscriptionsTitle = intent.GetStringExtra(SubscriptionsTitleValue);
            _subscriptionsText = intent.GetStringExtra(SubscriptionsTextValue);
            // An extend of false, or a missing extra, uses the 7-day fallback method, and true
            // uses the 24-hour one; each fills in only the strings that are null.
            if (!extendValue)
                CheckStringsAbouteExpireIn7Days();
            else
                CheckStringsAbouteExpireIn24Hours();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannel = notificationManager.GetNotificationChannel(_channelId);
                // The channel has to be created only once; later runs find it by ID and reuse it,
                // keeping any settings the user has changed.
                if (notificationChannel == null)
                {
                    NotificationImportance importance = NotificationImportance.Default;
                    notificationChannel = new NotificationChannel(_channelId, _channelDescription, importance);
                    notificationManager.CreateNotificationChannel(notificationChannel);
                }
                CreateNotificationForVersionOreoAndHigher(notificationManager, pendingIntent);
            }
            else
            {
                CreateNotification(notificationManager, pendingIntent);
            }
        }

        private void CreateNotificationForVersionOreoAndHigher(NotificationManager notificationManager, PendingIntent operation)
        {
            // The channel ID ties the notification to the channel created above; on Android 8 and
            // later a notification without a channel is not shown.
            Notification notification = new Notification.Builder(this, _channelId)
                .SetContentTitle(_subscriptionsTitle)
                .SetContentText(_subscriptionsText)
                .SetSmallIcon(Resource.Drawable.group)
                .SetContentIntent(operation)
                .SetAutoCancel(true)
                .Build();
            notificationManager.Notify(NotificationId, notification);
        }

        private void CreateNotification(NotificationManager notificationManager, PendingIntent operation)
        {
            // This builder takes no channel, for releases before Android 8, which have no
            // channels.
            Notification notification = new Notification.Builder(this)
                .SetContentTitle(_subscriptionsTitle)
                .SetContentText(_subscriptionsText)
                .SetSmallIcon(Resource.Drawable.group)
                .SetContentIntent(operation)
                .SetAutoCancel(true)
                .Build();
            notificationManager.Notify(NotificationId, notification);
        }

        private void CheckStringsAbouteExpireIn7Days()
        {
            _subscriptionsTitle ??= "Subscriptions 7 Days";
            _subscriptionsText ??= "Subscription has expired!";
        }

        private void CheckStringsAbouteExpireIn24Hours()
        {
            _subscriptionsTitle ??= "Subscriptions 24 Hours";
            _subscriptionsText ??= "Your subscription will expire after 7 days!";
        }
    }
}
