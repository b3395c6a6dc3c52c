using System;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.NotificationService;

namespace Zalvalix.Jarvis.App.Droid.Utility.Notifications
{
    /// <summary>
    /// Schedules the subscription reminders from the purchases kept in the store persistence: one
    /// seven days before a subscription ends and one when it has ended. The request code of each
    /// reminder is the functionality id, so re-scheduling replaces the earlier alarm.
    /// </summary>
    public class JarvisNotificationManager : INotificationManager
    {
        private const int DaysBeforeExpiry = 7;

        private readonly INotificationHelper _notificationHelper;

        public IStorePersistence StorePersistence { get; }

        public JarvisNotificationManager(INotificationHelper notificationHelper, IStorePersistence storePersistence)
        {
            _notificationHelper = notificationHelper;
            StorePersistence = storePersistence;
        }

        public void Schedule()
        {
            var now = DateTime.Now;
            foreach (var entry in StorePersistence.LoadStorePersistance())
            {
                var remindAt = entry.EndDateTime.AddDays(-DaysBeforeExpiry);
                if (remindAt > now)
                {
                    _notificationHelper.Notify((int)entry.Id, ToUnixMillis(remindAt));
                }

                if (entry.EndDateTime > now)
                {
                    _notificationHelper.Notify((int)entry.Id, ToUnixMillis(entry.EndDateTime), true);
                }
            }
        }

        public void ShowExpireNotification()
        {
            var now = DateTime.Now;
            foreach (var entry in StorePersistence.LoadStorePersistance())
            {
                if (entry.EndDateTime <= now)
                {
                    _notificationHelper.Notify((int)entry.Id, ToUnixMillis(now), true);
                }
            }
        }

        private static long ToUnixMillis(DateTime time)
        {
            return new DateTimeOffset(time).ToUnixTimeMilliseconds();
        }
    }
}
