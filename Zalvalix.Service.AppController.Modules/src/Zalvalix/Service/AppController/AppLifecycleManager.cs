/*
 * Tracks whether the app is in the foreground or background and debounces pauses. A pause only
 * moves a foreground app into a pending state and starts a one-shot timer, and AppToBackground is
 * raised only if that timer elapses before a resume. A resume stops the timer: from Background it
 * raises AppToForeground, and from the pending state it returns to Foreground without raising
 * anything. Every state change happens under one lock, and exceptions thrown by handlers are
 * logged, not rethrown.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Service.AppController
{
    public class AppLifecycleManager
    {
        AppState _state;

        public event EventHandler AppToBackground;
        public event EventHandler AppToForeground;

        private readonly Timer _timer = new Timer();

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(AppLifecycleManager));
        /// <summary>
        /// Static, so every instance shares this one lock, and state changes in separate managers
        /// serialize against each other.
        /// </summary>
        private static readonly object ExecutionLock = new object();

        public AppLifecycleManager(long timeoutMs)
        {
            // Starting in Background means the first resume raises AppToForeground, and a pause
            // that comes before any resume is ignored.
            _state = AppState.Background; // Initial state
            _timer.Interval = timeoutMs;
            _timer.Elapsed += OnTimerElapsed;
            // With AutoReset off the timer fires once per Start. For example, with timeoutMs 500,
            // a pause followed by no resume raises AppToBackground once, about 500 ms later.
            _timer.AutoReset = false;
        }

        public bool IsAppInForeground => _state == AppState.Foreground;

        public bool IsAppGoingToBackground => _state == AppState.PossiblyGoingToBackground;

        public bool IsAppInBackground => _state == AppState.Background;

        internal AppState State => _state;

        public void ActivityPaused()
        {
            lock (ExecutionLock)
            {
                // A pause in Background or in the pending state changes nothing and does not
                // restart the timer, so repeated pauses do not push the timeout back.
                if (_state == AppState.Foreground)
                {
                    Logger.Info("------------------------- App may go to Background -------------------------");
                    _state = AppState.PossiblyGoingToBackground;
                    Logger.Info("_timer.Start()");
                    _timer.Start();
                }
            }
        }

        public void ActivityResumed()
        {
            Logger.Info("ActivityResumed");
            // HandleResume runs on a pool task, so the caller does not wait for the lock or the
            // handlers, and a pause made right after this call may take the lock first.
            Task.Factory.StartNew(HandleResume);
        }

        private void HandleResume()
        {
            Logger.Info("HandleResume");
            lock (ExecutionLock)
            {
                Logger.Info("Stop Timer");
                // Stopping the timer first cancels a pending timeout. If the timer has already
                // fired and is waiting on the lock, OnTimerElapsed will then find Foreground and
                // do nothing.
                _timer.Stop();
                if (_state == AppState.Background)
                {
                    _state = AppState.Foreground;
                    try
                    {
                        // Handlers run while the lock is held, so a pause or resume from another
                        // thread waits until they return.
                        NotifyAppToForeground();
                    }
                    catch (Exception e)
                    {
                        Logger.Error("Failed to handle resume", e);
                    }
                }
                else if (_state == AppState.PossiblyGoingToBackground) // App was sent to background, but was reopened before the timeout elapsed
                {
                    _state = AppState.Foreground;
                    Logger.Info("+++++++++++++++++ App kept in Foreground +++++++++++++++++");
                }
            }
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            // The logged state is read before the lock is taken, so it can differ from the state
            // checked below.
            Logger.Info($"OnTimerElapsed, currentState: {_state}");
            lock (ExecutionLock)
            {
                // Only the pending state moves to Background, so a timer that elapses after a
                // resume has no effect.
                if (_state == AppState.PossiblyGoingToBackground)
                {
                    _state = AppState.Background;
                    HandleTimerElapsed();
                }
            }
        }

        private void HandleTimerElapsed()
        {
            try
            {
                Logger.Info("Timer elapsed");
                NotifyAppToBackground();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to handle timer elapsed", e);
            }
        }

        private void NotifyAppToForeground()
        {
            Logger.Info("+++++++++++++++++ App is now in Foreground +++++++++++++++++");
            if (AppToForeground != null)
            {
                Logger.Info("execute app to foreground");

                AppToForeground(this, EventArgs.Empty);
                Logger.Info("after execute app to foreground");
            }
        }

        private void NotifyAppToBackground()
        {
            Logger.Info("App is now in Background -------------------------------------------------------------------------------------------------------");
            AppToBackground?.Invoke(this, EventArgs.Empty);
        }

          /// <summary>
          /// PossiblyGoingToBackground covers the time between a pause and either the timer firing
          /// or a resume.
          /// </summary>
          internal enum AppState
        {
            PossiblyGoingToBackground,
            Background,
            Foreground
        }

    }
}
