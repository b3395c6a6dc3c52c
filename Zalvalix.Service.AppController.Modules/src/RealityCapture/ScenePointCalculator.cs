/*
 * Runs one scene-point calculation at a time on a background task and records how it ended.
 * Calculate converts the drawing point to a picture point and returns it at once, while the task
 * writes the scene point or failure details back onto the drawing point. A manual-reset event
 * gates runs, so each run waits for the previous one. The outcome is kept in a state field and
 * announced through CalculationChanged.
 */
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.RealityCapture;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.Service.RealityCapture;
using Zalvalix.Service.RealityCapture.Drawing;
using Zalvatia.Framework.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zalvalix.Service.AppController.Modules.RealityCapture
{
    public class ScenePointCalculator : IScenePointCalculator
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ScenePointCalculator));
        private EPointCalculation _state;
        private readonly IScenePointCalulationService _service;
        /// <summary>
        /// Starts signalled so the first Calculate or WaitForCompletion does not block; it is
        /// unsignalled only while a run is in progress.
        /// </summary>
        private readonly ManualResetEvent _isComplete = new ManualResetEvent(true);

        public event EventHandler CalculationChanged;

        public ScenePointCalculator(IScenePointCalulationService service, bool isCalculated)
        {
            // A point already calculated starts as Successful, so IsComplete is true before any
            // run.
            _state = isCalculated ? EPointCalculation.Successful : EPointCalculation.Uncalculated;
            _service = service;
        }

        /// <summary>
        /// Only Uncalculated and Computing count as not complete.
        /// </summary>
        public bool IsComplete => _state == EPointCalculation.Successful || _state == EPointCalculation.Failed ||
                                  _state == EPointCalculation.AmbiguousSolution || _state == EPointCalculation.PointInUnmeasurableArea;

        public EPointCalculation State => _state;

        public PicturePoint Calculate(DrawingScenePoint point)
        {
            // An earlier run is awaited first, so it cannot overwrite this run's result or signal
            // its end. Reset before the task starts, so a waiter blocks until this run ends.
            _isComplete.WaitOne();
            _isComplete.Reset();
            _state = EPointCalculation.Computing;
            // Converted on the caller's thread; the same value goes to the service and back to the
            // caller.
            var picturePoint = CoordinateConverter.Convert(point);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    point.ScenePoint = _service.CalculatePoint(picturePoint);
                    _state = EPointCalculation.Successful;
                }
                catch (AmbiguousSolutionException ambiguousSolutionException)
                {
                    // Each failure path clears the scene point so no earlier result survives.
                    point.ScenePoint = null;
                    _state = EPointCalculation.AmbiguousSolution;
                    point.AmbiguousSolutions = ambiguousSolutionException.ImagePoints;
                    Logger.Warn("Ambiguous solution", ambiguousSolutionException);
                }
                catch (PointInUnmeasurableAreaException pointInUnmeasurableAreaException)
                {
                    point.ScenePoint = null;
                    _state = EPointCalculation.PointInUnmeasurableArea;
                    point.PointInUnmeasurableAreaSolution = pointInUnmeasurableAreaException.UnmeasurableAreaPoints;
                    Logger.Warn("Point in unmeasurable area", pointInUnmeasurableAreaException);
                }
                catch (Exception exception)
                {
                    point.ScenePoint = null;
                    _state = EPointCalculation.Failed;
                    Logger.Error("Failed to calculate point", exception);
                }
                finally
                {
                    // Raised on the background thread after the state is set, for every outcome.
                    NotifyCalculationChanged();
                }

                // Signalled only after handlers return, so waiters resume after the notification.
                _isComplete.Set();
            });

            // Returned before the calculation ends; read State or the drawing point after
            // WaitForCompletion or the event.
            return picturePoint;
        }

        private void NotifyCalculationChanged()
        {
            CalculationChanged?.Invoke(this, EventArgs.Empty);
        }

        public void WaitForCompletion()
        {
            _isComplete.WaitOne();
        }
    }
}
