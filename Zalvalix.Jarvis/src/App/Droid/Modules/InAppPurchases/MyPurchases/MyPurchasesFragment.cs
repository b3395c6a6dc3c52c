/*
 * Shows the user's purchases in two lists, active and deactivated subscriptions, and offers a
 * restore action. Loading starts from OnResume or from UserVisibleHint turning true, whichever
 * happens while the fragment is both resumed and visible. LoadData asks the billing service for
 * purchases, and both its success and failure callbacks clear the in-call flag that LoadData set.
 * On the UI thread, the results become header-plus-items lists that feed two
 * MyPurchasesRecyclerAdapter instances; these are created on the first load and refreshed
 * afterwards. The fragment itself is passed as the store item listener, so buy taps in the
 * deactivated list reach MakePurchasePackage.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store;
using Zalvalix.Jarvis.Shared;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Service.InAppBilling.Enums;
using Zalvalix.Service.InAppBilling.Models;
using static Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store.StoreViewHolder;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.MyPurchases
{
    public class MyPurchasesFragment : InAppPurchaseInnerAbstractFragment, View.IOnClickListener
    {
        private RecyclerView _activesubscribtionsRecycler;
        private MyPurchasesRecyclerAdapter _activeSubscriptionsAdapter;
        private MyPurchasesRecyclerAdapter _deactiveSubscriptionsAdapter;
        private ProgressBar _progressLoader;
        private RelativeLayout _restoreRl;
        private TextView _restoreTitleTv;
        private Button _restoreBtn;
        private ProgressBar _restoreProgresBar;

        /// <summary>
        /// This setter handles becoming visible after the fragment has resumed, while OnResume
        /// handles resuming while already visible, so data loads whichever order the two events
        /// come in.
        /// </summary>
        public override bool UserVisibleHint
        {
            get { return base.UserVisibleHint; }
            set
            {
                if (value && IsResumed)
                {
                    LoadData();
                }
                base.UserVisibleHint = value;
            }
        }

        public static MyPurchasesFragment NewInstance()
        {
            return new MyPurchasesFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_my_purchases, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Active Subscription Recyler
            RecyclerView.LayoutManager activeSubscriptionLayout = new LinearLayoutManager(view.Context);
            _activesubscribtionsRecycler = view.FindViewById<RecyclerView>(Resource.Id.activeSubscribtionRecycler);
            _activesubscribtionsRecycler.SetLayoutManager(activeSubscriptionLayout);

            // _layoutManager and _recyclerView belong to the base fragment; here that recycler
            // shows the deactivated subscriptions.
            _layoutManager = new LinearLayoutManager(view.Context);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.storeRecyclerView);
            _recyclerView.SetLayoutManager(_layoutManager);

            _progressLoader = view.FindViewById<ProgressBar>(Resource.Id.progressLoader);

            _restoreRl = view.FindViewById<RelativeLayout>(Resource.Id.restoreRl);
            _restoreTitleTv = view.FindViewById<TextView>(Resource.Id.restoreTitleTv);
            _restoreBtn = view.FindViewById<Button>(Resource.Id.restoreBtn);
            _restoreProgresBar = view.FindViewById<ProgressBar>(Resource.Id.restoreProgressBar);
            // If TextLocalization is null, both restore labels are set to null text.
            var textLoc = ((DistoApplication)view.Context.ApplicationContext).TextLocalization;
            _restoreTitleTv.Text = textLoc?.GetLocalizedText("in_app_purchases.restore_subscriptions");
            _restoreBtn.Text = textLoc?.GetLocalizedText("in_app_purchases.restore_btn");
            _restoreBtn.SetOnClickListener(this);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();

            ((BaseActivity)Activity).SetFirebaseCurrentScreen("MyPurchasesScreen");

            if (UserVisibleHint)
            {
                LoadData();
            }
        }

        private void OnMyPurchasesReceived(MyPurchasesData data)
        {
            // The flag is cleared before the null check, so even a null result lets the next
            // LoadData start a new request.
            _isInCall = false;

            if (data is null)
                return;

            // All view work is posted to the UI thread because this runs from a billing service
            // callback.
            Activity.RunOnUiThread(() =>
            {
                _progressLoader.Visibility = ViewStates.Gone;

                ITextLocalization textLocalization = ((DistoApplication)Activity.BaseContext.ApplicationContext).TextLocalization;

                List<object> activeSubscribtionsList = new List<object>();
                List<object> deactiveSubscribtionsList = new List<object>();

                // ACTIVE SUBSCRIPTIONS
                activeSubscribtionsList.Add(textLocalization.GetLocalizedText("in_app_purchases.active_subscribtions"));

                if (data is not null && data.Active is not null && data.Active.Count > 0)
                {
                    activeSubscribtionsList.AddRange(data.Active);
                }
                else
                {
                    activeSubscribtionsList.Add(new NoElementsItem());
                }

                // DEACTIVATED SUBSCRIPTIONS

                deactiveSubscribtionsList.Add(textLocalization.GetLocalizedText("in_app_purchases.deactivated_subscribtions"));

                if (data is not null && data.Deactivated is not null && data.Deactivated.Count > 0)
                {
                    deactiveSubscribtionsList.AddRange(data.Deactivated);
                }
                else
                {
                    deactiveSubscribtionsList.Add(new NoElementsItem());
                }

                // Each adapter is built once and then reused, so later loads only swap its item
                // list.
                if (_activeSubscriptionsAdapter is null)
                {
                    // Only the active adapter receives a remove action, and the fragment is passed
                    // as the listener for store rows.
                    _activeSubscriptionsAdapter = new MyPurchasesRecyclerAdapter(activeSubscribtionsList, this, textLocalization, (storeId, subscriptionType) =>
                    {
                        // An unlimited purchase is consumed through the billing service, and once
                        // that completes the home module is activated. A recurring subscription
                        // instead logs an event and opens the store's cancellation flow.
                        if (subscriptionType == SubscriptionType.unlimited)
                        {
                            var app = (IDistoJarvisApplication)Activity.Application;
                            var service = app?.InAppBillingService;
                            if (service is null) return;

                            service.ConsumeUnlimitedPurchase(storeId, () =>
                            {
                                app?.TryActivateModule(typeof(Service.AppController.Modules.Home.ModuleJarvisHomeModel), new DataModel.ApplicationManagement.ApplicationData.ActivationArgs());
                            });
                        }
                        else
                        {
                            var key = FirebaseUtil.GetPurchaseEvent(false, false, storeId);
                            ((ModuleActivity)Activity)?.LogFirebaseEvent(key);

                            GoToStoreToCancelSubsription();
                        }
                    });

                    _activesubscribtionsRecycler.SetAdapter(_activeSubscriptionsAdapter);
                }
                else
                {
                    _activeSubscriptionsAdapter.UpdateItems(activeSubscribtionsList);
                }

                // DEACTIVATED SUBSCRIPTIONS 

                if (_deactiveSubscriptionsAdapter is null)
                {
                    // No remove action is passed here, so this adapter's holders get a null
                    // action.
                    _deactiveSubscriptionsAdapter = new MyPurchasesRecyclerAdapter(deactiveSubscribtionsList, this, textLocalization);

                    _recyclerView.SetAdapter(_deactiveSubscriptionsAdapter);
                }

                else
                {
                    _deactiveSubscriptionsAdapter.UpdateItems(deactiveSubscribtionsList);
                }
            });
        }

        public override void LoadData()
        {
            // The lock and the _isInCall flag stop overlapping triggers (resume, visibility
            // change, successful restore) from starting a second request while one is pending.
            lock (_syncLock)
            {
                if (_isInCall)
                {
                    return;
                }

                _isInCall = true;
                var application = (DistoApplication)Activity.Application;
                var service = application.InAppBillingService;
                if (service is null)
                    return;

                service.GetMyPurchases(
                    (data) =>
                    {
                        OnMyPurchasesReceived(data);
                    },
                    (error) =>
                    {
                        OnMyPurchasesFail(error, application);
                    }
                );
            }
        }

        /// <summary>
        /// Handles the restore button by swapping it for a progress bar while the billing service
        /// restores Google Play purchases.
        /// </summary>
        public void OnClick(View v)
        {
            _restoreProgresBar.Visibility = ViewStates.Visible;
            _restoreBtn.Visibility = ViewStates.Gone;

            var application = (DistoApplication)Activity.Application;
            application.InAppBillingService?.RestoreGooglePurchases((isSuccessfulRestore) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    // On success, the locally stored Google Play purchase data is removed and the
                    // lists reload; a false result shows the localized failure message in a long
                    // toast.
                    if (isSuccessfulRestore)
                    {
                        Logger.Info("Successful Restore!");
                        application?.RemoveGooglePlayPurchaseDataFromSharedPref();
                        LoadData();
                    }
                    else
                    {
                        var unsuccessfulRestoreMsg = application.TextLocalization.GetLocalizedText("in_app_purchases.unsuccessful_restore_msg");
                        Toast.MakeText(v.Context, unsuccessfulRestoreMsg, ToastLength.Long).Show();
                    }

                    // Both outcomes, and the error callback below, bring the button back and hide
                    // the progress bar.
                    _restoreBtn.Visibility = ViewStates.Visible;
                    _restoreProgresBar.Visibility = ViewStates.Gone;
                });
                
            },
            () =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    Logger.Info("Restore is UnSuccessful!");
                    _restoreBtn.Visibility = ViewStates.Visible;
                    _restoreProgresBar.Visibility = ViewStates.Gone;
                });
            });
        }

        /// <summary>
        /// Clears the in-call flag so the next LoadData can retry. It also hides the loader on the
        /// UI thread if the view exists, then hands the error to the shared billing error helper.
        /// </summary>
        private void OnMyPurchasesFail(AppBillingError error, DistoApplication application)
        {
            _isInCall = false;
            Activity?.RunOnUiThread(() =>
            {
                if (_progressLoader is not null)
                {
                    _progressLoader.Visibility = ViewStates.Gone;
                }
            });
            Utils.AppBillingErrorHelper.CatchBillinError(error, application);
        }

        /// <summary>
        /// Reached from store rows in the deactivated list. It logs the purchase event with flags
        /// false and true, then starts the purchase with the item's store id and unlimited flag.
        /// </summary>
        public override void MakePurchasePackage(StoreItem storeItem)
        {
            var key = FirebaseUtil.GetPurchaseEvent(false, true, storeItem.StoreId);
            ((ModuleActivity)Activity)?.LogFirebaseEvent(key);
            PurchasePackage(storeItem.StoreId, storeItem.IsUnlimited);
        }
    }
}
