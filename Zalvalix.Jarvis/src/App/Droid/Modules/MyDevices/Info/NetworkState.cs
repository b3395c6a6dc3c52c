/*
 * Network connection states a device can report; Unknown is the default value 0.
 */
namespace Zalvalix.Jarvis.App.Droid.Modules.MyDevices.Info;

public enum NetworkState
{
    Unknown,
    ConnectedWifi,
    ConnectedData,
    Disconnected
}
