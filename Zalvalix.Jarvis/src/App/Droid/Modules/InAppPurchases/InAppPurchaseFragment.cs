/*
 * Hosts the purchase screen as two tabs, a store and the user's purchases, and decides whether to
 * show those tabs or a localized error message. After the view is built it links the tab strip to
 * a pager fed by InAppPurchasePagerAdapter and opens on the second tab when the view model asks
 * for it. It then runs a two-step check through the billing service: first whether the server is
 * reachable, then whether there is a Google account. Each answer comes back through a callback,
 * and every visibility change is posted to the UI thread. A connectivity receiver, registered in
 * OnStart and removed in OnStop, reruns the check while the fragment is resumed.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Base.Fragments;
using Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;
using Google.Android.Material.Tabs;
using System;
using Zalvalix.Service.AppController.Modules.InAppPurchase;
using Zalvalix.Service.InAppBilling;
using Zalvalix.Jarvis.App.Droid.Utils;
using Zalvalix.Jarvis.Shared.Controls.Toolbar;
using Zalvalix.Jarvis.App.Droid.Controls.Toolbar.ToolbarImageTextItem;
using Zalvalix.Service.AppController.Modules.Home;
using Zalvalix.DataModel.ApplicationManagement;

namespace Zalvalix.Jarvis.App.Droid.Modules.InAppPurchases
{
    public class InAppPurchaseFragment : PageFragment<PageInAppPurchaseViewModel>
    {
        /// <summary>
        /// Created once in OnCreate so that OnStart registers and OnStop unregisters the same
        /// instance; UnregisterReceiver needs the exact instance that was registered.
        /// </summary>
        private ConnectivityChangeReceiver _connectivityReceiver;
        private ViewPager _pager;
        private TabLayout _pagerTabs;
        /// <summary>
        /// Shows either the no-connection or the no-Google-account text, and is visible only while
        /// the pager and tabs are hidden.
        /// </summary>
        private TextView _offleneMsgView;
        private ITextLocalization _textLocalization;
        private ProgressBar _progressLoader;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_tabbed_screen, container, false);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _connectivityReceiver = new ConnectivityChangeReceiver();
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            _pager = view.FindViewById<ViewPager>(Resource.Id.pager);
            _pagerTabs = view.FindViewById<TabLayout>(Resource.Id.pager_tabs);
            _offleneMsgView = view.FindViewById<TextView>(Resource.Id.offline_msg_tv);
            _progressLoader = view.FindViewById<ProgressBar>(Resource.Id.progress_loader);

            _textLocalization = AppContext.TextLocalization;

            // The adapter gets this fragment's FragmentManager and the view model's model, and
            // hands that model to each tab fragment it creates.
            InAppPurchasePagerAdapter adapter = new InAppPurchasePagerAdapter(FragmentManager, _textLocalization, ViewModel.Model);
            // The tab strip is linked before the adapter is assigned; TabLayout follows the
            // pager's adapter changes, so the tabs are built when the adapter is set two lines
            // below.
            _pagerTabs.SetupWithViewPager(_pager);
            _pager.OffscreenPageLimit = 0;
            _pager.Adapter = adapter;

            // Index 1 is InAppPurchasePagerAdapter.MyPurchasesPage; ShouldOpenMyPurchases is true
            // when the model says the screen was opened from the side menu.
            if (ViewModel.ShouldOpenMyPurchases)
            {
                _pager.CurrentItem = 1;
            }

            // Visibility of the loader, pager and message is decided only when the asynchronous
            // checks started here report back.
            UpdateViews();
        }

        public override void OnStart()
        {
            base.OnStart();
            _connectivityReceiver.ConnectionChange += OnConnectivityChanged;
            // Listens for the platform connectivity broadcast; the receiver raises
            // ConnectionChange, which leads to OnConnectivityChanged.
            IntentFilter filter = new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE");
            Activity.RegisterReceiver(_connectivityReceiver, filter);
        }

        public override void OnStop()
        {
            base.OnStop();
            // Mirrors OnStart so each start adds one registration and each stop removes it, and
            // the handler is detached so a stopped fragment gets no connectivity callbacks.
            Activity.UnregisterReceiver(_connectivityReceiver);
            _connectivityReceiver.ConnectionChange -= OnConnectivityChanged;
        }

        private void UpdateViews()
        {
            // The billing service lives on the application object, reached through the hosting
            // ModuleActivity; the casts throw InvalidCastException if the host or application is
            // of another type.
            IInAppBillingService appBillingService = ((DistoApplication)((ModuleActivity)Activity).Application).InAppBillingService;
            appBillingService.CheckForInternetConnection((isServerAvailable) =>
            {
                CheckInternetConnectionCallback(isServerAvailable, appBillingService);
            });
        }

        /// <summary>
        /// Second step of the chain: only a reachable server leads on to the Google account check,
        /// otherwise the no-connection message is shown, posted to the UI thread because the
        /// callback is not assumed to run there.
        /// </summary>
        private void CheckInternetConnectionCallback(bool isServerAvailable, IInAppBillingService appBillingService)
        {
            Logger.Info("isServerAvailable: " + isServerAvailable);
            if (isServerAvailable)
            {
                appBillingService?.CheckForGoogleAccount(CheckForGoogleAccount);
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    ShowErrorMsg("store.no_connection_msg");
                });
            }
        }

        /// <summary>
        /// Last step: both outcomes change views, so the whole decision runs inside RunOnUiThread.
        /// </summary>
        private void CheckForGoogleAccount(bool haveGoogleAccount)
        {
            Activity.RunOnUiThread(() =>
            {
                if (haveGoogleAccount)
                {
                    ShowPager();
                }
                else
                {
                    ShowErrorMsg("store.no_google_account_msg");
                }
            });
        }

        private void ShowPager()
        {
            _progressLoader.Visibility = ViewStates.Gone;
            _pager.Visibility = ViewStates.Visible;
            _pagerTabs.Visibility = ViewStates.Visible;
            _offleneMsgView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Looks up the localization key, turns the HTML result into styled text and swaps the
        /// loader and pager for the message view; without a localization object the text passed on
        /// is null.
        /// </summary>
        private void ShowErrorMsg(string errorMsg)
        {
            _offleneMsgView.TextFormatted = BuildVersionUtil.GetTextFromHtml(_textLocalization?.GetLocalizedText(errorMsg), FromHtmlOptions.SeparatorLineBreakList);
            _progressLoader.Visibility = ViewStates.Gone;
            _pager.Visibility = ViewStates.Gone;
            _pagerTabs.Visibility = ViewStates.Gone;
            _offleneMsgView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Broadcasts can arrive while the fragment is started but not resumed; those are ignored,
        /// so the checks rerun only for a resumed screen.
        /// </summary>
        private void OnConnectivityChanged(object sender, ConnectionArgs args)
        {
            if (IsResumed)
            {
                UpdateViews();
            }
        }
    }
}
