/*
 * Sketch-on-plan page model that adds nothing to the shared sketch page. It passes every
 * dependency straight to the base constructor, with the work manager context handed over as its
 * interface, so all behaviour comes from PageJarvisSketchModel.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.Export;
using Zalvalix.Service.DistoFileManagement;
using Zalvalix.Service.P2P;
using Zalvatia.Framework.Common.Wrappers;
using Telrenex.Api.Service.DataModel.Camera;

namespace Zalvalix.Service.AppController.Modules.JarvisSketch
{
    public class PageSketchOnPlanModel : PageJarvisSketchModel
    {
        /// <summary>
        /// For a sketch whose type is SketchOnPlan, the inherited IsPageAllowedToNavigate limits
        /// where a non-empty sketch that was not opened from the organiser can go. The base
        /// constructor sets the back target to the home page.
        /// </summary>
        public PageSketchOnPlanModel(
            ISketchService sketchService,
            DataContext dataContext,
            ProgressContainerModel progressModel,
            ISettingsService settingsService,
            IExportManager exportManager,
            ICmiPersistence cmiPersistence,
            IBitmapUtility bitmapUtility,
            ViewArea viewArea,
            IDevicesService devicesService,
            ISystemIo systemIo,
            IRecentsPersistence recentsPersistence,
            DistoFileService distoFileService,
            IList<double> takenMeasurements,
            WorkManager.WorkManagerContext context,
            IRelocation relocation)
            : base(
                sketchService,
                dataContext,
                progressModel,
                settingsService,
                exportManager,
                cmiPersistence,
                bitmapUtility,
                viewArea,
                devicesService,
                systemIo,
                recentsPersistence,
                distoFileService,
                takenMeasurements,
                context,
                relocation)
        {
        }
    }
}
