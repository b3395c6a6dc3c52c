/*
 * Exposes an IStorePersistence alongside parameterless calls to schedule and to show an expiry
 * notification.
 */
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;

namespace Zalvalix.DataModel.ApplicationManagement.NotificationService
{
    public interface INotificationManager
    {
        IStorePersistence StorePersistence { get; }

        void Schedule();

        void ShowExpireNotification();
    }
}
