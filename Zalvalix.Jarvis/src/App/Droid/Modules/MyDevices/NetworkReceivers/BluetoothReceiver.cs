/*
 * Forwards Bluetooth adapter state broadcasts to one callback. DestroyAction clears that callback,
 * so a broadcast that arrives after the owner releases the receiver invokes nothing.
 */
using System;
using Android.Content;
using Android.Bluetooth;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.NetworkReceivers;

internal class BluetoothReceiver : BroadcastReceiver
{
    private Action? _bluetoothConnectionChanged;

    public BluetoothReceiver(Action bluetoothConnectionChanged)
    {
        _bluetoothConnectionChanged = bluetoothConnectionChanged;
    }

    public override void OnReceive(Context? context, Intent? intent)
    {
        if (context == null)
        {
            return;
        }

        if (intent!.Action!.Equals(BluetoothAdapter.ActionStateChanged))
        {
            // The int.MinValue default matches neither case. A broadcast without the state extra
            // is ignored, and so are the transitional turning-on and turning-off states.
            switch (intent.GetIntExtra(BluetoothAdapter.ExtraState, int.MinValue))
            {
                case BluetoothAdapter.StateOff:
                case BluetoothAdapter.StateOn:
                    _bluetoothConnectionChanged?.Invoke();
                    break;
            }
        }
    }

    public void DestroyAction()
    {
        _bluetoothConnectionChanged = null;
    }
}
