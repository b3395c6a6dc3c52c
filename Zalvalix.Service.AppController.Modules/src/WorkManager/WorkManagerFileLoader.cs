using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.WorkManager
{
    /// <summary>
    /// Loads the files of a path list one by one on a background task. The page that holds the
    /// loader (the one that acquired or started it) may stop, pause and resume it; calls from
    /// other pages are ignored while a page holds it.
    /// </summary>
    public class WorkManagerFileLoader
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(WorkManagerFileLoader));

        private readonly object _lock = new object();
        private readonly ManualResetEventSlim _resumed = new ManualResetEventSlim(true);
        private CancellationTokenSource _cancellation;
        private Task _loading;
        private IdType _holder;
        private volatile bool _isRunning;

        public bool IsRunning => _isRunning;

        /// <summary>
        /// The page takes control of the loader.
        /// </summary>
        public void Acquire(IdType pageId)
        {
            lock (_lock)
            {
                _holder = pageId;
            }
        }

        /// <summary>
        /// The page gives up control; only the holder can release.
        /// </summary>
        public void Release(IdType pageId)
        {
            lock (_lock)
            {
                if (IsHolder(pageId))
                {
                    _holder = null;
                }
            }
        }

        /// <summary>
        /// Stops a running load, then loads every path with loadFile and calls finished with
        /// whether the load was stopped before the end of the list.
        /// </summary>
        public void Start(IdType starter, Action<string> loadFile, Action<bool> finished, IList<string> paths)
        {
            Task previous;
            CancellationTokenSource cancellation;
            lock (_lock)
            {
                _cancellation?.Cancel();
                previous = _loading;
                _holder = starter;
                cancellation = new CancellationTokenSource();
                _cancellation = cancellation;
                _resumed.Set();
                _isRunning = true;
            }

            // A previous load must end before the new one starts, or it would add its files to
            // the new list.
            previous?.Wait();

            var pathList = new List<string>(paths);
            _loading = Task.Run(() => Load(pathList, loadFile, finished, cancellation));
        }

        public void Stop(IdType stopper)
        {
            lock (_lock)
            {
                if (IsHolder(stopper))
                {
                    _cancellation?.Cancel();
                    // A paused load must wake up to see the stop.
                    _resumed.Set();
                }
            }
        }

        public void Pause(IdType pauser)
        {
            lock (_lock)
            {
                if (IsHolder(pauser))
                {
                    _resumed.Reset();
                }
            }
        }

        public void Resume(IdType resumer)
        {
            lock (_lock)
            {
                if (IsHolder(resumer))
                {
                    _resumed.Set();
                }
            }
        }

        private bool IsHolder(IdType pageId)
        {
            return _holder == null || _holder.Equals(pageId);
        }

        private void Load(IList<string> paths, Action<string> loadFile, Action<bool> finished, CancellationTokenSource cancellation)
        {
            var wasStopped = false;
            try
            {
                foreach (var path in paths)
                {
                    _resumed.Wait();
                    if (cancellation.IsCancellationRequested)
                    {
                        wasStopped = true;
                        break;
                    }

                    try
                    {
                        loadFile(path);
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Failed to load file " + path, e);
                    }
                }
            }
            finally
            {
                lock (_lock)
                {
                    if (_cancellation == cancellation)
                    {
                        _isRunning = false;
                    }
                }

                finished(wasStopped);
            }
        }
    }
}
