/*
 * Network connection phases, including the transitions between connected and disconnected.
 */
namespace Zalvatia.Framework.Common.Wrappers
{
    public enum ConnectivityState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }
}
