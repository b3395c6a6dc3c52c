/*
 * Snapshot requests that deliver a string through a callback within a timeout and return a bool.
 */
using System;

namespace Telrenex.Api.Service
{
    public interface IMapSnapshotHandler
    {
        bool TakeMapSnapShot(Action<string> completeCallback, Int32 timeout);
        bool TakeMapSnapShotForJpgExport(Action<string> completeCallback, Int32 timeout);
    }
}
