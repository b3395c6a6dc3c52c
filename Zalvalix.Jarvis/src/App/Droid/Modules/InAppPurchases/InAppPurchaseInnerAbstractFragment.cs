/*
 * Shared base for the tab pages of the purchase screen, holding the purchase flow they have in
 * common. PurchasePackage asks the application's billing service to buy a store id, storing the
 * Play purchase data and the store id in shared preferences along the way, and the verified result
 * comes back through VerifyData. A verified purchase is saved to the page model and to
 * InAppPurchaseHelper, the stored Play data is removed, and the subclass's LoadData refreshes the
 * page. A null result offers a retry dialog that replays the stored Play data through
 * VerifyPurchase on a worker task. _isInCall marks a request in progress and is cleared by
 * VerifyData and SomethingWentWrongMsg.
 */
using Android.OS;
using Android.Util;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.MessageDialog;
using static Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store.StoreViewHolder;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Modules.InAppPurchases;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Service.InAppBilling.Models;
using Zalvatia.Framework.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zalvalix.Jarvis.Shared.Utility.Extensions;
using LogLevel = Zalvatia.Framework.Logging.LogLevel;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases
{
    public abstract class InAppPurchaseInnerAbstractFragment : Fragment, IStoreItemListener
    {
        protected static readonly ILogger Logger = LogManager.GetLogger(typeof(InAppPurchaseInnerAbstractFragment));
        private const string PlayStoreUrl = "https://play.google.com/store/account/subscriptions";

        /// <summary>
        /// True while a load or purchase request is outstanding; StoreFragment.LoadData checks it
        /// under _syncLock to skip overlapping calls.
        /// </summary>
        protected bool _isInCall;
        protected object _syncLock = new object();
        protected RecyclerView _recyclerView;
        protected LinearLayoutManager _layoutManager;
        /// <summary>
        /// Implemented by each page to fetch its list again; it is also called after a verified
        /// purchase so the page shows the new state.
        /// </summary>
        public abstract void LoadData();
        public abstract void MakePurchasePackage(StoreItem storeItem);

        /// <summary>
        /// Set by InAppPurchasePagerAdapter when it creates the page; SavePurchaseDataInStore
        /// writes purchases through it.
        /// </summary>
        public PageInAppPurchaseModel Model { get; set; }

        protected void PurchasePackage(string storeId, bool isUnlimited)
        {
            Log.Info("MakePurchase: storeId - ", storeId);
            DistoApplication application = (DistoApplication)Activity.Application;

            IInAppBillingService appBillingService = application.InAppBillingService;
            // The first callback passes the verification result to VerifyData; the last two store
            // the Play purchase data and the store id in shared preferences, which
            // StoreFragment.LoadData reads to resume an unfinished purchase.
            appBillingService?.MakePurchase(storeId, isUnlimited, (data) => VerifyData(data, application, appBillingService), null, verifyData =>
            {
                application?.SaveReceiveVerifyDataFromGooglePlayInSharePref(verifyData);
            }, () =>
            {
                application?.SaveStoreIdInSharePref(storeId);
            });
        }

        protected void VerifyData(VerifyData data, DistoApplication application, IInAppBillingService appBillingService)
        {
            // Cleared before branching so a new request can start whichever way verification went.
            _isInCall = false;
            if (data != null)
            {
                Logger.Info("The user made a successful purchase to Back end.");
                UpdateInfoInStorageAndLoadData(application, data);
            }
            else
            {
                Logger.Info("Unsuccessful saved purchase in the back end - purchase data is null.");
                // The retry button replays the stored Play data through RetryAgainRequest instead
                // of starting a new purchase.
                MessageDialogViewModel model = new MessageDialogViewModel("in_app_purchases.try_again.title", "in_app_purchases.try_again.description",
                    "in_app_purchases.try_again.try_again_btn", () => RetryAgainRequest(application, appBillingService), true);
                ShowWrongMessage(model);
            }
        }

        protected void SomethingWentWrongMsg(DistoApplication apllication, AppBillingError error = null)
        {
            _isInCall = false;
            if (error != null)
            {
                // A concrete billing error is handled by AppBillingErrorHelper; only a null error
                // shows the generic dialog below.
                AppBillingErrorHelper.CatchBillinError(error, apllication);
            }
            else
            {
                Logger.Info("Showing message for faild purchase.");
                MessageDialogViewModel model = new MessageDialogViewModel("in_app_purchases.smth_went_wrong.title", "in_app_purchases.smth_went_wrong.description",
                                                                            "in_app_purchases.smth_went_wrong.ok_btn", true);
                ShowWrongMessage(model);
            }
        }

        private void ShowWrongMessage(MessageDialogViewModel dialogVm)
        {
            // Dialogs must be shown on the UI thread, and this method is reached from billing
            // callbacks and from the background retry task.
            Activity.RunOnUiThread(() =>
            {
                MessageDialog dialog = FragmentManager.FindFragmentByTag("dialog.message") as MessageDialog;
                if (dialog != null && dialog.IsVisible)
                {
                    dialog.Dismiss();
                }

                dialog = CustomDialogFragment.NewInstance<MessageDialog, MessageDialogViewModel>(dialogVm);
                dialog.Show(FragmentManager, Constants.Dialogs.DialogYesNo);
            });
        }

        private void SavePurchaseDataInStore(VerifyData data)
        {
            (Activity as ModuleActivity)?.LogFirebaseEvent("Purchase_Successful");

            // Records the unlocked functionality with its expiration days in the page model, then
            // adds the functionality id to the helper's purchased items.
            this.Model.SavePurchase(data.FunctionalityId, data.ExpirationDays);
            InAppPurchaseHelper.Instance().AddPurchasedItems(data.FunctionalityId);
        }

        private void RetryAgainRequest(DistoApplication application, IInAppBillingService appBillingService)
        {
            // Reads the Play data stored by PurchasePackage; the list is indexed with positions
            // the billing service exposes as SignedData and Signature.
            IList<string> verifyData = application?.GetGooglePlayVerifyDataFromSharedPref();
            // VerifyPurchase is waited on by blocking on Result, so the call runs on a worker task
            // rather than on the UI thread.
            Task.Factory.StartNew(() =>
            {
                VerifyData data = appBillingService.VerifyPurchase(verifyData[appBillingService.SignedData], verifyData[appBillingService.Signature],
                                                                    string.Empty, string.Empty, null).Result;
                if (data != null)
                {
                    UpdateInfoInStorageAndLoadData(application, data);
                }
                else
                {
                    SomethingWentWrongMsg(application);
                }
            });
        }

        /// <summary>
        /// The purchase is saved before the stored Play data is cleared, and LoadData runs last, so
        /// StoreFragment.LoadData no longer finds pending Play data and does not take its retry
        /// branch.
        /// </summary>
        private void UpdateInfoInStorageAndLoadData(DistoApplication application, VerifyData data)
        {
            SavePurchaseDataInStore(data);
            application.RemoveGooglePlayPurchaseDataFromSharedPref();
            LoadData();
        }

        /// <summary>
        /// Opens the Play Store subscriptions page through SyncedLauncher, so cancelling happens
        /// outside the app.
        /// </summary>
        protected void GoToStoreToCancelSubsription()
        {
            SyncedLauncher.Open(PlayStoreUrl);
        }
    }
}
