/*
 * Reports whether the device has a connected network by asking Android's connectivity service,
 * which is fetched from the given context on first use and then reused.
 */
using Android.Content;
using Android.Net;
using Zalvalix.Service.InAppBilling;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.App.Droid
{
	public class DroidConnectivityManager : IConnectivityManager
	{
		private readonly Context _ctx;
		private ConnectivityManager _connectivityManager;
		private ConnectivityManager ConnectivityManager
		{
			get
			{
				if (_connectivityManager == null)
				{
					_connectivityManager = (ConnectivityManager)_ctx.GetSystemService(Context.ConnectivityService);
				}

				return _connectivityManager;
			}
		}

		public bool IsOnline
		{
			get
			{
				NetworkInfo networkInfo = ConnectivityManager.ActiveNetworkInfo;
				Logger.Info("networkInfo: " + networkInfo);
				// A null result means there is no active network, so it counts as offline;
				// otherwise the network must also be connected, not just connecting.
				return networkInfo != null && networkInfo.IsConnected;
			}
		}

		public DroidConnectivityManager(Context ctx)
		{
			_ctx = ctx;
		}

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(DroidConnectivityManager));
	}
}
