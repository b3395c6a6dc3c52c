/*
 * Tracks the device's network state in one NetworkData object and raises ConnectivityChanged only
 * when the connectivity state, internet capability or Wi-Fi transport actually changes. The
 * constructor registers a receiver for CONNECTIVITY_CHANGE broadcasts on the application context.
 * Each broadcast runs UpdateNetworkData, which maps the active NetworkInfo's detailed state to a
 * ConnectivityState and reads the capabilities of the matching Network. CurrentNetwork returns
 * that same object, updated in place, so holders see new values without asking again. Until the
 * first broadcast it holds whatever the NetworkData constructor sets.
 */
using System;
using Android.Content;
using Android.Net;
using Zalvatia.Framework.Common.Wrappers;
using Zalvatia.Framework.Logging;

namespace Zalvatia.Framework.Droid.Wrappers
{
	public class DroidConnectivityDataProvider : IConnectivityDataProvider
	{
		private static ILogger Logger = LogManager.GetLogger(typeof(DroidConnectivityDataProvider));

		private readonly Context _context;
		/// <summary>
		/// Updated in place and never replaced, so any reference obtained from CurrentNetwork stays
		/// current.
		/// </summary>
		private readonly NetworkData _currentNetwork;

		private readonly ConnectivityBroadcastReceiver _broadcastReceiver;

		public event EventHandler ConnectivityChanged;

		public DroidConnectivityDataProvider(Context context)
		{
			_context = context;
			_currentNetwork = new NetworkData();

			_broadcastReceiver = new ConnectivityBroadcastReceiver();
			_broadcastReceiver.ConnectivityChanged += OnConnectivityChanged;

			// Registered on the application context, so the subscription is tied to the
			// application rather than to the lifetime of the passed context.
			_context.ApplicationContext.RegisterReceiver(_broadcastReceiver, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));
		}

		public NetworkData CurrentNetwork
		{
			get
			{
				return _currentNetwork;
			}
		}

		public ConnectivityManager Manager
		{
			get
			{
				// The system service is looked up again on every access rather than cached.
				return (ConnectivityManager)_context.GetSystemService(Context.ConnectivityService);
			}
		}

		private void NotifyConnectivityChanged()
		{
			ConnectivityChanged?.Invoke(this, EventArgs.Empty);
		}

		private void OnConnectivityChanged(object sender, EventArgs eventArgs)
		{
			try
			{
				// Subscribers are notified only on a real change; any exception is logged and
				// swallowed, which keeps the previous state and raises no event.
				if (UpdateNetworkData())
				{
					Logger.Info("Connectivity changed. " + _currentNetwork);
					NotifyConnectivityChanged();
				}
			}
			catch (Exception ex)
			{
				Logger.Error("Can't update network data", ex);
			}
		}

		private bool UpdateNetworkData()
		{
			// a connected network state actively does NOT mean that we can reach a server!!
			NetworkInfo activeNetwork = Manager.ActiveNetworkInfo;
			// These defaults stand when there is no active network: Disconnected, no internet and
			// not Wi-Fi.
			ConnectivityState connectivityState = ConnectivityState.Disconnected;
			bool hasInternet = false;
			bool isWifi = false;
			if (activeNetwork != null)
			{
				connectivityState = Convert(activeNetwork.GetDetailedState());

				// Matches the active NetworkInfo to a Network object, which GetNetworkCapabilities
				// needs; the result is null when no match is found.
				Network net = GetActiveNetwork(activeNetwork);
				NetworkCapabilities ncap = Manager.GetNetworkCapabilities(net);

				if (ncap != null)
				{
					hasInternet = ncap.HasCapability(NetCapability.Internet);
					isWifi = ncap.HasTransport(TransportType.Wifi);
				}
				else
				{
					Logger.Error("No NetworkCapabilities found (no active networks)");
				}
			}

			// Example: a switch from Wi-Fi to mobile data while staying Connected flips only
			// IsWifi, yet that is enough to store the change and return true.
			if (_currentNetwork.ConnectivityState == connectivityState && 
				_currentNetwork.HasInternet == hasInternet &&
				_currentNetwork.IsWifi == isWifi)
			{
				return false;
			}

			_currentNetwork.ConnectivityState = connectivityState;
			_currentNetwork.HasInternet = hasInternet;
			_currentNetwork.IsWifi = isWifi;
			return true;
		}

		//https://stackoverflow.com/a/35691835
		private Network GetActiveNetwork(NetworkInfo activeNetworkInfo)
		{
			try
			{
				Network[] networks = Manager.GetAllNetworks();
				foreach (var network in networks)
				{
					NetworkInfo networkInfo = Manager.GetNetworkInfo(network);
					if (networkInfo.Type == activeNetworkInfo.Type && networkInfo.Subtype == activeNetworkInfo.Subtype)
					{
						return network;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Warn("Failed to find the active network!", ex);
			}

			return null;
		}

		private ConnectivityState Convert(NetworkInfo.DetailedState state)
		{
			// CaptivePortalCheck counts as Connecting, and any state not listed here, such as
			// Suspended, falls through to Disconnected.
			if (state == NetworkInfo.DetailedState.Idle
				|| state == NetworkInfo.DetailedState.Scanning
				|| state == NetworkInfo.DetailedState.Failed
				|| state == NetworkInfo.DetailedState.Disconnected
				|| state == NetworkInfo.DetailedState.Blocked)
			{
				return ConnectivityState.Disconnected;
			}
			else if (state == NetworkInfo.DetailedState.Authenticating
					 || state == NetworkInfo.DetailedState.Connecting
					 || state == NetworkInfo.DetailedState.ObtainingIpaddr
					 || state == NetworkInfo.DetailedState.VerifyingPoorLink
					 || state == NetworkInfo.DetailedState.CaptivePortalCheck)
			{
				return ConnectivityState.Connecting;
			}
			else if (state == NetworkInfo.DetailedState.Connected)
			{
				return ConnectivityState.Connected;
			}
			else if (state == NetworkInfo.DetailedState.Disconnecting)
			{
				return ConnectivityState.Disconnecting;
			}

			return ConnectivityState.Disconnected;
		}
	}
}
