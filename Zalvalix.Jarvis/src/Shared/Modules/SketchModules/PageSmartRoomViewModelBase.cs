/*
 * Runs the smart-room measurement page. It checks device support, steps through onboarding, starts
 * IMU streaming and feeds device distances and quaternions into the page model. DoInitialLogic is
 * the entry point: a connected device must pass SupportImu, and then an asynchronous adapter check
 * either asks the user to remove the adapter or moves on to onboarding. Onboarding ends in
 * StartSmartRoom, which starts the IMU on a background task. The IMU connection event then sets
 * _isSmartRoomStarted and asks the view to show the measurement dialog. That flag gates distance
 * intake and stopping. Device-service handlers are attached and detached in two
 * register/unregister pairs, and outcomes reach the view as events.
 */
using Zalvalix.DataModel.ApplicationManagement.StringEnum;
using Zalvalix.DataModel.Common;
using Zalvalix.DataModel.Common.DistoFileModel;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using Zalvalix.Jarvis.App.Droid;
using Zalvalix.Jarvis.App.Droid.Modules.SketchModules.SmartRoom;
using Zalvalix.Jarvis.Shared.Controls.Dialogs;
using Zalvalix.Service.AppController.Modules.JarvisSketch;
using Zalvalix.Service.AppController.Modules.MyDevices;
using Zalvalix.Service.AppController.Modules.SketchAndDoc;
using Zalvalix.Service.Imu;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zalvalix.Jarvis.Shared.Modules.SketchModules
{
    public class PageSmartRoomViewModelBase : PageSketchSmartRoomViewModel<PageSmartRoomModel>
    {
        /// <summary>
        /// Built once per type by the static constructor. It starts with the Wi-Fi and location
        /// entries and is then extended in place by the application's BLE and storage permission
        /// helpers.
        /// </summary>
        public static readonly IList<string> Permissions;

        protected bool _finishClicked;
        /// <summary>
        /// When true, DoInitialLogic returns at once, so the start flow cannot run again.
        /// </summary>
        public bool FinishClicked => _finishClicked;

        public event EventHandler ShowSmartRoomDialogEvent;
        public event EventHandler DeviceDisconnectedEvent;
        public event EventHandler DeviceNotConnectedEvent;
        public event EventHandler NotSupportedSmartRoomEvent;
        public event EventHandler DistocomConnectedEvent;
        public event EventHandler ImuDisconnectedEvent;
        public event EventHandler<YesNoDialogViewModel> RequestYesNoDialog;

        static PageSmartRoomViewModelBase()
        {
            Permissions = new List<string>
            {
                "android.permission.ACCESS_WIFI_STATE",
                "android.permission.CHANGE_WIFI_STATE",
                "android.permission.ACCESS_FINE_LOCATION",
                "android.permission.ACCESS_COARSE_LOCATION"
            };
            App.Droid.DistoApplication.AddAndroidBlePermissions(Permissions);
            App.Droid.DistoApplication.AddStoragePermissions(Permissions);
        }

        public bool IsSmartRoomStarted
        {
            // Write-only entry to the started flag, for code outside this class that needs to
            // force the state.
            set { _isSmartRoomStarted = value; }
        }

        /// <summary>
        /// This is the starting point after the user clicks on "Start SmartRoom".
        /// The first thing we need to check is whether the user has a MT or not.
        /// - If the user has no device connected:
        ///          Shows the "Please connect zalvalix" popup.
        /// - If the user has no MT, and also no distocom adapter:
        ///          Shows the "Your device does not support smart room" popup.
        /// - If the user has no MT, but has distocommAdapter:
        ///          It asks device service to check if the adapter can be paired to a MT.
        ///          If the concept is yes, then we show the disconnect adapter on boardings.
        ///          If the concept is no, :
        ///                   If the adapter is attached to the smartphone, and it's not connected via bluetooth, it shows a popup requesting to detach to adapter from the smartphone.            
        ///                     Otherwise, it shows until a MT with 9 axis is found. The user can navigate through boardings, or connect a MT to resume the smart room measurement.
        /// - If the user has a MT:  
        ///          Shows the smart room on boardings
        /// </summary>
        public void DoInitialLogic()
        {
            if (FinishClicked)
            {
                return;
            }

            if (HasConnectedDevice())
            {
                // A connected device without IMU support ends the flow with
                // NotSupportedSmartRoomEvent. The adapter check is reached only when SupportImu is
                // true.
                if (!SupportSmartRoom())
                {
                    NotSupportedSmartRoomEvent?.Invoke(this, EventArgs.Empty);

                    return;
                }

                SupportSmartRoomWithoutDistocom();
            }
            else
            {
                DeviceNotConnectedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Request the possible support for the smart room measurement through the adapter only. 
        /// It does not handle when you have connected a MT and the adapter. For that, check <see cref="SupportSmartRoom"/>
        /// </summary>
        private void SupportSmartRoomWithoutDistocom()
        {
            // The answer arrives through OnSupportCallback, possibly later, so nothing after this
            // call may assume the dialog or onboarding is already showing.
            Model.SupportSmartRoomWithoutDistocom(OnSupportCallback);
        }

        /// <summary>
        /// <see cref="SupportSmartRoomWithoutDistocom"/>
        /// </summary>
        private void OnSupportCallback(bool isSupported)
        {
            // True leads to the remove-adapter dialog and false to onboarding. The remove-adapter
            // dialog's OK button calls SupportSmartRoomWithoutDistocom again, so the check repeats
            // until it returns false or the user cancels.
            if (isSupported)
            {
                OnSupportSmartRoomWithoutAdapter();
            }
            else
            {
                ShowSmartRoomOnBoardings();
            }
        }

        protected override void CreateNavigationOnboardingViewModel()
        {
            // For any other sketch type no onboarding steps are built.
            if (ActiveModule.CurrentSketchType == SketchType.SmartRoom)
            {
                CreateOnboardingsWithSteps(ConfigData.SmartRoomOnboardings);
            }
        }

        protected override void SwitchStateChanged(bool newState)
        {
            // Stores the user's "show onboardings" toggle, which ShowSmartRoomOnBoardings reads to
            // decide whether to skip straight to StartSmartRoom.
            Model.AreOnboardingsEnabled = newState;
        }

        protected override void OnboardingPositiveBtnAction()
        {
            base.OnboardingPositiveBtnAction();
            ShowNextOnBoardingDialog();
        }

        protected override void OnboardingNegativeBtnAction()
        {
            base.OnboardingNegativeBtnAction();
            ShowPreviousSmartRoomDialog();
        }

        protected override void OnboardingCloseBtnAction()
        {
            base.OnboardingCloseBtnAction();
            // Closing onboarding at any step starts the measurement rather than abandoning it.
            StartSmartRoom();
        }

        public void ShowNextOnBoardingDialog()
        {
            // Unlike ShowSmartRoomOnBoardings, this ignores Model.AreOnboardingsEnabled, because
            // it is only reached from the positive button of an onboarding already showing.
            if (ModuleOnboardingsAlreadyShown)
            {
                StartSmartRoom();
            }
            else
            {
                GetNextOnboardingAction();
            }
        }

        public void ShowSmartRoomOnBoardings()
        {
            if (!ModuleOnboardingsAlreadyShown && Model.AreOnboardingsEnabled)
            {
                GetNextOnboardingAction();
            }
            else
            {
                StartSmartRoom();
            }
        }

        public void ShowPreviousSmartRoomDialog()
        {
            GetPreviousOnboardingAction();
        }

        private YesNoDialogViewModel _connectToZalvalixDialogVM;
        public YesNoDialogViewModel ConnectZalvalixDialogVM
        {
            get
            {
                // Built on first access and cached. Later accesses return the same instance, with
                // the same callbacks and text keys.
                if (_connectToZalvalixDialogVM == null)
                {
                    // As RequestShowYesNoDialog shows, the first delegate is the "no" action and
                    // the second the "yes" action: cancel ends the session and the other button
                    // opens the device overview.
                    _connectToZalvalixDialogVM = new YesNoDialogViewModel(
                        CancelAction, GoToMyDevices, "dialog.not_connected", "sketch.smart_room.please_connect_zalvalix", "common.label.cancel", "dialog.button_go_to_devices"
                    );
                }
                return _connectToZalvalixDialogVM;
            }
        }

        private YesNoDialogViewModel _zalvalixNotSupportSmartRoomVM;
        public YesNoDialogViewModel ZalvalixNotSupportSmartRoomVM
        {
            get
            {
                if (_zalvalixNotSupportSmartRoomVM == null)
                {
                    _zalvalixNotSupportSmartRoomVM = new YesNoDialogViewModel(
                        CancelAction, GoToMyDevices, "dialog.not_supported", "sketch.smart_room.zalvalix_not_supporting_smart_room", "common.label.cancel", "dialog.button_go_to_devices"
                    );
                }
                return _zalvalixNotSupportSmartRoomVM;
            }
        }

        private YesNoDialogViewModel _disconnectYesNoVM;
        public YesNoDialogViewModel DisconnectYesNoVM
        {
            get
            {
                if (_disconnectYesNoVM == null)
                {
                    // "No" navigates back. "Yes" completes the measurement with what has been
                    // collected so far and opens the sketch page only if Done succeeds.
                    _disconnectYesNoVM = new YesNoDialogViewModel(
                        GoToHomeScreen, () =>
                        {
                            if (Model.Done())
                            {
                                ActivatePageSketch();
                            }
                        }, "dialog.smart_room_disconnected_title", "dialog.smart_room_will_be_closed_description", "dialog.smart_room_disconnected_no_title", "dialog.smart_room_disconnected_yes_title"
                    );
                }
                return _disconnectYesNoVM;
            }
        }

        private MessageDialogViewModel _disconnectMsgVM;
        public MessageDialogViewModel DisconnectMessageVM
        {
            get
            {
                if (_disconnectMsgVM == null)
                {
                    _disconnectMsgVM = new MessageDialogViewModel(
                        "dialog.device_disconnected", "dialog.device_has_been_disconnected_smart_room_will_be_closed", "dialog.ok", GoToHomeScreen, true
                    );
                }
                return _disconnectMsgVM;
            }
        }

        public void ReleaseZalvalixBindings()
        {
            Model.DeviceService.ConnectionStateChanged -= OnConnectionChanged;
            // The back event lives on the current device, so it can only be detached while a
            // device exists; the error event lives on the service and is always detached.
            Model.DeviceService.ErrorHandled -= OnDeviceError;
            // Without a current device there is no back-event subscription to remove.
            if (Model.DeviceService.CurrentDevice != null)
            {
                Model.DeviceService.CurrentDevice.DistocomBackEvent -= OnZalvalixBack;
            }
        }

        public void SetupZalvalixBindings()
        {
            Model.DeviceService.ConnectionStateChanged += OnConnectionChanged;
            // This path and OnConnectionChanged both attach OnZalvalixBack, so calling this after
            // a connection event has already attached it adds a second subscription.
            if (Model.DeviceService.CurrentDevice != null)
            {
                Model.DeviceService.CurrentDevice.DistocomBackEvent += OnZalvalixBack;
                Model.DeviceService.ErrorHandled += OnDeviceError;
            }
        }

        protected bool _isSmartRoomStarted;
        protected bool _stoppedOnPurpose;

        public void RegisterSmartRoomEvents()
        {
            // The distance handler is added only when the service reports no subscriber for this
            // runtime type. The other three handlers are added on every call, so calling this
            // twice doubles them.
            if (!Model.DeviceService.IsSubscribedToDistanceReceived(GetType()))
            {
                Model.DeviceService.DistanceReceived += OnDistanceReceived;
            }
            Model.DeviceService.QuaternionReceived += OnQuaternionReceived;
            Model.DeviceService.OnImuConnectionStateChangedEvent += OnImuConnectionStateChanged;
            Model.DeviceService.OnSmartRoomDistocomConnectionChangedEvent += OnSmartRoomDistocomConnectionChangedEvent;
        }

        public void UnregisterSmartRoomEvents()
        {
            // Removes all four handlers unconditionally. With standard event accessors, removing a
            // handler that was never added does nothing.
            Model.DeviceService.DistanceReceived -= OnDistanceReceived;
            Model.DeviceService.QuaternionReceived -= OnQuaternionReceived;
            Model.DeviceService.OnImuConnectionStateChangedEvent -= OnImuConnectionStateChanged;
            Model.DeviceService.OnSmartRoomDistocomConnectionChangedEvent -= OnSmartRoomDistocomConnectionChangedEvent;
        }

        private void OnConnectionChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (e.IsConnected)
            {
                // On reconnect the back event is re-attached on the device now current, since the
                // previous subscription went with the disconnected device.
                Model.DeviceService.CurrentDevice.DistocomBackEvent += OnZalvalixBack;
            }
            else
            {
                if (Model.DeviceService.CurrentDevice != null)
                {
                    Model.DeviceService.CurrentDevice.DistocomBackEvent -= OnZalvalixBack;
                }
                DeviceDisconnectedEvent?.Invoke(this, EventArgs.Empty);
            }

            // Plays a sound for both directions, after the subscriptions have been updated.
            NotifyPlayInAppSound(e.IsConnected ? SoundsType.DeviceConnectionStateChanged : SoundsType.DeviceDisconnectionStateChanged);
        }

        private void OnDeviceError(object sender, WrappedErrorEventArgs e)
        {
            MessageDialogViewModel vm = new MessageDialogViewModel(
                "smart_room.dialog_error.title",
                "smart_room.dialog_error.description",
                "dialog.ok",
                CancelAction,
                true
            );

            ShowMessageDialog(vm);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        private void OnZalvalixBack(object sender, EventArgs e)
        {
            // A back press on the device itself removes the last measurement in the app.
            // RemoveAction covers the opposite direction.
            Model.RemoveLastMeasurement();
        }

        public override void RemoveAction(ImuSketchMeasurement measurement)
        {
            base.RemoveAction(measurement);
            // After the inherited removal, the back command goes to the device, so the app and the
            // device drop the same measurement.
            DeleteMeasurmentFromZalvalix();
        }

        private void OnImuConnectionStateChanged(object sender, ImuConnectionStateEventArgs e)
        {
            if (e.IsConnected)
            {
                // The started flag is set here, when the IMU actually connects, not in
                // StartSmartRoom.
                _isSmartRoomStarted = true;
                ShowSmartRoomDialogEvent?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                // A disconnect is reported only for a running session, so a disconnect before
                // start or a repeated one raises nothing.
                if (_isSmartRoomStarted)
                {
                    ImuDisconnectedEvent?.Invoke(this, EventArgs.Empty);
                    _isSmartRoomStarted = false;
                }
            }
        }

        private void OnSmartRoomDistocomConnectionChangedEvent(object sender, DistocomConnectionEventArgs e)
        {
            if (e.IsDistocomConnected)
            {
                // A connected adapter triggers the same remove-adapter dialog that the support
                // check shows.
                OnSupportSmartRoomWithoutAdapter();
            }
            else
            {
                DistocomConnectedEvent?.Invoke(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Only selects the sound. Distances beyond the limit are still passed to the model. For
        /// example, with LineCount 19 the transfer sound plays, and at 20 the error sound plays but
        /// the distance is still forwarded.
        /// </summary>
        private const int MaxLineCount = 20;

        private void OnDistanceReceived(object sender, DistanceEventArgs e)
        {
            // Distances arriving before the IMU connects, or after StopSmartRoom, are dropped.
            if (_isSmartRoomStarted)
            {
                NotifyPlayInAppSound(Model.LineCount < MaxLineCount ? SoundsType.MeasureTransfer : SoundsType.ErrorMessages);
                Model.AddMeasurment(e.DistanceInMeters);
            }
        }

        private void OnSupportSmartRoomWithoutAdapter()
        {
            string title = "dialog.remove_distocom_title";
            string desc = "dialog.need_remove_distocom_description";
            string yes = "dialog.ok";
            string no = "sketch.smart_room.confirm_cancel.cancel";

            // "OK" re-runs the support check, so the dialog can return while the adapter is still
            // present. "Cancel" navigates back.
            RequestShowYesNoDialog(title, desc, yes, no, SupportSmartRoomWithoutDistocom, GoToHomeScreen);
            NotifyPlayInAppSound(SoundsType.ErrorMessages);
        }

        private void RequestShowYesNoDialog(string title, string msg, string yes, string no, Action yesAction, Action noAction)
        {
            // Swaps the argument order to fit the YesNoDialogViewModel constructor, which takes
            // the no action and no label before the yes ones.
            YesNoDialogViewModel vm = new YesNoDialogViewModel(noAction, yesAction, title, msg, no, yes);
            RequestYesNoDialog?.Invoke(this, vm);
        }

        private void GoToMyDevices()
        {
            AppContext.TryActivateModulePage(typeof(ModuleMyDevicesModel), typeof(PageDevicesOverviewModel), new DevicesOverviewArgs(true));
        }

        private void GoToHomeScreen()
        {
            AppContext.TryNavigateBack();
        }

        public void StartSmartRoom()
        {
            if (_isSmartRoomStarted)
            {
                // If a session is already running, the measurement dialog is shown again without
                // restarting the IMU.
                ShowSmartRoomDialogEvent?.Invoke(this, EventArgs.Empty);
                return;
            }

            // StartImu runs on a background task and the flag is not set until the IMU connection
            // event. Calling this again before that event therefore calls StartImu again.
            Task.Factory.StartNew(() => Model.DeviceService.StartImu());
        }

        /// <summary>
        /// It handles the smart room support taking into account whether the zalvalix and distocom are connected or 
        /// if it's just zalvalix connected.
        /// It does not considered the case where there is no MT, only the adapter connected.
        /// </summary>
        /// <returns>True if the current setup (zalvalix and distocom connected or zalvalix only) supports smart room</returns>
        public bool SupportSmartRoom()
        {
            return Model.DeviceService.SupportImu();
        }

        private void OnQuaternionReceived(object sender, QuaternionEventArgs e)
        {
            Model.AddQuaternion(e.Quaternion);
        }

        public bool HasConnectedDevice()
        {
            return Model.DeviceService.HasConnectedDevice();
        }

        public void DeleteMeasurmentFromZalvalix()
        {
            Model.DeviceService.SendBackCommand();
        }

        public override void CancelAction()
        {
            // The order matters: the model handles the cancel first, then the IMU is stopped and
            // the page navigates back.
            Model.HandleCancel();
            StopSmartRoom();
            GoToHomeScreen();
        }

        public void StopSmartRoom()
        {
            if (_isSmartRoomStarted)
            {
                // StopImu is called only for a started session, while the flag is cleared in every
                // case, so repeated calls are harmless.
                Model.DeviceService.StopImu();
            }
            _isSmartRoomStarted = false;
        }
    }
}
