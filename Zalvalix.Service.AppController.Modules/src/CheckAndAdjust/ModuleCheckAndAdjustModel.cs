/*
 * Registers the check-and-adjust module under a fixed name and index, not as a home screen module.
 * It has a single page, the overview page, which is stored in Pages under its own type and given
 * the calibration, settings and localization services passed to the constructor.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.AppController.Modules.CheckAndAdjust
{
    public class ModuleCheckAndAdjustModel : ModuleModel
    {
        #region constructor

        public ModuleCheckAndAdjustModel(ProgressContainerModel progressContainerModel,
            IDistoCalibration distoCalibration, ISettingsService settingsService, ITextLocalization textLocalization)
            : base(ModuleCheckAndAdjust, Index, false, progressContainerModel)
        {
            Pages.Add(typeof (PageCheckAndAdjustOverviewModel),
                new PageCheckAndAdjustOverviewModel(distoCalibration, settingsService, textLocalization));
        }
        #endregion

        #region constants

        /// <summary>
        /// Passed to the base constructor as the module name.
        /// </summary>
        private const string ModuleCheckAndAdjust   = "Module Check And Adjust";
        private const int Index                     = 8;
        #endregion
    }
}
