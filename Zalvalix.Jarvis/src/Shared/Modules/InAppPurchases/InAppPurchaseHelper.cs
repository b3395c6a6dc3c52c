using System;
using System.Collections.Generic;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.InAppPurchase;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.AppController.Modules.InAppPurchase;

namespace Zalvalix.Jarvis.Shared.Modules.InAppPurchases
{
    /// <summary>
    /// The functionalities bought, as the billing service reports them: the item ids of its home
    /// data and verified purchases, and the stored purchases that have not expired. Nothing counts
    /// as bought until one of those reports it.
    /// </summary>
    public class InAppPurchaseHelper : IPurchaseValidator
    {
        private static readonly InAppPurchaseHelper _instance = new InAppPurchaseHelper();

        private readonly object _lock = new object();
        private readonly HashSet<int> _purchasedItems = new HashSet<int>();
        private DistoApplication _appContext;

        /// <summary>
        /// Raised whenever the set of bought functionalities changes.
        /// </summary>
        public event EventHandler InAppPurchaseChanged;

        /// <summary>
        /// Set by the home page when the billing service reports items that differ from the known
        /// ones.
        /// </summary>
        public bool HasNewPurchase { get; set; }

        public static bool AreItemsPurchased => _instance.GetPurchasedItems().Length > 0;

        public static InAppPurchaseHelper Instance()
        {
            return _instance;
        }

        public void AddAppContext(DistoApplication appContext)
        {
            _appContext = appContext;
        }

        public bool IsItemPurchised(FunctionalityEnum item)
        {
            lock (_lock)
            {
                return _purchasedItems.Contains((int)item);
            }
        }

        /// <summary>
        /// True when the given item ids are not the same set as the known ones.
        /// </summary>
        public bool ContainDeferentItem(int[] items)
        {
            lock (_lock)
            {
                return !_purchasedItems.SetEquals(items ?? new int[0]);
            }
        }

        /// <summary>
        /// Replaces the known items with the ones the billing service reports now.
        /// </summary>
        public void UpdatePurchasedItems(int[] items)
        {
            lock (_lock)
            {
                _purchasedItems.Clear();
                _purchasedItems.UnionWith(items ?? new int[0]);
            }

            InAppPurchaseChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the items of a verified purchase.
        /// </summary>
        public void AddPurchasedItems(int[] items)
        {
            if (items == null || items.Length == 0)
            {
                return;
            }

            lock (_lock)
            {
                _purchasedItems.UnionWith(items);
            }

            InAppPurchaseChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the stored purchases whose end date has not passed. Raises no change: the home page
        /// loads them before its tiles exist and updates the tiles itself right after.
        /// </summary>
        public void AddItemFunctionalityData(IList<FunctionalityEntry> entries)
        {
            var valid = entries?.Where(e => e.EndDateTime >= DateTime.Today).Select(e => (int)e.Id) ?? new int[0];
            lock (_lock)
            {
                _purchasedItems.UnionWith(valid);
            }
        }

        /// <summary>
        /// Runs the action when the functionality is bought; otherwise opens the store page.
        /// </summary>
        public void AddFunctionalityItemAction(FunctionalityEnum item, Action action)
        {
            if (IsItemPurchised(item))
            {
                action?.Invoke();
            }
            else
            {
                _appContext?.TryActivateModulePage(typeof(ModuleInAppPurchaseModel), typeof(PageInAppPurchaseModel), new ActivationArgs());
            }
        }

        private int[] GetPurchasedItems()
        {
            lock (_lock)
            {
                return _purchasedItems.ToArray();
            }
        }
    }
}
