/*
 * Builds the about module. It passes an empty string, 0 and false to the base module, along with
 * the sketch, devices, settings and progress services, and registers a single page.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;
using Zalvatia.Framework.Common;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.AppController.Modules.About
{
    /// <summary>
    /// The module jarvis about model.
    /// </summary>
    public class ModuleJarvisAboutModel : JarvisModuleModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleJarvisAboutModel"/> class.
        /// </summary>
        public ModuleJarvisAboutModel(ISettingsService settingsService,
            ISketchService sketchService,
            IDevicesService deviceService,
            ProgressContainerModel progressContainerModel,
            IDeviceInfoHelper deviceInfoHelper,
            ISystemIo systemIo,
            IDeviceTools deviceTools,
            Func<IList<string>> logFiles)
            : base(string.Empty, 0, false, sketchService, deviceService, settingsService, progressContainerModel)
        {
            // The page is keyed by its model type and receives the device info, file system,
            // device tools and log file source; that source is called only when logs are copied.
            Pages.Add(typeof(PageAboutOverviewModel), new PageAboutOverviewModel(deviceInfoHelper, systemIo, deviceTools, logFiles));
        }
    }
}
