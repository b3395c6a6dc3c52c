/*
 * Declares one Notify call taking a request code, total milliseconds, and extend, false by
 * default.
 */
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;

namespace Zalvalix.DataModel.ApplicationManagement.NotificationService
{
    public interface INotificationHelper
    {
        void Notify(int rquestCode, long totalMillis, bool extend = false);
    }
}
