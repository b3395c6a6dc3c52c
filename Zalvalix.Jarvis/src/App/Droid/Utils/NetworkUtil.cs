/*
 * Checks whether the SSID of the current Wi-Fi connection contains either of two marker strings.
 */
using Android.Content;
using Android.Net.Wifi;
using Android.Runtime;

namespace Zalvalix.Jarvis.App.Droid.Utils
{
    public static class NetworkUtil
    {
        private const string WIFI_SSID_S910 = "DISTO";
        private const string WIFI_SSID_3DD = "3DD";

        public static bool IsDistoWifiNetwork(Context context)
        {
            string wifiName = GetNetworkSSID(context);
            return IsDistoWifi(wifiName);
        }

        public static string GetNetworkSSID(Context context)
        {
            var wifiManager = context.GetSystemService(Context.WifiService).JavaCast<WifiManager>();
            var wifiInfo = wifiManager.ConnectionInfo;

            return wifiInfo.SSID;
        }

        private static bool IsDistoWifi(string wifiName)
        {
            // Contains is used rather than equality because Android often returns the SSID wrapped
            // in double quotes; matching is case-sensitive, so "disto" does not match.
            return wifiName.Contains(WIFI_SSID_3DD) || wifiName.Contains(WIFI_SSID_S910);
        }
    }
}
