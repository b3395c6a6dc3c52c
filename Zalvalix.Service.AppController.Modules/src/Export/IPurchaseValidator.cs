using System;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;

namespace Zalvalix.Service.AppController.Modules.Export
{
    /// <summary>
    /// Runs an action only for a purchased functionality; otherwise the purchase flow takes over.
    /// </summary>
    public interface IPurchaseValidator
    {
        void AddFunctionalityItemAction(FunctionalityEnum functionality, Action action);
    }
}
