// Stand-in for Google Play Billing and the vendor's purchase server (the app's InAppBillingService behind Zalvalix.Service.InAppBilling's
// IInAppBillingService), which are not rebuilt here. It answers as for a user who has bought nothing: the purchase
// server is reachable and there is an account, but the store offers no package, a purchase is never made, nothing
// is verified or restored, and the home data hold no items. Only a test's own call (SetPurchaseForTest, internal)
// may set an item bought. Callbacks run at once on the caller's thread, except the purchase token's, which comes
// back later on a worker thread as Play's billing client answers its connection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zalvalix.Service.InAppBilling.Enums;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Service.InAppBilling
{
    public class InAppBillingService : IInAppBillingService
    {
        private const string NoBillingMessage = "Google Play billing is not available";

        private readonly IAppBillingLogger _logger;
        private readonly object _gate = new object();
        private readonly List<PurchasedItem> _purchases = new List<PurchasedItem>();
        private string _receiptId = "";

        public InAppBillingService(IAppBillingLogger logger)
        {
            _logger = logger;
        }

        public string ReceiptId { get { lock (_gate) return _receiptId; } }

        public string PreviousReceiptId => "";

        public int SignedData => 0;

        public int Signature => 1;

        /// <summary>
        /// Test-only: records storeId as bought, unlocking functionalityIds (FunctionalityEnum values) for
        /// expirationDays, as if Play and the purchase server had confirmed it.
        /// </summary>
        internal void SetPurchaseForTest(string storeId, int[] functionalityIds, int expirationDays, bool isUnlimited = false)
        {
            lock (_gate)
            {
                _purchases.RemoveAll(p => p.StoreId == storeId);
                _purchases.Add(new PurchasedItem
                {
                    StoreId = storeId,
                    Type = isUnlimited ? SubscriptionType.unlimited : SubscriptionType.lite,
                    TitleKey = storeId,
                    LocalizedPrice = "",
                    Items = functionalityIds ?? new int[0],
                    ExpirationDays = expirationDays,
                });
                _receiptId = storeId;
            }
        }

        public void CheckForInternetConnection(Action<bool> onChecked)
        {
            onChecked?.Invoke(true);
        }

        public void CheckForGoogleAccount(Action<bool> onChecked)
        {
            onChecked?.Invoke(true);
        }

        public void InitalizePurchaseToken(Action<string> onInitialized)
        {
            Task.Run(() => onInitialized?.Invoke(ReceiptId));
        }

        public void GetStoreList(Action<StoreData> onReceived, Action<AppBillingError> onError)
        {
            _logger?.LogRequest(nameof(GetStoreList));
            onReceived?.Invoke(new StoreData { StoreList = new List<StoreItem>() });
        }

        public void GetMyPurchases(Action<MyPurchasesData> onReceived, Action<AppBillingError> onError)
        {
            _logger?.LogRequest(nameof(GetMyPurchases));
            List<PurchasedItem> active;
            lock (_gate)
                active = _purchases.ToList();
            onReceived?.Invoke(new MyPurchasesData { Active = active, Deactivated = new List<StoreItem>() });
        }

        public void PingForHomeData(Action<HomeData> onReceived, Action<AppBillingError> onError, string receiptId, bool forceUpdate)
        {
            _logger?.LogRequest(nameof(PingForHomeData));
            int[] items;
            lock (_gate)
                items = _purchases.SelectMany(p => p.Items).Distinct().ToArray();
            onReceived?.Invoke(new HomeData { Items = items });
        }

        public void MakePurchase(string storeId, bool isUnlimited, Action<VerifyData> onVerified, Action<AppBillingError> onError,
            Action<IList<string>> onGooglePlayData, Action onStarted)
        {
            _logger?.LogMessage(nameof(MakePurchase) + " " + storeId + ": " + NoBillingMessage);
            onError?.Invoke(new AppBillingError(AppBillingExceptionEnum.TransactionFailureException, NoBillingMessage));
        }

        public void RetryMakePurchase(IList<string> googlePlayData, Action onSuccess, Action<AppBillingError> onError)
        {
            _logger?.LogMessage(nameof(RetryMakePurchase) + ": " + NoBillingMessage);
            onError?.Invoke(new AppBillingError(AppBillingExceptionEnum.TransactionFailureException, NoBillingMessage));
        }

        public void CheckIfPurchaseExistInGooglePlayStore(string storeId, bool isUnlimited, Action<VerifyData> onVerified, Action<AppBillingError> onError,
            Action<IList<string>> onGooglePlayData, Action onNotFound)
        {
            PurchasedItem bought;
            lock (_gate)
                bought = _purchases.FirstOrDefault(p => p.StoreId == storeId);
            if (bought == null)
            {
                onNotFound?.Invoke();
                return;
            }
            onVerified?.Invoke(new VerifyData { FunctionalityId = bought.Items, ExpirationDays = bought.ExpirationDays });
        }

        public Task<VerifyData> VerifyPurchase(string signedData, string signature, string receiptId, string previousReceiptId, Action<AppBillingError> onError)
        {
            PurchasedItem bought;
            lock (_gate)
                bought = _purchases.FirstOrDefault(p => p.StoreId == receiptId);
            return Task.FromResult(bought == null ? null : new VerifyData { FunctionalityId = bought.Items, ExpirationDays = bought.ExpirationDays });
        }

        public void RestoreGooglePurchases(Action<bool> onRestored, Action onFailed)
        {
            onRestored?.Invoke(false);
        }

        public void ConsumeUnlimitedPurchase(string storeId, Action onConsumed)
        {
            lock (_gate)
            {
                _purchases.RemoveAll(p => p.StoreId == storeId && p.Type == SubscriptionType.unlimited);
                if (_purchases.Count == 0)
                    _receiptId = "";
            }
            onConsumed?.Invoke();
        }
    }
}
