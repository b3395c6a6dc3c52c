/*
 * Drives the firmware update and reinstall flow for a connected device on a page, and turns each
 * step into a dialog view model that the page receives through events. A check method asks the
 * device for available firmware and passes in a callback. That callback stores the device name and
 * update count, moves the state to UpdateAvailable or ReinstallAvailable, and raises
 * FirmwareUpdateAvailable. Accepting the offer calls UpdateDisto with this object as the listener,
 * so the device then reports start, progress, finish and error back through the
 * IFirmwareUpdateListener methods here. Those methods reuse or replace the shared dialog view
 * model, move the same state field forward, and report success or failure as an analytics event.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.DataModel.Localization;
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvatia.Framework.Logging;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Zalvalix.Jarvis.Shared.Base.ViewModels
{
    /// <summary>
    /// Subclasses supply the dialog image for each state and model, and report whether storage
    /// permission and the network are available.
    /// </summary>
    public abstract class PageFirmwareUpdateViewModelBase<M> : PageViewModel<M>, IFirmwareUpdateListener
        where M : PageModel
    {
        protected const string X3 = "X3";
        protected const string X4 = "X4";
        protected const string X6 = "X6";
        protected const string D5 = "D5";
        /// <summary>
        /// Used as the image key when the work concerns only the component with identifier "fta"
        /// rather than the main device firmware.
        /// </summary>
        protected const string DST = "DST";
        private const string DISCO = "Disco";
        /// <summary>
        /// Display name shown in place of a component whose name is "Disco".
        /// </summary>
        private const string DST360 = "DST 360";
        /// <summary>
        /// First value of the update counter that appears in "current / total" progress text.
        /// </summary>
        private const int UpdateStartNumber = 1;

        private const string ComponentFta = "fta";

        /// <summary>
        /// Each pattern matches any name that contains the given text. GetProperFirebaseEventName
        /// uses them to choose the analytics event name.
        /// </summary>
        private Regex _regexX3Device = new Regex(".*X3.*");
        private Regex _regexX4Device = new Regex(".*X4.*");
        private Regex _regexX6Device = new Regex(".*X6.*");
        private Regex _regexD5Device = new Regex(".*D5.*");
        private Regex _regexWDM622Device = new Regex(".*WDM 6-22.*");

        /// <summary>
        /// Lifecycle of one update. A check sets an Available state, a start callback moves it to
        /// Updating or Reinstalling, the finish and error callbacks set Successful or Failed, and
        /// the dialog actions set it back to None.
        /// </summary>
        protected enum UpdateState
        {
            None,
            UpdateAvailable,
            ReinstallAvailable,
            Updating,
            Reinstalling,
            Successful,
            Failed,
        };

        /// <summary>
        /// The one dialog view model shared by all steps. Each step either mutates it, when it is a
        /// progress dialog, or replaces it, and the current instance is what the events pass on.
        /// </summary>
        protected FirmwareUpdateOnBoardingDialogViewModel firmwareUpdateViewModel;
        private UpdateState _currentUpdateState;
        private string _deviceName = string.Empty;
        private string _deviceModelName = string.Empty;
        private int _updatesCount;
        /// <summary>
        /// One-based index of the component now installing. It is reset when a new progress dialog
        /// is built and incremented for each later start callback.
        /// </summary>
        private int _currentUpdateNumber = UpdateStartNumber;

        public event EventHandler<FirmwareUpdateOnBoardingDialogViewModel> FirmwareUpdateStateChanged;

        public event EventHandler<FirmwareUpdateOnBoardingDialogViewModel> FirmwareUpdateAvailable;

        public event EventHandler FirmwareUpdateFinishedEvent;

        public event EventHandler FirmwareUpdateNotFound;

        public event EventHandler FirmwareReinstallNotPossible;

        protected PageFirmwareUpdateViewModelBase()
        {
        }

        public void OnFirmwareUpdateStarted(string component, string version)
        {
            Logger.Info("ZalvalixDeviceUpdate OnFirmwareUpdateStarted component - " + component + ", version - " + version);
            UpdateCurrentState();

            // An "fta" component takes the DST image. Any other component uses the device name
            // stored by the last availability check.
            string deviceName = component.Equals(ComponentFta) ? DST : _deviceName;
            // Later start callbacks in a multi-component update reuse the open progress dialog.
            // Only the first callback builds it and raises FirmwareUpdateStateChanged.
            if (firmwareUpdateViewModel != null && firmwareUpdateViewModel.IsForProgress)
            {
                _currentUpdateNumber++;
                // Sets progress back to 1 of 100 for the next component and refreshes the
                // "installing update" counter text. For example, with 3 updates the second call
                // shows 2 / 3.
                firmwareUpdateViewModel.UpdateProgress(UpdateStartNumber, Convert.ToInt32(100), GetUpdatesCountText());
                var imageId = GetImageForOnboarding(_currentUpdateState, deviceName);
                firmwareUpdateViewModel.UpdateImage(imageId);
            }
            else
            {
                // A fresh progress dialog always starts counting from 1. OnUpdateCanceled is
                // passed as its callback, so cancelling is reported as an update error.
                _currentUpdateNumber = UpdateStartNumber;
                firmwareUpdateViewModel = new FirmwareUpdateOnBoardingDialogViewModel(
                    "firmware.update_progress_dialog_title", null,
                    TextLocalization.GetLocalizedText("firmware.update_progress_dialog_more_info"), null, null, OnUpdateCanceled, GetUpdatesCountText(),
                    GetImageForOnboarding(_currentUpdateState, deviceName), isForProgress: true);
                FirmwareUpdateStateChanged?.Invoke(this, firmwareUpdateViewModel);
            }
        }

        /// <summary>
        /// This implementation updates progress without loaders
        /// </summary>
        /// <param name="firmwareInfo">Firmware info</param>
        public void OnFirmwareUpdateStarted(string firmwareInfo)
        {
            Logger.Debug("ZalvalixDeviceUpdate OnFirmwareUpdateStarted FirmwareInfo - " + firmwareInfo);
            UpdateCurrentState();

            string deviceName = firmwareInfo.Equals(ComponentFta) ? DST : _deviceName;
            if (firmwareUpdateViewModel != null && firmwareUpdateViewModel.IsForProgress)
            {
                _currentUpdateNumber++;
                firmwareUpdateViewModel.UpdateProgress(UpdateStartNumber, Convert.ToInt32(100), GetUpdatesCountText());
            }
            else
            {
                _currentUpdateNumber = UpdateStartNumber;
                firmwareUpdateViewModel = new FirmwareUpdateOnBoardingDialogViewModel(
                    "firmware.update_progress_dialog_title", null,
                    TextLocalization.GetLocalizedText("firmware.update_progress_dialog_more_info"), null, null, OnUpdateCanceled, GetUpdatesCountText(),
                    GetImageForOnboarding(_currentUpdateState, deviceName), isForProgress: true);
                FirmwareUpdateStateChanged?.Invoke(this, firmwareUpdateViewModel);
            }
        }

        /// <summary>
        /// Passes raw byte counts straight to the progress dialog. It does nothing when no progress
        /// dialog is open, for example before the first start callback.
        /// </summary>
        public void OnProgressBytesSent(int bytesSent, int totalBytes)
        {
            Logger.Debug("ZalvalixDeviceUpdate OnProgressBytesSent bytesSent - " + bytesSent + ", totalBytes - " + totalBytes);
            var firmwareBytesSent = Convert.ToString(bytesSent / 1000);
            var firmwareTotalBytes = Convert.ToString(totalBytes / 1000);
            
            if (firmwareUpdateViewModel != null && firmwareUpdateViewModel.IsForProgress)
            {
                firmwareUpdateViewModel.UpdateProgress(bytesSent, totalBytes, GetUpdatesCountText());
            }
        }

        public void FirmwareUpdateFinished(string message)
        {
            Logger.Info("ZalvalixDeviceUpdate FirmwareUpdateFinished message - " + message);
            _currentUpdateState = UpdateState.Successful;

            // The event name must be computed before the names are cleared below, because
            // GetProperFirebaseEventName matches on _deviceModelName and _deviceName.
            NotifySendFirebaseEvent(GetProperFirebaseEventName(_currentUpdateState));

            // Clearing the names means the success image is looked up with an empty model name.
            _deviceName = string.Empty;
            _deviceModelName = string.Empty;
            var fimwareUpdateMesssage = TextLocalization.GetLocalizedText("firmware.update_finish_dialog_successful_message");
            // Both actions of the success dialog set the state back to None, so it stops being
            // re-published.
            firmwareUpdateViewModel = new FirmwareUpdateOnBoardingDialogViewModel(
                "firmware.update_finish_dialog_successful_title", fimwareUpdateMesssage, null, "firmware.update_finish_dialog_finish_btn", null, ClearUpdateState, ClearUpdateState, string.Empty, GetImageForOnboarding(_currentUpdateState, _deviceName));
            // The page gets the success dialog first and then the plain finished notification.
            FirmwareUpdateStateChanged?.Invoke(this, firmwareUpdateViewModel);
            FirmwareUpdateFinishedEvent?.Invoke(this, EventArgs.Empty);
        }

        public void FirmwareUpdateError(string errorMessage, int errorCode = 0)
        {
            Logger.Info("ZalvalixDeviceUpdate FirmwareUpdateError errorMessage - " + errorMessage + ", errorCode - " + errorCode);
            // Unlike the success path, the device names are kept here, so a later image lookup or
            // event name still sees the failed device.
            _currentUpdateState = UpdateState.Failed;
            NotifySendFirebaseEvent(GetProperFirebaseEventName(_currentUpdateState));
            var message = TextLocalization.GetLocalizedText("firmware.update_error_message");
            // Only a cancel button is shown, and it sets the state back to None.
            firmwareUpdateViewModel = new FirmwareUpdateOnBoardingDialogViewModel(
                "firmware.update_error_dialog_title", message, null, null, "firmware.update_dialog_cancel_btn", null, ClearUpdateState, string.Empty, GetImageForOnboarding(_currentUpdateState, _deviceName));
            FirmwareUpdateStateChanged?.Invoke(this, firmwareUpdateViewModel);
        }

        public void CheckForFirmwareUpdates(IDevice device)
        {
            // Checks are skipped for a missing or disconnected device, and in that case no event
            // is raised.
            if (device is null || device.ConnectionState != (int)DeviceConnectionState.Connected)
            {
                Logger.Info("ZalvalixDeviceUpdate CheckForFirmwareUpdates: device is null or not connected.");
                return;
            }

            // Only devices reporting IsYeti are checked for updates, and only when the subclass
            // reports storage permission and a network.
            if (IsStoragePermissionGranted() && IsNetworkAvailable() && device.IsYeti)
            {
                Logger.Info("ZalvalixDeviceUpdate CheckForFirmwareUpdates: StartUpdateProcess is called from PageFirmwareUpdateViewModelBase.");
                // The model name is stored only here. The X3 and X4 analytics names depend on it,
                // so a reinstall started without an earlier update check has no model name to
                // match.
                _deviceModelName = device.GetModelName;
                device.StartUpdateProcess(OnZalvalixUpdateAvailable);
            }
            else
            {
                Logger.Info($"ZalvalixDeviceUpdate CheckForFirmwareUpdates: Storage permission is not granted ({IsStoragePermissionGranted()}) or network not available ({IsNetworkAvailable()}).");
            }
        }

        /// <summary>
        /// Same guards as CheckForFirmwareUpdates except the IsYeti test. Results arrive in
        /// OnZalvalixReinstallAvailable.
        /// </summary>
        public void CheckForReinstallFirmware(IDevice device)
        {
            if (device is null || device.ConnectionState != (int)DeviceConnectionState.Connected)
            {
                Logger.Info("ZalvalixDeviceUpdate CheckForReinstallFirmware: device is null or not connected.");
                return;
            }

            if (IsStoragePermissionGranted() && IsNetworkAvailable())
            {
                Logger.Info("ZalvalixDeviceUpdate CheckForReinstallFirmware: CheckForReinstallFirmware is called from PageFirmwareUpdateViewModelBase.");
                device.StartReinstallProcess(OnZalvalixReinstallAvailable);
            }
            else
            {
                Logger.Info($"ZalvalixDeviceUpdate CheckForReinstallFirmware: Storage permission is not granted ({IsStoragePermissionGranted()}) or network not available ({IsNetworkAvailable()}).");
            }
        }

        protected abstract int GetImageForOnboarding(UpdateState state, string model);

        protected abstract bool IsStoragePermissionGranted();

        protected abstract bool IsNetworkAvailable();

        protected virtual void OnFirmwareUpdateNotFound()
        {
            FirmwareUpdateNotFound?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Re-raises FirmwareUpdateAvailable for a pending offer or a finished or failed result.
        /// Nothing happens while idle or while an update or reinstall is running.
        /// </summary>
        protected void ShowFirmwareUpdateDialog()
        {
            if (_currentUpdateState is not (UpdateState.None
                    or UpdateState.Reinstalling
                    or UpdateState.Updating)
                && firmwareUpdateViewModel != null)
            {
                NotifyUpdateAvalable(firmwareUpdateViewModel);
            }
        }

        /// <summary>
        /// A null result from the device means there is no update, and the page is told through
        /// FirmwareUpdateNotFound.
        /// </summary>
        private void OnZalvalixUpdateAvailable(FirmwareUpdateInfo updateInfo)
        {
            Logger.Debug("ZalvalixDeviceUpdate OnZalvalixUpdateAvailable updateInfo - " + updateInfo);

            if (updateInfo != null)
            {
                // These values must be set before GetUpdateAvailableMessage runs, because that
                // method tests _deviceName.
                _deviceName = updateInfo.DeviceName ?? string.Empty;
                _updatesCount = updateInfo.UpdatesCount;
                _currentUpdateState = UpdateState.UpdateAvailable;
                var message = GetUpdateAvailableMessage(updateInfo, "firmware.update_available_message", "firmware.update_available_components_message");

                // An empty main version means only components are offered, so the DST image is
                // chosen.
                string deviceName = string.IsNullOrEmpty(updateInfo.Version) ? DST : _deviceName;
                firmwareUpdateViewModel = new FirmwareUpdateOnBoardingDialogViewModel(
                    "firmware.update_available_title", message, TextLocalization.GetLocalizedText("firmware.update_available_more_info"),
                    "firmware.update_dialog_positive_btn", "firmware.update_dialog_later_btn", UpdateZalvalix, ClearUpdateState, string.Empty,
                    GetImageForOnboarding(_currentUpdateState, deviceName));
                NotifyUpdateAvalable(firmwareUpdateViewModel);
            }
            else
            {
                OnFirmwareUpdateNotFound();
            }
        }

        private void OnZalvalixReinstallAvailable(FirmwareUpdateInfo reinstallInfo)
        {
            Logger.Debug("ZalvalixDeviceUpdate OnZalvalixReinstallAvailable reinstallInfo - " + reinstallInfo);

            if (reinstallInfo != null)
            {
                _deviceName = reinstallInfo.DeviceName ?? string.Empty;
                _updatesCount = reinstallInfo.UpdatesCount;
                _currentUpdateState = UpdateState.ReinstallAvailable;

                var message = GetUpdateAvailableMessage(reinstallInfo, "firmware.reinstall_available_message", "firmware.reinstall_available_components_message");
                string deviceName = string.IsNullOrEmpty(reinstallInfo.Version) ? DST : _deviceName;

                // SingleOrDefault returns null when no "fta" component is listed and throws
                // InvalidOperationException when more than one is listed.
                var ftInfo = reinstallInfo.FirmwareComponents?.SingleOrDefault(comp => comp.ComponentIdentifier.Equals(ComponentFta));
                string versionInfo;
                // With both versions present, the text lists both, for example main 2.1 and
                // component 1.4. With only one present, that version is used, and the main version
                // wins when both exist.
                if (reinstallInfo.Version != null && ftInfo != null)
                {
                    versionInfo = TextLocalization.GetLocalizedText("firmware.reinstall_or_repair_version_with_components", new[] {
                        reinstallInfo.Version, ftInfo.Version });
                }
                else
                {
                    var versionText = reinstallInfo.Version != null ? reinstallInfo.Version : ftInfo?.Version;
                    versionInfo = TextLocalization.GetLocalizedText("firmware.reinstall_or_repair_version", versionText);
                }

                firmwareUpdateViewModel = new FirmwareUpdateOnBoardingDialogViewModel(
                    "firmware.no_update_available_title", message, versionInfo, "general.yes", "general.no", UpdateZalvalix, ClearUpdateState, string.Empty, 
                    GetImageForOnboarding(_currentUpdateState, deviceName));
                NotifyUpdateAvalable(firmwareUpdateViewModel);
            }
            else
            {
                // A null result means no reinstall can be offered.
                FirmwareReinstallNotPossible?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Re-publishes the stored dialog, for example when the page is shown again, as long as the
        /// current device is connected and the state is not None.
        /// </summary>
        public void CheckFirmwareUpdateStatus()
        {
            if (ActiveModule.DevicesService != null)
            {
                var device = ActiveModule.DevicesService.CurrentDevice;
                if (device != null && device.IsConnected &&
                    firmwareUpdateViewModel != null && _currentUpdateState != UpdateState.None)
                {
                    // Only an UpdateAvailable offer goes through FirmwareUpdateAvailable. A
                    // ReinstallAvailable offer and every later state go through
                    // FirmwareUpdateStateChanged.
                    if (_currentUpdateState == UpdateState.UpdateAvailable)
                    {
                        NotifyUpdateAvalable(firmwareUpdateViewModel);
                    }
                    else
                    {
                        FirmwareUpdateStateChanged?.Invoke(this, firmwareUpdateViewModel);
                    }
                }
            }
        }

        public MessageDialogViewModel CreateNoUpdateAvailableMessageDialogViewModel()
        {
            return new MessageDialogViewModel("firmware.no_update_available_title", "firmware.no_update_available_msg", "dialog.ok", true);
        }

        /// <summary>
        /// Used as the positive action of the offer dialogs and acts on whichever device is current
        /// when the button is pressed.
        /// </summary>
        protected void UpdateZalvalix()
        {
            StartZalvalixUpdate(ActiveModule.DevicesService.CurrentDevice);
        }

        protected void StartZalvalixUpdate(IDevice device)
        {
            Logger.Debug("ZalvalixDeviceUpdate StartZalvalixUpdate");
            // Passing this object as the listener routes the device's start, progress, finish and
            // error callbacks back into this class. A null device does nothing.
            device?.UpdateDisto(this);
            Logger.Debug("Device Name  " + device?.Name);
        }

        protected void NotifyUpdateAvalable(FirmwareUpdateOnBoardingDialogViewModel firmwareUpdateViewModel)
        {
            FirmwareUpdateAvailable?.Invoke(this, firmwareUpdateViewModel);
        }

        /// <summary>
        /// Cancelling is treated like any other failure, with the same Failed state, analytics
        /// event and error dialog.
        /// </summary>
        private void OnUpdateCanceled()
        {
            Logger.Info("ZalvalixDeviceUpdate OnUpdateCanceled");
            FirmwareUpdateError("User canceled the update process.");
        }

        /// <summary>
        /// Builds the offer text from up to two localized lines. The main line needs a non-empty
        /// stored device name and version. The component line needs an "fta" component.
        /// </summary>
        private string GetUpdateAvailableMessage(FirmwareUpdateInfo updateInfo, string messegeId, string componentId)
        {
            StringBuilder message = new();
            string update = string.Empty;
            if (!string.IsNullOrEmpty(_deviceName) && !string.IsNullOrEmpty(updateInfo.Version))
            {
                // The template receives the device name and the version, in that order.
                update = TextLocalization.GetLocalizedText(messegeId, new[] { updateInfo.DeviceName, updateInfo.Version });
                message.AppendLine(update);
            }

            var ftInfo = updateInfo.FirmwareComponents?.SingleOrDefault(comp => comp.ComponentIdentifier.Equals(ComponentFta));
            string ft = string.Empty;
            if (ftInfo != null)
            {
                // The "<br/>" separator is added only when a main line comes before the component
                // line, so a component-only offer starts with its own line.
                if (!string.IsNullOrEmpty(message.ToString()))
                {
                    message.Append("<br/>\n");
                }
                var updateComponentName = ftInfo.ComponentName.Equals(DISCO) ? DST360 : ftInfo.ComponentName;
                ft = TextLocalization.GetLocalizedText(componentId, new[] { updateComponentName, ftInfo.Version });
                message.AppendLine(ft);
            }

            // Returns an empty string when neither line applies.
            return message.ToString();
        }

        /// <summary>
        /// Only a pending offer moves forward. Any other state is left as it is, so the repeated
        /// start calls of a multi-component update do not change it.
        /// </summary>
        private void UpdateCurrentState()
        {
            if (_currentUpdateState == UpdateState.UpdateAvailable)
            {
                _currentUpdateState = UpdateState.Updating;
            }
            else if (_currentUpdateState == UpdateState.ReinstallAvailable)
            {
                _currentUpdateState = UpdateState.Reinstalling;
            }
        }

        /// <summary>
        /// Sets only the state back to None. The dialog view model and the counters are kept.
        /// </summary>
        private void ClearUpdateState()
        {
            _currentUpdateState = UpdateState.None;
        }

        /// <summary>
        /// For example, with _currentUpdateNumber 2 and _updatesCount 3 the result is the localized
        /// label followed by ": 2 / 3".
        /// </summary>
        private string GetUpdatesCountText()
        {
            var installingUpdateText = TextLocalization.GetLocalizedText("firmware.installing_update");
            return $"{installingUpdateText}: {_currentUpdateNumber} / {_updatesCount}";
        }

        /// <summary>
        /// The first matching pattern wins, in the order X3, X4, D5, X6, WDM 6-22. X3 and X4 are
        /// matched against the model name and the others against the device name. Any state other
        /// than Successful gives the failure name.
        /// </summary>
        private string GetProperFirebaseEventName(UpdateState updateStatus)
        {
            bool isSuccessfuly = updateStatus == UpdateState.Successful;

            if (_regexX3Device.IsMatch(_deviceModelName))
            {
                if (!isSuccessfuly)
                    return "FirmwareForX3UpdateFailed";
                else
                    return "FirmwareForX3UpdateSuccessfully";
            }
            if (_regexX4Device.IsMatch(_deviceModelName)) 
            {
                if (!isSuccessfuly)
                    return "FirmwareForX4UpdateFailed";
                else
                    return "FirmwareForX4UpdateSuccessfully";
            }
            if (_regexD5Device.IsMatch(_deviceName))
            {
                if (!isSuccessfuly)
                    return "FirmwareForD5UpdateFailed";
                else
                    return "FirmwareForD5UpdateSuccessfully";
            }
            if (_regexX6Device.IsMatch(_deviceName))
            {
                if (!isSuccessfuly)
                    return "FirmwareForX6UpdateFailed";
                else
                    return "FirmwareForX6UpdateSuccessfully";
            }
            if (_regexWDM622Device.IsMatch(_deviceName))
            {
                if (!isSuccessfuly)
                    return "FirmwareForWDM622UpdateFailed";
                else
                    return "FirmwareForWDM622UpdateSuccessfully";
            }

            // A device that matches no pattern gets an empty event name.
            return string.Empty;
        }
    }
}
