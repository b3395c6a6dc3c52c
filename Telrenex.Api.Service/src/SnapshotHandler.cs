/*
 * Takes a screenshot of one composite and blocks the caller until the result arrives or the
 * timeout passes. A Take call stores the completion callback and runs the pre-capture action. It
 * then sends a screenshot command, built from the dimension provider, through the executor and
 * waits on a fresh ManualResetEvent. The after-capture action runs whether or not the wait
 * succeeded. HandleSnapshot is the other half: it passes the screenshot data, or null, to the
 * stored callback and sets the event.
 */
using System;
using System.Threading;
using Telrenex.Api.Service.DataModel;
using Telrenex.Api.Service.DataModel.Query;

namespace Telrenex.Api.Service
{
    public class SnapshotHandler : IMapSnapshotHandler
    {
        private readonly ICommandExecutor _executor;
        private int _compositeId;
        private readonly Action _preCaptureCallback;
        private readonly Action _afterCaptureCallback;
        private Action<String> _completeCallback;
        private readonly ISnapshotDimension _dimension;
        /// <summary>
        /// Replaced on every Take call; HandleSnapshot sets whichever event is current, so a reply
        /// that arrives after a timeout signals the event of a later call if one has already
        /// started.
        /// </summary>
        private ManualResetEvent _resetEvent;

        public SnapshotHandler(ICommandExecutor executor, ISnapshotDimension dimension, int compositeId, 
            Action preCaptureCallback, Action afterCaptureCallback)
        {
            _executor = executor;
            _dimension = dimension;
            _compositeId = compositeId;

            _preCaptureCallback = preCaptureCallback;
            _afterCaptureCallback = afterCaptureCallback;
        }

        public bool TakeMapSnapShot(Action<String> completeCallback, int timeout)
        {
            _resetEvent = new ManualResetEvent(false);
            _completeCallback = completeCallback;

            PreCallback();
            ExecuteSnapshotCommand();
            // Returns false on timeout; because a ManualResetEvent stays set, a reply handled
            // during ExecuteJsonCommand, before this wait begins, still counts as success.
            var value = _resetEvent.WaitOne(timeout);
            AfterCallback();

            return value;
        }

        public void UpdateCompositeId(int compositeId)
        {
            // Later snapshots are sent to the new composite; UpdateComposite does the same.
            _compositeId = compositeId;
        }

        public bool TakeMapSnapShotForJpgExport(Action<String> completeCallback, int timeout)
        {
            _resetEvent = new ManualResetEvent(false);
            _completeCallback = completeCallback;

            PreCallback();
            ExecuteJpgSnapshotCommand();
            var value = _resetEvent.WaitOne(timeout);
            AfterCallback();

            return value;
        }

        public void HandleSnapshot(ScreenshotAvailable screenshot)
        {
            // A missing screenshot, missing options or empty data all reach the callback as null,
            // so receivers must handle null rather than expect an empty string.
            if (screenshot != null && screenshot.Options != null && !String.IsNullOrEmpty(screenshot.Options.Data))
            {
                CompleteCapture(screenshot.Options.Data);
            }
            else
            {
                CompleteCapture(null);
            }
            _resetEvent?.Set();
        }

        public void UpdateComposite(int id)
        {
            _compositeId = id;
        }

        private void ExecuteSnapshotCommand()
        {
            var cmd = CreateScreenshotCommand(_dimension.GetScreenshotDimension());
            _executor.ExecuteJsonCommand(cmd, _compositeId, false);
        }

        private void ExecuteJpgSnapshotCommand()
        {
            var cmd = CreateScreenshotCommand(_dimension.GetJpgExportDimensions());
            _executor.ExecuteJsonCommand(cmd, _compositeId, false);
        }

        private void PreCallback()
        {
            _preCaptureCallback?.Invoke();
        }

        private void CompleteCapture(string data)
        {
            _completeCallback?.Invoke(data);
        }

        private void AfterCallback()
        {
            _afterCaptureCallback?.Invoke();
        }

        private static string CreateScreenshotCommand(SnapshotDimension dimension)
        {
            return SerializerHelper.Serialize(new CmdGetScreenShot
            {
                Screenshot = new Screenshot
                {
                    Height = dimension.Height,
                    Width = dimension.Width,
                    X = dimension.StartX,
                    Y = dimension.StartY
                }
            });
        }
    }
}
