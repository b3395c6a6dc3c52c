/*
 * Store tab of the purchase screen: lists packages that can be bought and starts purchases. Before
 * showing the list, LoadData resumes any unfinished purchase found in shared preferences: stored
 * Play data is retried, a stored store id is checked against Play, and otherwise the store list is
 * simply fetched. Results reach the screen through OnStorePackagesReceived or OnStorePackagesFail,
 * which clear the in-call flag and hide the loader on the UI thread. LoadData runs when the view
 * is created with stored purchase state, when the tab becomes visible while resumed, when a
 * purchase token arrives, and after a verified purchase. Trial subscriptions go through a
 * confirmation dialog before PurchasePackage is called.
 */
using System;
using System.Collections.Generic;

using Android.Content.Res;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs;
using Zalvalix.Jarvis.App.Droid.Controls.Dialogs.Base;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Jarvis.Shared.Utility.Extensions;
using Zalvalix.Jarvis.Shared.Utility;
using Zalvalix.Service.AppController;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Service.InAppBilling.Models;
using Android.Util;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases.Store
{
    public class StoreFragment : InAppPurchaseInnerAbstractFragment
    {
        private StoreRecyclerAdapter _storeAdapter;
        private ITextLocalization _textLocalization;

        private ProgressBar _progressLoader;
        private TextView _descriptionTv;

        /// <summary>
        /// Orientation seen at the last resume or change, so OnConfigurationChanged reacts only to
        /// a real rotation.
        /// </summary>
        private Android.Content.Res.Orientation lastPageOrientation;
        private ISpanned _escapedText;

        /// <summary>
        /// Returns the yes/no dialog model the application keeps under the DialogYesNo key, or null
        /// when none is stored; used to show the dialog again after a rotation.
        /// </summary>
        public YesNoDialogViewModel YesNoDialogViewModel
        {
            get
            {
                DistoApplication application = (DistoApplication)(Activity as ModuleActivity)?.Application;
                YesNoDialogViewModel yesNoDialogViewModel = null;
                if (application.DialogViewModels.ContainsKey(Constants.Dialogs.DialogYesNo))
                {
                    yesNoDialogViewModel = application.DialogViewModels[Constants.Dialogs.DialogYesNo] as YesNoDialogViewModel;
                }

                return yesNoDialogViewModel;
            }
        }

        /// <summary>
        /// The pager sets this when a tab is selected; the store reloads only if the fragment is
        /// already resumed, because LoadData needs the hosting activity and the views.
        /// </summary>
        public override bool UserVisibleHint
        {
            get => base.UserVisibleHint;
            set
            {
                if (value && IsResumed)
                {
                    LoadData();
                }

                base.UserVisibleHint = value;
            }
        }

        #region LifeCycle

        public static StoreFragment NewInstance()
        {
            return new StoreFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_store, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The application is reached through the view's context, and the cast assumes its
            // class is DistoApplication.
            DistoApplication application = (DistoApplication)view.Context.ApplicationContext;

            IList<string> googlePlayStoreData = application?.GetGooglePlayVerifyDataFromSharedPref();
            string storeId = application?.GetStoreIdFromSharedPref();

            // Stored Play data or a stored store id means purchase state from an earlier
            // PurchasePackage call is still kept, so LoadData runs at once and resumes from it;
            // otherwise, unless opened from the side menu, the billing service is asked for a
            // purchase token and UpdateStore loads the list when one arrives.
            if (googlePlayStoreData != null || !string.IsNullOrEmpty(storeId))
            {
                LoadData();
            }
            else if (!Model.IsFromSideMenu)
            {
                ((DistoApplication)view.Context.ApplicationContext).InAppBillingService.InitalizePurchaseToken(data => UpdateStore(data));
            }

            _textLocalization = ((DistoApplication)view.Context.ApplicationContext).TextLocalization;
            _layoutManager = new LinearLayoutManager(view.Context);
            _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.store_rv);
            _recyclerView.SetLayoutManager(_layoutManager);
            // On a first view this attaches null; OnStorePackagesReceived creates and attaches the
            // adapter when data arrives, while an adapter kept from an earlier view is attached
            // again here.
            _recyclerView.SetAdapter(_storeAdapter);
            _progressLoader = view.FindViewById<ProgressBar>(Resource.Id.progress_loader);
            _descriptionTv = view.FindViewById<TextView>(Resource.Id.description_tv);
            string unlimitedDescriptionText = _textLocalization.GetLocalizedText("in_app_purchases.unlimited_description");
            _escapedText = EscapeText(unlimitedDescriptionText);
            _descriptionTv.SetText(_escapedText, TextView.BufferType.Normal);
            // LinkMovementMethod makes the links in the HTML description tappable.
            _descriptionTv.MovementMethod = LinkMovementMethod.Instance;
        }

        /// <summary>
        /// Null or empty input gives an empty SpannedString, so the HTML helper is called only with
        /// actual text.
        /// </summary>
        private ISpanned EscapeText(string htmlText)
        {
            ISpanned escapedText = new SpannedString("");
            if (!string.IsNullOrEmpty(htmlText))
            {
                escapedText = BuildVersionUtil.GetTextFromHtml(htmlText, FromHtmlOptions.SeparatorLineBreakList);
            }

            return escapedText;
        }

        /// <summary>
        /// Called back after the purchase token is initialised; a null token or a hidden tab skips
        /// the load and leaves it to the visible-hint setter.
        /// </summary>
        private void UpdateStore(string perchaseToken)
        {
            if (perchaseToken != null && UserVisibleHint)
            {
                LoadData();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            ((BaseActivity)Activity).SetFirebaseCurrentScreen("StoreScreen");
            // Recorded on each resume so the next configuration change is compared against the
            // current orientation.
            lastPageOrientation = Resources.Configuration.Orientation;
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Only a real orientation change matters; if the yes/no dialog is showing, it is
            // replaced by a fresh one built from the model stored on the application.
            if (lastPageOrientation != newConfig.Orientation)
            {
                lastPageOrientation = newConfig.Orientation;
                YesNoDialog dialogFragment = FragmentManager.FindFragmentByTag(Constants.Dialogs.DialogYesNo) as YesNoDialog;
                if (dialogFragment != null && dialogFragment.IsVisible)
                {
                    ShowYesNoPurchasePopUp(YesNoDialogViewModel);
                }
            }
        }
        #endregion

        #region LoadData
        private void OnStorePackagesReceived(StoreData data)
        {
            // Cleared before the UI post so the next LoadData can start even while this UI update
            // is still queued.
            _isInCall = false;
            Activity.RunOnUiThread(() =>
            {
                _progressLoader.Visibility = ViewStates.Gone;
                List<object> storeList = new List<object>();
                // Example: a null result and a result with an empty StoreList both give a one-item
                // list holding NoElementsItem, so the recycler shows a single placeholder row.
                if (data == null)
                {
                    storeList.Add(new NoElementsItem());
                }
                else
                {
                    storeList.AddRange(data.StoreList);
                    if (storeList.Count <= 0)
                    {
                        storeList.Add(new NoElementsItem());
                    }
                }

                // The adapter is created with the first data and updated in place afterwards, so
                // the recycler keeps the same adapter instance.
                if (_storeAdapter == null)
                {
                    _storeAdapter = new StoreRecyclerAdapter(storeList, this, _textLocalization);
                    _recyclerView.SetAdapter(_storeAdapter);
                }
                else
                {
                    _storeAdapter.UpdateItems(storeList);
                }
            });
        }

        public override void LoadData()
        {
            // The lock and _isInCall together allow one request at a time: a call made while one
            // is outstanding returns without doing anything, and the result handlers reset the
            // flag.
            lock (_syncLock)
            {
                if (_isInCall)
                {
                    return;
                }
                _isInCall = true;

                DistoApplication application = (DistoApplication)(Activity as ModuleActivity).Application;
                IInAppBillingService appBillingService = application.InAppBillingService;
                IList<string> googlePlayStoreData = application?.GetGooglePlayVerifyDataFromSharedPref();
                string storeId = application?.GetStoreIdFromSharedPref();

                // Case 1, stored Play data: RetryMakePurchase replays it; on success the store
                // list is fetched and the stored data removed, on failure the error goes to
                // SomethingWentWrongMsg.
                if (googlePlayStoreData != null)
                {
                    Logger.Info("There is saved data received from Play Store about last purchase. Have to make retry request.");
                    appBillingService.RetryMakePurchase(googlePlayStoreData, () =>
                    {
                        appBillingService?.GetStoreList((data) => OnStorePackagesReceived(data), (error) => OnStorePackagesFail(error, application));
                        application.RemoveGooglePlayPurchaseDataFromSharedPref();
                    }, (error) =>
                    {
                        SomethingWentWrongMsg(application, error);
                    });
                }
                else if (!string.IsNullOrEmpty(storeId))
                {
                    // Case 2, only a store id: the literal id "unlimited" marks the unlimited
                    // package. The third callback stores Play data for a later retry and the
                    // fourth fetches the store list; both also call OnStorePackagesFail without
                    // arguments, which clears _isInCall and hides the loader.
                    bool isUnlimited = storeId.Equals("unlimited");
                    appBillingService?.CheckIfPurchaseExistInGooglePlayStore(storeId, isUnlimited,
                                        (data) => VerifyData(data, application, appBillingService),
                                        (error) => OnStorePackagesFail(error, application),
                                        googlePlayStoreData =>
                                        {
                                            application?.SaveReceiveVerifyDataFromGooglePlayInSharePref(googlePlayStoreData);
                                            OnStorePackagesFail();
                                        }, () =>
                                        {
                                            appBillingService?.GetStoreList((data) => OnStorePackagesReceived(data), (error) => OnStorePackagesFail(error, application));
                                            OnStorePackagesFail();
                                        });
                }
                else
                {
                    // Case 3, nothing stored, so only the store list is fetched.
                    appBillingService?.GetStoreList((data) => OnStorePackagesReceived(data),
                                                    (error) => OnStorePackagesFail(error, application));
                }
            }
        }

        /// <summary>
        /// Both parameters are optional; the loader is hidden only if the view has been created,
        /// and the error, which may be null, is passed on to AppBillingErrorHelper.
        /// </summary>
        private void OnStorePackagesFail(AppBillingError error = null, DistoApplication application = null)
        {
            _isInCall = false;
            (Activity as ModuleActivity)?.RunOnUiThread(() =>
            {
                if (_progressLoader != null)
                {
                    _progressLoader.Visibility = ViewStates.Gone;
                }
            });
            AppBillingErrorHelper.CatchBillinError(error, application);
        }
        #endregion

        #region Click

        public override void MakePurchasePackage(StoreItem storeItem)
        {
            string storeId = storeItem.StoreId;
            bool isUnlimited = storeItem.IsUnlimited;
            // Unlimited packages and items without a trial go straight to Play, and only a trial
            // subscription gets the confirmation dialog first; for example Trial true with
            // IsUnlimited false shows the dialog.
            if (isUnlimited || !storeItem.Trial)
            {
                MakePurchaseFromGooglePlay(storeId, isUnlimited);
            }
            else
            {
                ShowFreeTrialSubscriptionPopUp(storeItem);
            }

        }

        private void ShowFreeTrialSubscriptionPopUp(StoreItem storeItem)
        {
            DateTime todayDateTime = DateTime.Today;
            // The trial end shown is today plus 30 days; the localized price and both date strings
            // are passed to the dialog model as an array in that order.
            DateTime endDateTime = DateTime.Today.AddDays(30);

            Action leftAction = () =>
            {
                // used by yesno dialog - no need to do anything extra for a simple dismiss
            };
            // Confirming runs the same purchase path as a direct buy.
            Action rightAction = () =>
            {
                MakePurchaseFromGooglePlay(storeItem.StoreId, storeItem.IsUnlimited);
            };
            YesNoDialogViewModel subscriptionDialogViewModel = new YesNoDialogViewModel(
                        leftAction,
                        rightAction,
                        storeItem?.PopupTitle,
                        storeItem?.PopupDescription,
                        "in_app_purchases.try_free_dialog.no_btn",
                        "in_app_purchases.try_free_dialog.yes_btn",
                        new string[] { storeItem?.LocalizedPrice, todayDateTime.GetDateTimeString(), endDateTime.GetDateTimeString() });

            ShowYesNoPurchasePopUp(subscriptionDialogViewModel);
        }

        private void MakePurchaseFromGooglePlay(string storeId, bool isUnlimited)
        {
            // The Firebase event name is derived from the store id and logged before the purchase
            // request starts.
            string purchaseType = FirebaseUtil.GetPurchaseEvent(true, true, storeId);
            (Activity as ModuleActivity)?.LogFirebaseEvent(purchaseType);

            PurchasePackage(storeId, isUnlimited);
        }

        private void ShowYesNoPurchasePopUp(YesNoDialogViewModel dialogViewModel)
        {
            // A null model, as when no yes/no model is stored on the application, shows nothing.
            if (dialogViewModel == null)
            {
                return;
            }
            // A visible dialog under the same tag is dismissed first, so at most one yes/no dialog
            // is on screen.
            YesNoDialog dialog = FragmentManager.FindFragmentByTag(Constants.Dialogs.DialogYesNo) as YesNoDialog;
            if (dialog != null && dialog.IsVisible)
            {
                dialog.Dismiss();
            }

            dialog = CustomDialogFragment.NewInstance<YesNoDialog, YesNoDialogViewModel>(dialogViewModel);
            dialog.Show(FragmentManager, Constants.Dialogs.DialogYesNo);
        }
        #endregion
    }
}
