/*
 * Counts down a whole number of seconds on a thread-pool timer, and lets callers either subscribe
 * to per-second and expiry events or block until the countdown ends. Start arms a one-shot
 * one-second timer, and each callback updates the counters and rearms it until the remaining count
 * reaches zero. A manual-reset event is reset by Start and set on expiry, Stop or Reset, and
 * WaitForTimerElapsed blocks on it.
 */
using System;
using System.Threading;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
	public class CaptureTimer
	{
		private readonly Timer _timer;
		private readonly ManualResetEvent _timerElapsed;
			private int _elapsedTime;
			private int _remainingTime;

			public event EventHandler SecondTick;
			public event EventHandler TimeExpired;

			public int ElapsedTime => _elapsedTime;

			public int RemainingTime => _remainingTime;

			public CaptureTimer()
			{
				_timer = new Timer(TimerCallback, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
				_timerElapsed = new ManualResetEvent(false);
			}

			public void Start(int seconds)
			{
				_elapsedTime = 0;
					_remainingTime = seconds;
					_timerElapsed.Reset();

					if (seconds == 0)
					{
						_timerElapsed.Set();
						NotifyTimerExpired();
					}
					else
					{
						StartOneSecondInterval();
					}
			}

			public void Stop()
			{
				_timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
				_timerElapsed.Set();
			}

			/// <summary>
			/// Disarms the timer, releases waiters and zeroes the counters.
			/// </summary>
			public void Reset()
			{
				_timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
				_timerElapsed.Set();
				_remainingTime = 0;
				_elapsedTime = 0;
			}

			/// <summary>
			/// Blocks until expiry, Stop or Reset, then returns the seconds left: zero after a full
			/// countdown, or the unspent count after an early Stop.
			/// </summary>
			public int WaitForTimerElapsed()
			{
				_timerElapsed.WaitOne();
				
				return _remainingTime;
			}

			private void StartOneSecondInterval()
			{
				_timer.Change(1000, System.Threading.Timeout.Infinite);
			}

			/// <summary>
			/// Trace for Start(3): the first two callbacks leave elapsed/remaining at 1/2 and 2/1,
			/// each raising SecondTick. The third gives 3/0, sets the event and raises TimeExpired
			/// instead of a third tick.
			/// </summary>
			private void TimerCallback(object state)
			{
				_elapsedTime++;
				_remainingTime--;
				if (_remainingTime == 0)
				{
					_timerElapsed.Set();
					NotifyTimerExpired();
				}
				else
				{
					StartOneSecondInterval();
					NotifyTimerTick();
				}
			}
			
			private void NotifyTimerTick()
			{
				if (SecondTick != null)
				{
					SecondTick(this, EventArgs.Empty);
				}
			}

			private void NotifyTimerExpired()
			{
				if (TimeExpired != null)
				{
					TimeExpired(this, EventArgs.Empty);
				}
			}
		}
	}
