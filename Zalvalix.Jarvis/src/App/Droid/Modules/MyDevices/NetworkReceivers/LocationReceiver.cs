/*
 * Calls one callback each time a broadcast with the location providers-changed action arrives. A
 * broadcast with a null or empty action is dropped, and once DestroyAction clears the callback
 * nothing is invoked.
 */
using System;
using Android.Content;
using Android.Locations;

namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.NetworkReceivers;

internal class LocationReceiver : BroadcastReceiver
{
    private Action? _locationServicesChanged;

    public LocationReceiver(Action locationServicesChanged)
    {
        _locationServicesChanged = locationServicesChanged;
    }

    public override void OnReceive(Context? context, Intent? intent)
    {
        string? action = intent!.Action;
        if (!string.IsNullOrEmpty(action))
        {
            if (action.Equals(LocationManager.ProvidersChangedAction))
            {
                _locationServicesChanged?.Invoke();
            }
        }
    }

    public void DestroyAction()
    {
        _locationServicesChanged = null;
    }
}
