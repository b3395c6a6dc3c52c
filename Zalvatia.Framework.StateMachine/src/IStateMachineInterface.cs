/*
 * Contract of a disposable state machine front end: identity strings, the current state name, and
 * lifecycle requests from Startup through Abort. Each request returns a SyncObject, which is a
 * WaitHandle, so the caller can wait on it directly or collect several in a SyncObjectList.
 */
using System;

namespace Zalvatia.Framework.StateMachine
{
    public interface IStateMachineInterface : IDisposable
    {
        string StateMachineId { get; }

        string InstanceInfo { get; }

        /// <summary>
        ///     Gets a value that represents this interfaces' object (StateMachineId + InstanceInfo)
        /// </summary>
        string UniqueId { get; }

        bool IsDisposed { get; }

        void InitInstance();

        [Obsolete("ExitInstance has been marked as obsolete! Consider using Dispose instead")]
        void ExitInstance();

        string GetCurrentState();

        SyncObject Startup();

        SyncObject Shutdown();

        SyncObject Initialize();

        SyncObject UnInitialize();

        SyncObject Start();

        SyncObject Stop();

        SyncObject Suspend();

        SyncObject Resume();

        SyncObject Cancel();

        SyncObject Abort();
        
        void SafelyShutdownStateMachineInterface();
    }
}
