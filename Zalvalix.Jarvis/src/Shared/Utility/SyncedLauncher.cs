/*
 * Opens a URI in the background: the launch runs on a discarded thread-pool task, so Open returns
 * at once and any failure only reaches the log.
 */
using System;
using System.Threading.Tasks;
using Zalvatia.Framework.Logging;
using Microsoft.Maui.ApplicationModel;

namespace Zalvalix.Jarvis.Shared.Utility;

public static class SyncedLauncher
{
    static ILogger Logger = LogManager.GetLogger(typeof(SyncedLauncher));

    public static void Open(string uri)
    {
        _ = Task.Run(async () =>
        {
            try
            {
                await Launcher.OpenAsync(uri);
            }
            catch (Exception ex)
            {
                Logger.Error($"Can't open uri: {uri}", ex);
            }
        });
    }
}
