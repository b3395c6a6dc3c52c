/*
 * Builds the licensing module with a single page, the licensing overview, which receives the
 * file-system wrapper and the licensing service. The module name constant, the Index constant and
 * false are passed to the base constructor together with the progress model.
 */
using Zalvatia.Framework.Common.Wrappers;

using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Progress;

namespace Zalvalix.Service.AppController.Modules.Licensing
{
    public class ModuleLicensingModel : DataModel.ApplicationManagement.ApplicationData.ModuleModel
    {
        #region Constants

        private const string ModuleLicensing = "Module Licensing";
        private const int Index = 7;

        #endregion Constants

        #region Constructor

        public ModuleLicensingModel(ProgressContainerModel model, ISystemIo systemIo, ILicensingService licensingService)
            : base(ModuleLicensing, Index, false, model)
        {
            Pages.Add(
                typeof(PageLicensingOverviewModel),
                new PageLicensingOverviewModel(systemIo, licensingService));
        }

        #endregion Constructor
    }
}
