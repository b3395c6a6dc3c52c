/*
 * Broadcast receiver that reads the Wi-Fi state extra and invokes its callback only when Wi-Fi has
 * reached Enabled or Disabled, ignoring Enabling, Disabling and Unknown. DestroyAction clears the
 * callback, after which broadcasts do nothing.
 */
using Android.Content;
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Net.Wifi;
using Android.Util;
using Zalvalix.Service.P2P.Utils;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.NetworkReceivers
{
    class WifiReceiver : BroadcastReceiver
    {
        Action _wifiConnectionChanged;

        public WifiReceiver(Action wifiConnectionChanged)
        {
            _wifiConnectionChanged = wifiConnectionChanged;
        }
        public override void OnReceive(Context context, Intent intent)
        {
            // Returns early on a null context without reading the intent.
            if (context == null)
            {
                return;
            }

            // A missing extra defaults to Unknown, which the switch ignores.
            int wifiState = intent.GetIntExtra(WifiManager.ExtraWifiState, (int)WifiState.Unknown);

            switch (wifiState)
            {
                case (int)WifiState.Disabling:
                case (int)WifiState.Enabling:
                case (int)WifiState.Unknown:
                    break;
                case (int)WifiState.Disabled:
                case (int)WifiState.Enabled:
                    // The null-conditional call makes broadcasts after DestroyAction do nothing.
                    _wifiConnectionChanged?.Invoke();
                    break;
            }
        }

        public void DestroyAction()
        {
            // Drops the callback reference so later broadcasts invoke nothing.
            _wifiConnectionChanged = null;
        }
    }
}
