/*
 * Turns each connectivity-change broadcast into a ConnectionArgs and raises ConnectionChange. The
 * state comes from the application's current active network, not from the intent's extras. A
 * connected Wi-Fi network gives ConnectedWifi and uses the SSID as the name. Any other connected
 * type gives ConnectedData with the network's type name. No active network, or one that is not
 * connected, gives Disconnected.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using System;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info
{

    [BroadcastReceiver(Exported = true)]
    [IntentFilter(new[] { ConnectivityManager.ConnectivityAction })]
    public class ConnectivityChangeReceiver : BroadcastReceiver
    {
        public event EventHandler<ConnectionArgs> ConnectionChange;

        public override void OnReceive(Context context, Intent intent)
        {
            NetworkState networkState = NetworkState.Unknown;
            string connectionName = string.Empty;

            // Queries the ConnectivityManager through Application.Context, so the context and
            // intent passed in are not used.
            NetworkInfo activeNetwork = ((ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService)).ActiveNetworkInfo; 
            // Null when there is no active network; the Disconnected branch then keeps that null
            // name.
            connectionName = activeNetwork?.TypeName;

            if (activeNetwork != null && activeNetwork.IsConnected)
            {
                networkState = (activeNetwork.Type == ConnectivityType.Wifi) ? NetworkState.ConnectedWifi : NetworkState.ConnectedData;
            }
            else
            {
                networkState = NetworkState.Disconnected;
            }
            if (networkState == NetworkState.ConnectedWifi)
            {
                WifiInfo info = WifiManager.FromContext(Application.Context).ConnectionInfo;

                if (info != null)
                {
                    // Replaces the type name with the SSID only when connection info is available.
                    connectionName = info.SSID;
                }
            }

            ConnectionArgs args = new ConnectionArgs(networkState, connectionName);
            NotifyWifiConnectionChange(args);
        }

        void NotifyWifiConnectionChange(ConnectionArgs args)
        {
            // With no subscribers, the broadcast is dropped.
            ConnectionChange?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Plain holder of the state and name handed to ConnectionChange subscribers. It does not
    /// derive from EventArgs, and both properties stay settable after construction.
    /// </summary>
    public class ConnectionArgs
    {
        public ConnectionArgs(NetworkState networkState, string connectionName)
        {
            NetworkState = networkState;
            ConnectionName = connectionName;
        }

        public NetworkState NetworkState { get; set; }

        public string ConnectionName { get; set; }
    }
}
