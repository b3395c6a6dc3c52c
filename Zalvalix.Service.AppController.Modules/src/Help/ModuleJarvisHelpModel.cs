using Zalvalix.DataModel.ApplicationManagement.Module.SketchAndDoc;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Devices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.Service.AppController.Modules.BaseModuleModel;

namespace Zalvalix.Service.AppController.Modules.Help
{
    /// <summary>
    /// The module jarvis help model.
    /// </summary>
    public class ModuleJarvisHelpModel : JarvisModuleModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleJarvisHelpModel"/> class.
        /// </summary>
        /// <param name="settingsService">
        /// The settingsService.
        /// </param>
        public ModuleJarvisHelpModel(ISettingsService settingsService,
            ISketchService sketchService,
            IDevicesService deviceService,
            ProgressContainerModel progressContainerModel)
            : base(string.Empty, 0, false, sketchService, deviceService, settingsService, progressContainerModel)
        {
            // Only page of this module, registered under its own type so it can be looked up by
            // that type.
            Pages.Add(typeof(PageHelpOverviewModel), new PageHelpOverviewModel());
        }
    }
}
