/*
 * Rebuilds the subscription notification schedule after the device restarts, because alarms set
 * through AlarmManager do not survive a reboot.
 */
using Android.App;
using Android.Content;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.NotificationService;
using Zalvalix.Jarvis.Shared.Configuration;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.Persistence;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Droid.Wrappers;

namespace Zalvalix.Jarvis.App.Droid.Utility.Notifications
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class BootBroadcastReceiver : BroadcastReceiver
    {
        private INotificationManager notificationManager;

        public override void OnReceive(Context context, Intent intent)
        {
            // Exits for any other action, so only a completed boot triggers the rescheduling.
            if (!intent.Action.Equals(Intent.ActionBootCompleted))
                return;

            var configurationData = AppConfigManager.AppConfig.ConfigData;
            IStorePersistence persistence = new StorePersistence(new SystemIo(context, configurationData.DirectoryName,
                configurationData.FolderName));
            // This helper is created without localization, so any titles and texts it sends are
            // null and NotificationService falls back to its built-in strings.
            INotificationHelper notificationHelper = new DroidNotificationHelper(context);
            notificationManager = new JarvisNotificationManager(notificationHelper, persistence);
            notificationManager.Schedule();
        }
    }
}
