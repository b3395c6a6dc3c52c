/*
 * Page model for a point-finder screen that drives the front laser of a distance sensor and passes
 * polar measurements to a P2P controller. Activation subscribes to the controller's DataChanged,
 * so each data change requests a zoom-to-fit on the shared view area. Deactivation unsubscribes.
 * It also calls Done(false) on the controller unless the next page is the P2P sketch page; in that
 * case it records that a switch is in progress. The laser offset is read from the sensor on demand
 * until position tracking delivers one. That tracked offset is then cached and announced through
 * LaserOffsetChanged.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.P2P;
using Zalvalix.Service.P2P.Utils;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.SketchAndDoc
{
    public class PagePointFinderModel : PageModel
    {
        private readonly IDistoSensor _distoSensor;
        private readonly P2PController _p2pController;
        private readonly ISketchService _sketchService;
        private readonly ProgressContainerModel _progressModel;
        private readonly ViewArea _viewArea;
        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Null until the first tracking callback arrives. From then on, the LaserOffset getter
        /// returns this value instead of querying the sensor.
        /// </summary>
        private LaserOffset _laserOffset;
        /// <summary>
        /// Set when leaving for the P2P sketch page and cleared on every activation.
        /// </summary>
        private bool _isSwitchingToP2P;

        public event EventHandler LaserOffsetChanged;

        public PagePointFinderModel(IDistoSensor distoSensor, P2PController p2pController, ISketchService sketchService,
            ProgressContainerModel progressModel, ViewArea viewArea, ISettingsService settingsService)
        {
            _distoSensor = distoSensor;
            _p2pController = p2pController;
            _sketchService = sketchService;
            _progressModel = progressModel;
            _viewArea = viewArea;
            _settingsService = settingsService;
        }

        public IDistoSensor DistoSensor
        {
            get { return _distoSensor; }
        }

        public P2PController P2PController
        {
            get { return _p2pController; }
        }

        public ISketchService SketchService
        {
            get { return _sketchService; }
        }

        public DistoCoreLaserStatus LaserStatus
        {
            get { return _distoSensor.LaserStatus; }
        }

        public LaserOffset LaserOffset
        {
            get
            {
                // With no tracked offset, the sensor is queried on every read and the result is
                // not stored. If the query throws, the offset falls back to (0, 0).
                if (_laserOffset == null)
                {
                    double x = 0.0;
                    double y = 0.0;

                    try
                    {
                        _distoSensor.GetFrontLaserOffset(out x, out y);
                    }
                    catch (Exception e)
                    {
                        Logger.Warn("Failed to GetFrontLaserOffset!", e);
                    }

                    return new LaserOffset { X = x, Y = y };
                }

                return _laserOffset;
            }
        }

        public bool AreOnboardingsEnabled
        {
            get
            {
                // Point and excavation sketches always report true, whatever the setting holds.
                // The setter writes only the setting, so for those sketch types setting false
                // leaves the getter true. ActiveSketch must be non-null.
                return SketchService.ActiveSketch.SketchType == SketchType.Point
                    || SketchService.ActiveSketch.SketchType == SketchType.Excavation
                    || _settingsService.GetSettingBoolValue("onboarding.measure_plan");
            }
            set
            {
                _settingsService.SetSettingValue("onboarding.measure_plan", value);
            }
        }

        public bool ShouldShowOnboardings
        {
            get
            {
                return _p2pController.ShouldShowOnboardings;
            }
        }

        public bool IsSwitchingToP2P
        {
            get
            {
                return _isSwitchingToP2P;
            }
        }

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);
            // Reset so a flag left over from an earlier switch to P2P does not carry into this
            // session.
            _isSwitchingToP2P = false;

            // Paired with ReleaseBindings in OnDeactivate, so DataChanged holds at most one
            // subscription from this page.
            SetupBindings();
        }

        public override void OnDeactivate(Type newModule, Type newPage)
        {
            // Going to the P2P sketch page leaves the controller's work open; any other
            // destination ends it through Done(false).
            if (newPage != typeof(PageSketchP2PModel))
            {
                _p2pController.Done(false);
            }
            else
            {
                _isSwitchingToP2P = true;
            }

            ReleaseBindings();
            base.OnDeactivate(newModule, newPage);
        }

        private void SetupBindings()
        {
            _p2pController.DataChanged += OnDataChanged;
        }

        private void ReleaseBindings()
        {
            _p2pController.DataChanged -= OnDataChanged;
        }

        public void TurnLaserOn()
        {
            // Skips the sensor call when the status already reads On.
            if (LaserStatus != DistoCoreLaserStatus.On)
            {
                try
                {
                    _distoSensor.FrontLaserOn();
                }
                catch (Exception e)
                {
                    int errorCode = GetErrorCode(e);
                    // A positive error code is appended straight onto the key: code 5 gives
                    // "disto.measurement.laser_on_failed5". A code of zero or below leaves the
                    // bare key.
                    NotifyUserInfo("disto.measurement.laser_on_failed" + (errorCode > 0 ? errorCode.ToString() : string.Empty));
                    Logger.Warn("Failed to turn laser on!", e);
                }
            }

        }

        public void TurnLaserOff()
        {
            // Any status other than Off triggers the sensor call.
            if (LaserStatus != DistoCoreLaserStatus.Off)
            {
                try
                {
                    _distoSensor.LaserOff();
                }
                catch (Exception e)
                {
                    int errorCode = GetErrorCode(e);
                    NotifyUserInfo("disto.measurement.laser_off_failed" + (errorCode > 0 ? errorCode.ToString() : string.Empty));
                    Logger.Warn("Failed to turn laser off!", e);
                }
            }
        }

        public void StartLaserPositionTracking()
        {
            // Each reported offset is cached and raised through LaserOffsetChanged via
            // OnLaserOffsetChangedAvailable.
            _distoSensor.StartFrontLaserPositionTracking(OnLaserOffsetChangedAvailable);
        }

        public void StopLaserPositionTracking()
        {
            _distoSensor.StopLaserPositionTracking();
        }

        public void Undo()
        {
            _p2pController.Undo(false);
        }

        public MeasurePolarResult Measure()
        {
            // The measurement runs outside the try. If it throws, nothing reaches the controller
            // and the laser is not switched back on here.
            var result = MeasurePolarHelper.MeasurePolar(_distoSensor);

            try
            {

                _p2pController.HandlePolarMeasurement(result);
            }
            finally
            {
                // Turns the laser back on even when the controller throws; that exception still
                // propagates afterwards. This call has neither the status check nor the catch used
                // in TurnLaserOn.
                _distoSensor.FrontLaserOn();
            }

            return result;
        }

        public void ShowProgressCircle(string key)
        {
            _progressModel.ShowProgressCircle(key);
        }

        public void HideProgressCircle()
        {
            // Hides every progress indicator, not only the one shown by key.
            _progressModel.HideAll();
        }

        private void OnLaserOffsetChangedAvailable(LaserOffset offset)
        {
            NotifyLaserOffsetChanged(offset);
        }

        private void NotifyLaserOffsetChanged(LaserOffset offset)
        {
            // Cached before raising, so handlers that read LaserOffset see the new value.
            _laserOffset = offset;
            // Copied to a local so an unsubscribe between the null check and the call cannot leave
            // a null delegate.
            var handler = LaserOffsetChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void OnDataChanged(object sender, EventArgs eventArgs)
        {
            // Only raises the flag; the view area decides when to zoom.
            _viewArea.ZoomToFitRequired = true;
        }
    }
}
