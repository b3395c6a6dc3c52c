/*
 * Tracks a long press and forwards pointer moves to the supplied action; Activate records the
 * start and sets InProgress, and Deactivate clears it.
 */
using System;
using Zalvalix.Utilities.Geometry;
using Zalvatia.Framework.Logging;

namespace Telrenex.Api.Service
{
    public class LongPressHandler
    {
        private bool _inProgress;
        private World2DPoint _startPoint;
        private readonly Action<World2DPoint> _moveAction;
        private bool _busy;

        public LongPressHandler(Action<World2DPoint> moveAction)
        {
            _moveAction = moveAction;
        }

        public bool InProgress => _inProgress;

        public void Activate(float x, float y)
        {
            // The int casts truncate toward zero, so 12.9 becomes 12 and -0.7 becomes 0.
            _startPoint = new World2DPoint((int)x, (int)y);
            _inProgress = true;
        }

        public void Deactivate()
        {
            _inProgress = false;
        }

        /// <summary>
        /// Update does not check InProgress, so callers must gate it; _busy drops any call made
        /// while the action is still running, such as a re-entrant one.
        /// </summary>
        public void Update(float x, float y)
        {
            if (_busy)
                return;

            _busy = true;
            _moveAction.Invoke(new World2DPoint((int)x, (int)y));
            _busy = false;
        }
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(FeatureFinder));
    }
}
