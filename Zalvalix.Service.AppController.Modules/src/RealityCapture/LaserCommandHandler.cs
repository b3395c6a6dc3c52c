/*
 * Sends laser on/off requests to the stereo service one at a time on a background task, so callers
 * return at once. Requests are queued in order. CheckQueue, under a static lock, starts a worker
 * task only when none is marked running and the queue is not empty. The worker drains the queue,
 * calling LaserOn or LaserOff for each entry and logging failures instead of rethrowing them. It
 * then clears the running flag and checks again, so a request queued during the drain is not left
 * waiting.
 */
using System.Collections.Concurrent;
using System.Linq;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    internal class LaserCommandHandler
    {
        private readonly IStereoService _stereoService;
        private readonly ConcurrentQueue<bool> _commands;
        /// <summary>
        /// Set while a worker task is draining the queue; it is tested with a zero timeout, as a
        /// non-blocking flag.
        /// </summary>
        private readonly System.Threading.ManualResetEvent _runningEvent;

        private static readonly ILogger Logger = LogManager.GetLogger(typeof (LaserCommandHandler));

        internal LaserCommandHandler(IStereoService stereoService)
        {
            _stereoService = stereoService;
            _commands = new ConcurrentQueue<bool>();
            _runningEvent = new System.Threading.ManualResetEvent(false);
        }

        internal void LaserOff()
        {
            _commands.Enqueue(false);
            CheckQueue();
        }

        internal void LaserOn()
        {
            _commands.Enqueue(true);
            CheckQueue();
        }

        /// <summary>
        /// Static, so the check-and-start step is serialized across all handler instances, not only
        /// within one.
        /// </summary>
        private static readonly object StartLock = new object();

        private void CheckQueue()
        {
            lock (StartLock)
            {
                if (!_runningEvent.WaitOne(0) && _commands.Any())
                {
                    _runningEvent.Set();
                    System.Threading.Tasks.Task.Factory.StartNew(ProcessQueue);
                }
            }
        }

        private void ProcessQueue()
        {
            while (true)
            {
                bool switchOn;
                if (!_commands.TryDequeue(out switchOn))
                {
                    break;
                }

                if (switchOn)
                {
                    TrySwitchLaserOn();
                }
                else
                {
                    TrySwitchLaserOff();
                }
            }
            // Reset comes before the recheck so that an item queued after the last TryDequeue,
            // whose own CheckQueue still saw the flag set, is picked up here.
            _runningEvent.Reset();
            CheckQueue();
        }

        private void TrySwitchLaserOn()
        {
            try
            {
                Logger.Info("_stereoService.LaserOn() ....");
                _stereoService.LaserOn();
                Logger.Info("_stereoService.LaserOn() done");
            }
            catch (System.Exception e)
            {
                Logger.Error("Failed to switch laser on", e);
            }
        }

        private void TrySwitchLaserOff()
        {
            try
            {
                Logger.Info("_stereoService.LaserOff() ....");
                _stereoService.LaserOff();
                Logger.Info("_stereoService.LaserOff() done");
            }
            catch (System.Exception e)
            {
                Logger.Error("Failed to switch laser off", e);
            }
        }
    }
}
