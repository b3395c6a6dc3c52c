/*
 * Polls an IMU sensor on a background task about every 100 ms and passes each quaternion to a
 * callback until it is stopped. Start blocks until the worker has begun, and Stop signals the
 * worker and waits for it to finish. Exceptions from the sensor or the callback are swallowed, so
 * a failed read skips one cycle without ending the loop.
 */
using System;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;

namespace Zalvalix.Service.Imu
{
    public class ImuTracker
    {
        private const int PollingIntervalMs = 100;

        private readonly IImuSensor _sensor;
        private Task _worker;
        private ManualResetEvent _startedEvent;
        private ManualResetEvent _stopEvent;
        private Action<Quaternion> _callback;

        public ImuTracker(IImuSensor sensor)
        {
            _sensor = sensor;
        }

        public void Start(Action<Quaternion> callback)
        {
            _startedEvent = new ManualResetEvent(false);
            _stopEvent = new ManualResetEvent(false);
            _callback = callback;
            _worker = Task.Factory.StartNew(Work);
            // Blocking here means Start returns only after the worker is running.
            _startedEvent.WaitOne();
        }

        public void Stop()
        {
            _stopEvent.Set();
            // Waits for the worker to leave its loop, which takes up to one polling interval.
            _worker.Wait();
        }

        public void Work()
        {
            bool stop = false;
            _startedEvent.Set();

            while (!stop)
            {
                try
                {
                    Quaternion q = _sensor.GetQuaternion();
                    _callback.Invoke(q);
                }
                catch {}

                // The timed wait serves as the pause between polls and returns true as soon as
                // Stop sets the event, which ends the loop.
                stop = _stopEvent.WaitOne(PollingIntervalMs);
            }
        }
    }
}
