/*
 * Specializes the P2P sketch page for excavation. The excavation controller is handed to the base
 * as its P2P controller and is also kept under its own interface, so excavation-only calls can
 * reach it. Cleaning, builder updates and the finished check all go through that controller or the
 * active sketch.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;
using System.Collections.Generic;
using Zalvalix.Service.P2P.Excavation;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageExcavationModel : PageJarvisP2PModel
    {
        public PageExcavationModel(ProgressContainerModel progressModel,
            IExcavationController excavationController, IDistoSensor distoSensor, ViewArea viewArea,
            ISketchService sketchService, ISettingsService settingsService, IDevicesService devicesService,
            DataContext dataContext, ICmiPersistence cmiPersistence, IList<double> takenMeasurements,
            IBitmapUtility bitmapUtility, IRecentsPersistence recentsPersistence)
            : base(
                progressModel,
                excavationController,
                distoSensor,
                viewArea,
                sketchService,
                settingsService,
                devicesService,
                dataContext,
                cmiPersistence,
                takenMeasurements,
                bitmapUtility,
                recentsPersistence)
        {
            // Kept separately because the base exposes it only through the P2P controller
            // interface.
            ExcavationController = excavationController;
        }

        public IExcavationController ExcavationController { get; }

        /// <summary>
        /// Reports finished as soon as the active sketch carries an excavation object; null means
        /// not finished.
        /// </summary>
        public bool IsExcavationFinished => InternalSketchService.ActiveSketch.Excavation != null;

        public ActivationArgs GetActivationArgs()
        {
            // Returns what the base activation stored: the excavation activation arguments if the
            // page was opened with them, otherwise ActivationArgs.Empty.
            return ActivationArgs;
        }

        public void CleanSketches()
        {
            ExcavationController.CleanSketches();
        }
        public void UpdateExcavationBuilderWithSketchData()
        {
            ExcavationController.UpdateExcavationBuilderWithSketchData();
        }
    }
}
