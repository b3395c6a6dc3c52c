/*
 * Listens for connectivity changes while the user picks a Wi-Fi network. OnCreate creates the
 * receiver and subscribes to it. The first OnStartCommand registers the receiver on the
 * application with a connectivity-action filter, and later start commands do not register it
 * again. When a change reports Wi-Fi and the phone is on the device network, the service launches
 * MyDevicesActivity in a new task, clears its flag and stops itself. OnDestroy unregisters the
 * receiver and drops it. Binding is not supported, because OnBind returns null.
 */
using Android.Content;
using Android.App;
using Android.Runtime;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Zalvalix.Jarvis.App.Droid.Base.Activities;
using Zalvalix.Jarvis.App.Droid.Utils;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info
{
    /// <summary>
    /// Service which is stared when user tap on Configure wifi device. 
    /// Wait until user select wifi device network and then activity is started
    /// </summary>
    [Service]
    // Service here is Android.App.Service (the bare name would find the Zalvalix.Service namespace).
    public class ZalvalixWifiConnectivityService : global::Android.App.Service
    {
        ConnectivityChangeReceiver _connectivityReceiver;

        /// <summary>
        /// Set when the receiver is registered. It also gates the launch, so MyDevicesActivity is
        /// started at most once per registration.
        /// </summary>
        bool _isStarted;

        public override void OnCreate()
        {
            base.OnCreate();
            _connectivityReceiver = new ConnectivityChangeReceiver();
            _connectivityReceiver.ConnectionChange += OnConnectivityChanged;
        }

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            if (!_isStarted)
            {
                _isStarted = true;
                
                IntentFilter filter = new IntentFilter(ConnectivityManager.ConnectivityAction);
                // Registered on the application context; OnDestroy unregisters it there.
                Application.RegisterReceiver(_connectivityReceiver, filter);
            }
           
            // NotSticky means the system does not recreate the service if it is killed.
            return StartCommandResult.NotSticky;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            Application.UnregisterReceiver(_connectivityReceiver);
            // Unsubscribes before dropping the reference, so the receiver no longer calls back
            // into this service.
            _connectivityReceiver.ConnectionChange -= OnConnectivityChanged;
            _connectivityReceiver = null;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        void OnConnectivityChanged(object sender, ConnectionArgs args)
        {
            if (args.NetworkState == NetworkState.ConnectedWifi)
            {
                if (NetworkUtil.IsDistoWifiNetwork(this) && _isStarted)
                {
                    Intent intent = new Intent(this, typeof(MyDevicesActivity));
                    intent.SetAction(Intent.ActionMain);
                    intent.AddCategory(Intent.CategoryLauncher);
                    // NewTask is required to start an activity from a service context.
                    intent.AddFlags(ActivityFlags.NewTask);
                    StartActivity(intent);

                    // The flag is cleared before StopSelf, so broadcasts that arrive before
                    // destruction do not launch the activity again.
                    _isStarted = false;
                    StopSelf();
                }
            }
        }
    }
}
