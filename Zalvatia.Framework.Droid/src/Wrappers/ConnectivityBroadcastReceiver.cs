/*
 * Broadcast receiver that turns every intent it receives into a parameterless ConnectivityChanged
 * event; which intents arrive depends on its registration.
 */
using System;
using Android.Content;

namespace Zalvatia.Framework.Droid.Wrappers
{
	[BroadcastReceiver]
	internal class ConnectivityBroadcastReceiver : BroadcastReceiver
	{
		public event EventHandler ConnectivityChanged;

		public override void OnReceive(Context context, Intent intent)
		{
			ConnectivityChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}
