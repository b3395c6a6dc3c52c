/*
 * Runs the one-time start-up checks for the home page and reports what it finds through events, so
 * the view decides which dialog to show. A check method exits at once if its flag is already set,
 * so each check runs at most once per instance, and the flags are never reset. CheckDistoCore also
 * sets the calibration flag when the core fails to start, so it must be called before
 * CheckCalibration to suppress that check. License grace-period phases are kept in the settings
 * service as enum names, so they survive between runs.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.DataModel.ApplicationManagement.Licensing;
using Zalvalix.DataModel.ApplicationManagement.Progress;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.Service.AppController.Modules.Home
{
    public class PageHomeModel : PageModel
    {
        public event EventHandler ShowDateCheckDialog;
        public event EventHandler ShowCalibrationCheckDialog;
        public event EventHandler<Action> ShowNoInternetConnectionDialog;
        public event EventHandler<DistoStatusCodeEventArgs> ShowDistoCoreCheckDialog;
        public event EventHandler<LicenseGracePeriod> ShowLicenseCheckDialog;

        private const int StatusSuccess = 0;
        private const int MinValidYear = 2017;

        private readonly ProgressContainerModel _progressModel;
        private readonly ISettingsService _settingsService;
        private readonly IDistoCoreInfo _coreInfo;
        private readonly ILicensingService _licensingService;

        /// <summary>
        /// Once-per-instance guards: a check method returns early once its own flag is true, and
        /// nothing in this class sets a flag back to false.
        /// </summary>
        private bool _dateCheckDone;
        private bool _calibrationCheckDone;
        private bool _distoCoreCheckDone;
        private bool _licenseCheckDone;

        public PageHomeModel(ProgressContainerModel progressModel,
            ISettingsService settingsService,
            IDistoCoreInfo coreInfoInfo,
            ILicensingService licensingService)
        {
            _progressModel = progressModel;
            _settingsService = settingsService;
            _coreInfo = coreInfoInfo;
            _licensingService = licensingService;
        }

        public ILicensingService LicensingService => _licensingService;

        /// <summary>
        /// Hides every progress dialog left open, for example the wait dialog of a project opened
        /// earlier, after the base activation has run.
        /// </summary>
        public override void OnActivate(ActivationArgs args)
        {
            base.OnActivate(args);

            //hide the wait dialog of existing projects
            _progressModel.HideAll();
        }
        
        public bool CanShowActivateWifiDialog => _settingsService.GetSettingBoolValue("wifi_activation_shown");

        /// <summary>
        /// Backed by a persisted setting. CheckLicense turns it back on after a license dialog, and
        /// the OK callback of the no-internet dialog turns it off.
        /// </summary>
        public bool ShouldShowNoInternetDialog
        {
            get => _settingsService.GetSettingBoolValue("licensing.show_no_internet_dialog");
            set => _settingsService.SetSettingValue("licensing.show_no_internet_dialog", value);
        }

        /// <summary>
        /// Raises the calibration event only when a calibration mode is set and the imaging mode is
        /// not Snapshot. If CheckDistoCore has already found a start-up failure, this returns
        /// without doing anything.
        /// </summary>
        public void CheckCalibration()
        {
            if (_calibrationCheckDone)
            {
                return;
            }

            if (_coreInfo.CalibrationMode != DistoImagingCalibrationMode.None &&
                _coreInfo.ImagingOperatingMode != DistoImagingMode.Snapshot)
            {
                NotifyShowCalibrationCheckDialog();
            }

            _calibrationCheckDone = true;
        }

        public void CheckDistoCore()
        {
            if (_distoCoreCheckDone)
            {
                return;
            }

            // Any non-zero status counts as a failure. Marking calibration as done here keeps the
            // calibration dialog from being stacked on top of the core error dialog.
            if (_coreInfo.InitializationStatus != StatusSuccess)
            {
                _calibrationCheckDone = true;
                NotifyShowDistoCoreCheckDialog(_coreInfo.InitializationStatus);
            }

            _distoCoreCheckDone = true;
        }

        public void CheckDate()
        {
            if (_dateCheckDone)
            {
                return;
            }

            // Treats a clock that reads 2017 or earlier as wrong. For example, a device reset to
            // 2017 raises the event, while 2018 does not.
            if (DateTime.Now.Year <= MinValidYear)
            {
                NotifyShowDateCheckDialog();
            }

            _dateCheckDone = true;
        }

        /// <summary>
        /// Tries to activate the license online, then compares the stored grace phase with the
        /// current one and does nothing if they match. When the phase is NotExpired it is stored at
        /// once. When the app is offline with pending events, the no-internet branch runs if the
        /// flag is on or the phase differs from the last no-internet phase. When the app is online,
        /// the license event is raised, the phase is stored and the flag is turned back on.
        /// Example: stored Warning, current NotExpired, online: NotExpired is stored and the
        /// license event carries the period.
        /// </summary>
        public void CheckLicense()
        {
            if (_licenseCheckDone)
            {
                return;
            }

            ELicenseErrorCode activateLicenseErrorCode = LicensingService.ActivateLicenseFromWeb();

            ELicensePhaseOfGracePeriod lastPhase = GetPhaseOfGracePeriod();
            ELicensePhaseOfGracePeriod lastNoInternetPhase = GetLastNoInternetPhaseOfGracePeriod();

            LicenseGracePeriod gracePeriod = LicensingService.GetGracePeriod();

            if (lastPhase != gracePeriod.Phase)
            {
                if (gracePeriod.Phase == ELicensePhaseOfGracePeriod.NotExpired)
                {
                    SetPhaseOfGracePeriod(gracePeriod.Phase);
                }

                if (activateLicenseErrorCode == ELicenseErrorCode.OfflineWithPendingEvents &&
                    (ShouldShowNoInternetDialog || lastNoInternetPhase != gracePeriod.Phase))
                {
                    // Offline with pending events, the dialog is raised only in the later phases.
                    // NotExpired and Warning just record the phase.
                    if (gracePeriod.Phase != ELicensePhaseOfGracePeriod.NotExpired && gracePeriod.Phase != ELicensePhaseOfGracePeriod.Warning)
                    {
                        NotifyShowNoInternetConnectionDialog(() =>
                        {
                            ShouldShowNoInternetDialog = false;
                        });
                    }

                    // In the offline branch the main stored phase is not updated unless it is
                    // NotExpired, so the phase still differs on a later check.
                    SetLastNoInternetPhaseOfGracePeriod(gracePeriod.Phase);
                }
                else if (activateLicenseErrorCode != ELicenseErrorCode.OfflineWithPendingEvents)
                {
                    NotifyShowLicenseCheckDialog(gracePeriod);
                    SetPhaseOfGracePeriod(gracePeriod.Phase);
                    ShouldShowNoInternetDialog = true;
                }
            }

            _licenseCheckDone = true;
        }

        private void NotifyShowDateCheckDialog()
        {
            ShowDateCheckDialog?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyShowCalibrationCheckDialog()
        {
            ShowCalibrationCheckDialog?.Invoke(this, EventArgs.Empty);
        }

        private void NotifyShowDistoCoreCheckDialog(int errorCode)
        {
            ShowDistoCoreCheckDialog?.Invoke(this, new DistoStatusCodeEventArgs(errorCode));
        }

        private void NotifyShowNoInternetConnectionDialog(Action onOkClicked)
        {
            ShowNoInternetConnectionDialog?.Invoke(this, onOkClicked);
        }

        private void NotifyShowLicenseCheckDialog(LicenseGracePeriod gracePeriod)
        {
            ShowLicenseCheckDialog?.Invoke(this, gracePeriod);
        }

        public void SetActivateWifiDialogShown()
        {
            _settingsService.SetSettingValue("wifi_activation_shown", bool.FalseString);
        }

        public void SetPhaseOfGracePeriod(ELicensePhaseOfGracePeriod phase)
        {
            _settingsService.SetSettingValue("licensing.phase_of_grace_period", phase.ToString());
        }

        public void SetLastNoInternetPhaseOfGracePeriod(ELicensePhaseOfGracePeriod phase)
        {
            _settingsService.SetSettingValue("licensing.show_no_internet_dialog_last_grace_period", phase.ToString());
        }

        /// <summary>
        /// If the setting is missing or is not an enum name, TryParse leaves the result at the
        /// enum's default value (zero). That value is then compared with the current phase.
        /// </summary>
        public ELicensePhaseOfGracePeriod GetPhaseOfGracePeriod()
        {
            Enum.TryParse(_settingsService.GetSettingValue("licensing.phase_of_grace_period"), out ELicensePhaseOfGracePeriod result);
            return result;
        }

        public ELicensePhaseOfGracePeriod GetLastNoInternetPhaseOfGracePeriod()
        {
            Enum.TryParse(_settingsService.GetSettingValue("licensing.show_no_internet_dialog_last_grace_period"), out ELicensePhaseOfGracePeriod result);
            return result;
        }        
    }
}
