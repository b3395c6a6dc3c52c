using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Service.InAppBilling
{
    /// <summary>
    /// Purchases through Google Play, verified by the vendor's purchase server. Results arrive
    /// through the callbacks, possibly off the UI thread; failures through the AppBillingError
    /// callbacks.
    /// </summary>
    public interface IInAppBillingService
    {
        /// <summary>
        /// Receipt (purchase token) of the current purchase; empty when there is none.
        /// </summary>
        string ReceiptId { get; }

        string PreviousReceiptId { get; }

        /// <summary>
        /// Index of the signed purchase data in the Google Play data lists the callbacks hand out.
        /// </summary>
        int SignedData { get; }

        /// <summary>
        /// Index of the signature in the Google Play data lists the callbacks hand out.
        /// </summary>
        int Signature { get; }

        void CheckForInternetConnection(Action<bool> onChecked);

        void CheckForGoogleAccount(Action<bool> onChecked);

        void InitalizePurchaseToken(Action<string> onInitialized);

        void GetStoreList(Action<StoreData> onReceived, Action<AppBillingError> onError);

        void GetMyPurchases(Action<MyPurchasesData> onReceived, Action<AppBillingError> onError);

        void PingForHomeData(Action<HomeData> onReceived, Action<AppBillingError> onError, string receiptId, bool forceUpdate);

        /// <summary>
        /// Buys storeId in Google Play and verifies it with the purchase server. onStarted runs when
        /// the Play purchase starts, onGooglePlayData with Play's data before verification.
        /// </summary>
        void MakePurchase(string storeId, bool isUnlimited, Action<VerifyData> onVerified, Action<AppBillingError> onError,
            Action<IList<string>> onGooglePlayData, Action onStarted);

        /// <summary>
        /// Sends Play data saved from an earlier purchase to the purchase server again.
        /// </summary>
        void RetryMakePurchase(IList<string> googlePlayData, Action onSuccess, Action<AppBillingError> onError);

        /// <summary>
        /// Looks storeId up in Google Play: a found purchase is verified; onNotFound runs when Play
        /// has none.
        /// </summary>
        void CheckIfPurchaseExistInGooglePlayStore(string storeId, bool isUnlimited, Action<VerifyData> onVerified, Action<AppBillingError> onError,
            Action<IList<string>> onGooglePlayData, Action onNotFound);

        /// <summary>
        /// The verified purchase, or null when the purchase server does not confirm it.
        /// </summary>
        Task<VerifyData> VerifyPurchase(string signedData, string signature, string receiptId, string previousReceiptId, Action<AppBillingError> onError);

        void RestoreGooglePurchases(Action<bool> onRestored, Action onFailed);

        void ConsumeUnlimitedPurchase(string storeId, Action onConsumed);
    }
}
