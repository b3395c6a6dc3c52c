/*
 * Records purchased functionalities as date ranges that start today, in the store persistence
 * taken from the notification manager, and then asks the notification manager to reschedule.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.DataModel.ApplicationManagement.NotificationService;

namespace Zalvalix.Service.AppController.Modules.InAppPurchase
{
    public class PageInAppPurchaseModel : PageModel
    {
        private readonly IStorePersistence _storePersistence;
        private readonly INotificationManager _notificationManager;

        public bool IsFromSideMenu { get; set; }

        public PageInAppPurchaseModel(INotificationManager notificationManager)
        {
            _notificationManager = notificationManager;
            _storePersistence = notificationManager.StorePersistence;
        }

        /// <summary>
        /// Ids not defined in FunctionalityEnum are skipped, and so is every entry when days is
        /// negative. Example: days 30 gives a range from today at midnight to midnight 30 days
        /// later. Schedule runs once after the loop, even if nothing was saved, but not when the
        /// array is null or empty.
        /// </summary>
        public void SavePurchase(int[] functionalityIds, int days)
        {
            if (functionalityIds == null || functionalityIds.Length == 0)
            {
                return;
            }

            foreach (var functionalityId in functionalityIds)
            {
                if (Enum.IsDefined(typeof(FunctionalityEnum), functionalityId))
                {
                    DateTime today = DateTime.Today;
                    if(days >= 0)
                    {
                        var functionality = new FunctionalityEntry
                        {
                            Id = (FunctionalityEnum)functionalityId,
                            StartDateTime = today,
                            EndDateTime = today.AddDays(days),
                        };

                        _storePersistence.AddFunctionality(functionality);
                        Logger.Info($"SavePurchase: Id - {functionality.Id} StartDateTime - {functionality.StartDateTime} EndDateTime - {functionality.EndDateTime}");
                    }
                }
            }

            _notificationManager.Schedule();
        }
    }
}
