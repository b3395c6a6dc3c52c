/*
 * Extends the generic P2P sketch page with navigation bookkeeping, recents saving and a blocking
 * tilt check. OnActivate records which page and module the user came from, and keeps excavation
 * arguments for subclasses. CheckPolarResult and ContinueMeasurement form a handshake across
 * threads. The measuring side creates an event, raises the tilt alert and waits, and the alert
 * handler later releases it by calling ContinueMeasurement.
 */
using Zalvatia.Framework.Common;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.P2P;
using Zalvalix.Service.P2P.Utils;
using Zalvalix.Service.P2P.Utils.CodeCalculations;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;
using System;
using System.Collections.Generic;
using System.Threading;
using MeasurePolarResult = Zalvalix.Service.P2P.Utils.MeasurePolarResult;
using Zalvalix.Service.AppController.Modules.WorkManager;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageJarvisP2PModel : PageSketchP2PModel
    {
        #region Fields

        /// <summary>
        /// True only when the previous page was the plan or 3D sketch page and the activation did
        /// not ask for a new P2P sketch or a new sketch.
        /// </summary>
        private bool _isPrevPageSketchOr3D;
        private bool _isPrevPageWorkManager;
        /// <summary>
        /// Protected so the excavation page can hand it out. After activation it holds either
        /// excavation arguments or ActivationArgs.Empty, never null.
        /// </summary>
        protected ActivationArgs ActivationArgs;

        private readonly IRecentsPersistence _recentsPersistence;
        #endregion Fields

        #region Properties

        public bool IsPrevPageSketchOr3D => _isPrevPageSketchOr3D;
        public bool IsPrevPageWorkManager => _isPrevPageWorkManager;

        #endregion Properties

        #region Constructor

        public PageJarvisP2PModel(ProgressContainerModel progressModel,
            IP2PController p2pController, IDistoSensor distoSensor, ViewArea viewArea,
            ISketchService sketchService, ISettingsService settingsService, IDevicesService devicesService,
            DataContext dataContext, ICmiPersistence cmiPersistence, IList<double> takenMeasurements, IBitmapUtility bitmapUtility, 
            IRecentsPersistence recentsPersistence)
            : base(
                progressModel,
                p2pController,
                distoSensor,
                viewArea,
                sketchService,
                settingsService,
                devicesService,
                dataContext,
                cmiPersistence,
                takenMeasurements, 
                bitmapUtility)
        {
            _recentsPersistence = recentsPersistence;
        }

        #endregion Constructor

        #region PageLifecycle

        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            // Each as-cast yields null when the arguments are of another type, so the null checks
            // below tell which kind of activation this is.
            var newP2PArgs = args as ActivateNewP2PArgs;
            var newSketchArgs = args as ActivateNewSketchArgs;
            var excavationArgs = args as ActivateExcavationArgs;
            ActivationArgs = excavationArgs ?? ActivationArgs.Empty;

            // Requires args with a Sender whose Page and Module are set. If either is null, this
            // throws after ActivationArgs is assigned but before the two flags are updated.
            var prevPageModel = args.Sender.Page.GetType();
            var prevModuleModel = args.Sender.Module.GetType();
            // Uses exact type comparison, so a subclass of either page does not count as the
            // sketch or 3D page.
            var bPrevPageSketchOr3d = prevPageModel == typeof(PageSketchOnPlanModel) ||
                                      prevPageModel == typeof(PageJarvisSketch3DModel);

            // Example: returning from the plan page with new-sketch arguments gives false, while
            // returning from the 3D page with plain arguments gives true.
            _isPrevPageSketchOr3D = newP2PArgs == null && newSketchArgs == null && bPrevPageSketchOr3d;
            _isPrevPageWorkManager = prevModuleModel == typeof(ModuleJarvisWorkManagerModel);
        }

        #endregion PageLifecycle

        #region Methods

        public override void SafeRecents()
        {
            // An empty sketch leaves recents untouched. Otherwise the current file is added and
            // the list is written out.
            if (!InternalSketchService.IsSketchEmpty)
            {
                _recentsPersistence.AddDistoFileToRecent(InternalDataContext.File);
                _recentsPersistence.SaveRecents();
            }
        }

        public void SaveP2PSketchToRecents()
        {
            StorePreview();
            SafeRecents();
        }

        public void SaveP2PMeasurements()
        {
            Internalp2PController.SaveMeasurementsToSketch();
        }
        #endregion

        #region HelperMethods

        public bool IsYetiDevice()
        {
            return DevicesService.CurrentDevice.IsYeti;
        }

        public bool IsS910OnBluetooth()
        {
            return DevicesService.CurrentDevice.IsS910 && DevicesService.CurrentDevice.ConnectionType == (int)DeviceConnectionType.Bluetooth;
        }

        protected override bool CheckPolarResult(MeasurePolarResult result)
        {
            // Any inclination state other than balanced triggers the alert, not just one specific
            // tilt.
            if (result.InclinationState != (int)Calculation.EINCLINATION_STATES.INC_BALANCED)
            {
                // A fresh unsignalled event is created for every unbalanced reading, so the
                // calling thread blocks until ContinueMeasurement sets it. If the alert handler
                // ran on this same thread, the wait could never be released.
                WaitForTiltAlertDialog = new ManualResetEvent(false);
                NotifyTiltAlert();
                WaitForTiltAlertDialog.WaitOne();
                return ContinueAfterTiltAlert;
            }
            return true;
        }

        public override void ContinueMeasurement()
        {
            // Requires that CheckPolarResult has already created the event. The flag is set before
            // the event is released, so the waiting thread reads true.
            ContinueAfterTiltAlert = true;
            WaitForTiltAlertDialog.Set();
            if (IsShowTiltDialog || !ShouldShowTiltDialog)
            {
                IsShowTiltDialog = false;
            }
        }

        protected override string GetSquareBase64Data(string originalBase64)
        {
            // Convert.FromBase64String throws FormatException for input that is not valid Base64.
            // The squared bytes are re-encoded as Base64 for the caller.
            byte[] originalImagePayload = Convert.FromBase64String(originalBase64);

            byte[] squaredImagePayload = BitmapUtility.CreateSquaredImageForOrganiserPreview(originalImagePayload, 512);

            return Convert.ToBase64String(squaredImagePayload);
        }
        #endregion HelperMethods
    }
}
