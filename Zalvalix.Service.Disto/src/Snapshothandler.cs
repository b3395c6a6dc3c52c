/*
 * Hands a camera snapshot from the capturing side to the measuring thread. OnImageCompleted stores
 * the image and crosshair position and then signals a manual-reset event, and WaitForImage blocks
 * up to 5000 ms for that signal. Nothing resets the event, so once it is set every later wait
 * returns at once with the latest stored values.
 */
using Zalvalix.DataModel.ApplicationManagement.Module.Disto;
using Zalvalix.DataModel.Disto;
using System;
using System.Threading;

namespace Zalvalix.Service.Disto
{
    public class SnapshotHandler : ISnapshotHandler
    {
        private const int TimeoutMs = 5000;
        private readonly ManualResetEvent _completed;
        private JpgImage _snapshot = JpgImage.Empty;
        private double _crosshairPositionX;
        private double _crosshairPositionY;

        public SnapshotHandler()
            : this(false)
        {
        }

        /// <summary>
        /// The public constructor passes false, so a new handler starts unsignaled and WaitForImage
        /// blocks until OnImageCompleted runs.
        /// </summary>
        private SnapshotHandler(bool state)
        {
            _completed = new ManualResetEvent(state);
        }

        public void OnImageCompleted(JpgImage image, double crosshairPositionX, double crosshairPositionY)
        {
            // All values are written before Set, so a thread released from WaitForImage reads the
            // new image and crosshair.
            _snapshot = image;
            _crosshairPositionX = crosshairPositionX;
            _crosshairPositionY = crosshairPositionY;
            _completed.Set();
        }

        /// <summary>
        /// Wait for the snapshot to complete.
        /// </summary>
        /// <returns> the image, if any available.</returns>
        public JpgImage WaitForImage()
        {
            // On timeout a TimeoutException is thrown; inside MeasureDist this leads to the
            // measurement error event.
            if (!_completed.WaitOne(TimeoutMs))
            {
                throw new TimeoutException(String.Format("Failed to receive camera image within {0} ms", TimeoutMs));
            }
            return _snapshot;
        }

        public double GetCrosshairPositionX()
        {
            return _crosshairPositionX;
        }

        public double GetCrosshairPositionY()
        {
            return _crosshairPositionY;
        }
    }
}
