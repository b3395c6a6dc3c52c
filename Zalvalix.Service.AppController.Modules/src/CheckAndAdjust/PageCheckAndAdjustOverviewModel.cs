/*
 * Page model that reports two dates and can reset the device calibration. The last accuracy check
 * is read from a setting, and the last adjustment comes from the calibration service. Failures are
 * logged and not thrown: a date read that fails yields DateTime.MinValue, and a failed reset is
 * reported to the user through a localized message.
 */
using System;
using System.Globalization;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.Localization;

namespace Zalvalix.Service.AppController.Modules.CheckAndAdjust
{
    public class PageCheckAndAdjustOverviewModel : PageModel
    {
        #region constructor

        public PageCheckAndAdjustOverviewModel(IDistoCalibration calibration, ISettingsService settingsService, ITextLocalization textLocalization)
        {
            _calibration        = calibration;
            _settingsService    = settingsService;
            _textLocalization   = textLocalization;
        }
        #endregion

        #region attributes
        
        private readonly ISettingsService                   _settingsService;
        private readonly IDistoCalibration                  _calibration;
        private          ITextLocalization                  _textLocalization;
        #endregion

        #region methods

        public DateTime GetLastCheckDate()
        {
            // Same setting key that CalibrationFactoryReset overwrites.
            return _settingsService.GetSettingDateTimeValue("reality_capture.calibration_accuracy.last_check");
        }

        public DateTime GetLastAdjustmentDate()
        {
            try
            {
                return _calibration.GetCalibrationDate();
            }
            catch (Exception e)
            {
                Logger.Error("Failed to get last calibration date", e);
                // A failed read yields DateTime.MinValue (new DateTime()), not an exception, so
                // callers must treat that value as unknown.
                return new DateTime();
            }
        }

        public void CalibrationFactoryReset()
        {
            try
            {
                _calibration.ResetCalibration();
                // Runs only if ResetCalibration did not throw. It stores the default DateTime as
                // invariant-culture text, so the check date is independent of the user's locale.
                _settingsService.SetSettingValue("reality_capture.calibration_accuracy.last_check", new DateTime().ToString(CultureInfo.InvariantCulture));
                NotifyLocalizedUserInfo("settings.calibration.calibration_reset");
            }
            catch(Exception  e)
            {
                Logger.Error("Failed to get last calibration date", e);
                NotifyLocalizedUserInfo("settings.calibration.failed_to_reset_calibration");
            }
        }
        #endregion
    }
}
