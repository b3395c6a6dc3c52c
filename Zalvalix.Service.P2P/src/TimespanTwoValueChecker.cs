/*
 * Reports when two values have stayed within a tolerance of their starting values for a set time.
 * The first call records the start values and deadline, and any value drifting beyond the
 * tolerance restarts the window from that value. Check returns true once the deadline has passed,
 * then starts over.
 */
using System;

namespace Zalvalix.Service.P2P
{
    public class TimespanTwoValueChecker
    {
        private readonly int _timeoutInMs;
        private readonly double _tolerance;

        private bool _isStarted;
        private double _startValue1;
        private double _startValue2;
        private DateTime _endTime;

        public TimespanTwoValueChecker(int timeoutInMs, double tolerance)
        {
            _timeoutInMs = timeoutInMs;
            _tolerance = tolerance;
            _isStarted = false;
        }

        public bool Check(double value1, double value2)
        {
            if (!_isStarted)
            {
                Start(value1, value2);
                return false;
            }
            
            // E.g. tolerance 0.1 and start 5.0: 5.05 keeps the window, 5.2 restarts it from 5.2.
            if (Math.Abs(_startValue1 - value1) > _tolerance || Math.Abs(_startValue2 - value2) > _tolerance)
            {
                Start(value1, value2);
                return false;
            }
            
            // Local wall-clock time is compared with the deadline.
            var currentData = DateTime.Now;
            if (currentData < _endTime)
                return false;
          
            // After success, the next call opens a new window.
            _isStarted = false;
            return true;
        }

        private void Start(double value1, double value2)
        {
            _isStarted = true;
            _endTime = DateTime.Now.AddMilliseconds(_timeoutInMs);
            _startValue1 = value1;
            _startValue2 = value2;
        }

        public void Reset()
        {
            _isStarted = false;
        }
    }
}
