/*
 * Adapts one SDK Device to the app's IDevice and registers itself with that device as its
 * connection and error listener. Commands go through a CommandHandler that is created on first
 * use, and creating it subscribes every handler event. The private handlers log each event and
 * relay it either to the listener held in a field or to this class's own events, with itself as
 * sender. Listener setters only store references, so a listener set after the handler exists still
 * receives later events. With no listener set, an event is dropped. Status properties read the SDK
 * device on each access instead of caching.
 */
using CH.Alrinor.Sdk.Devices;
using CH.Alrinor.Sdk.ErrorHandling;
using CH.Alrinor.Sdk.Listeners;
using CH.Alrinor.Sdk.Types;
using Zalvalix.DataModel.GarnoRix;
using Zalvatia.Framework.Logging;
using Java.Lang;
using System;

namespace Zalvalix.GarnoRix.Wrapper
{
    public class WrappedDevice : Java.Lang.Object, IDevice, Device.IConnectionListener, IErrorListener
    {
        /// <summary>
        /// Substrings matched in a Wi-Fi SSID by GetWifiDeviceModel when the device reports no
        /// model of its own.
        /// </summary>
        private const string WifiSsidS910 = "DISTO";
        private const string WifiSsid3DD = "3DD";
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(WrappedDevice));
        /// <summary>
        /// Set by OnDeviceModelReceived or by the SSID fallback in GetDeviceModel, and null until
        /// one of them runs.
        /// </summary>
        private string _deviceModel;
        private readonly Device _distoDevice;
        /// <summary>
        /// Assigned only by the CommandHandler property, so event subscriptions happen once per
        /// wrapper.
        /// </summary>
        private CommandHandler _commandHandler;
        private IConnectionListener _clientListener;
        private IDistoErrorListener _errorListener;
        private IDeviceDataChangeListener _deviceDataChangeListener;
        private IDistanceRecived _distanceReceivedListener;
        private IImuConnectionStateListener _imuConncetionListener;
        private IP2PConnectionStateListener _p2pConncetionListener;

        public event EventHandler<MeasurePolarEventArgs> MeasurementFromDeviceReceived;
        public event EventHandler DistocomBackEvent;
        public event EventHandler DistocomP2PBackEvent;
        public event EventHandler<LevelStatusArgs> LevelStatusChanged;

        /// <summary>
        /// Every command method goes through this getter, so the first command of any kind creates
        /// the handler and wires its events. Two wrappers of the same SDK device each get their own
        /// handler.
        /// </summary>
        CommandHandler CommandHandler
        {
            get
            {
                if (_commandHandler == null)
                {
                    _commandHandler = CreateCommandHandler();
                }
                return _commandHandler;
            }
        }

        public WrappedDevice(Device distoDevice)
        {
            _distoDevice = distoDevice;
        }

        /// <summary>
        /// Null-safe, like IsYeti, IsS910 and Id, so a wrapper around null reports false here.
        /// </summary>
        public bool IsConnected => _distoDevice != null && _distoDevice.GetConnectionState().Equals(Device.ConnectionState.Connected);

        public bool IsYeti => _distoDevice != null && _distoDevice.DeviceType != null && _distoDevice.DeviceType.Equals(CH.Alrinor.Sdk.Types.DeviceType.Yeti);

        public bool IsS910 => _distoDevice != null && _distoDevice.Model != null && _distoDevice.Model.Equals("S910");

        /// <summary>
        /// Name, GetModelName and the ordinal properties below dereference the device without a
        /// null check, so they require a non-null device.
        /// </summary>
        public string GetModelName => _distoDevice.Model;

        public string Id
        {
            get
            {
                // Null when the wrapper holds no device, as happens when ErrorListenerWrapper
                // wraps an error that has no device.
                return _distoDevice?.DeviceID;
            }
        }

        public string Name => _distoDevice.DeviceName;

        /// <summary>
        /// The ordinal depends on the declaration order of the SDK enum, so reordering that enum
        /// changes these numbers. A BLE device reads as Bluetooth, the app's one Bluetooth type.
        /// </summary>
        public int ConnectionType => (_distoDevice.ConnectionType.Equals(CH.Alrinor.Sdk.Types.ConnectionType.Ble) ? CH.Alrinor.Sdk.Types.ConnectionType.Bluetooth : _distoDevice.ConnectionType).Ordinal();

        /// <summary>
        /// Also an SDK enum ordinal, with no remapping of values.
        /// </summary>
        public int DeviceType => _distoDevice.DeviceType.Ordinal();

        public string DeviceModel => _deviceModel;

        /// <summary>
        /// Ordinal of the SDK connection state. IsConnected compares the enum value itself instead.
        /// </summary>
        public int ConnectionState => _distoDevice.GetConnectionState().Ordinal();

        public string[] AvailableCommands => _distoDevice.GetAvailableCommands();

        public int AvailabilityLostCounter { get; set; }

        public void Connect()
        {
            Logger.Debug("WrappedDevice Connect deviceId = " + Id);
            _distoDevice.Connect();
        }

        public void Disconnect()
        {
            Logger.Debug("WrappedDevice Disconnect deviceId = " + Id);
            _distoDevice.Disconnect();
        }

        /// <summary>
        /// Does nothing, without telling the caller, when the device is not connected. The same
        /// guard applies to the reinstall and update methods below.
        /// </summary>
        public void StartUpdateProcess(Action<FirmwareUpdateInfo> updateAvailableCallback)
        {
            if (_distoDevice != null && IsConnected)
            {
                Logger.Debug("WrappedDevice StartUpdateProcess deviceId = " + Id);
                CommandHandler.StartUpdateProcess(updateAvailableCallback);
            }
        }

        public void StartReinstallProcess(Action<FirmwareUpdateInfo> reinstallAvailableCallback)
        {
            if (_distoDevice != null && IsConnected)
            {
                Logger.Debug("WrappedDevice StartReinstallProcess deviceId = " + Id);
                CommandHandler.StartReinstallProcess(reinstallAvailableCallback);
            }
        }

        public void UpdateDisto(IFirmwareUpdateListener updateListener)
        {
            if (_distoDevice != null && IsConnected)
            {
                Logger.Debug("WrappedDevice UpdateDisto deviceId = " + Id);
                CommandHandler.UpdateDevice(updateListener);
            }
        }

        public void SetImuConnectionStateListener(IImuConnectionStateListener listener)
        {
            _imuConncetionListener = listener;
        }

        public void SetP2PConnectionStateListener(IP2PConnectionStateListener listener)
        {
            _p2pConncetionListener = listener;
        }

        /// <summary>
        /// Each call re-registers this wrapper with the SDK device and replaces the previous client
        /// listener.
        /// </summary>
        public void SetConnectionListener(IConnectionListener connectionListener)
        {
            _clientListener = connectionListener;
            _distoDevice.SetConnectionListener(this);
        }

        public void SetErrorListener(IDistoErrorListener errorListener)
        {
            _errorListener = errorListener;
            // The SDK device then reports errors here instead of to any earlier error listener,
            // and OnError relays them.
            _distoDevice.ErrorListener = this;
        }

        public void SetDeviceDataChangeListener(IDeviceDataChangeListener deviceDataChangeListener)
        {
            _deviceDataChangeListener = deviceDataChangeListener;
        }

        public void SetDistanceReceivedListener(IDistanceRecived distanceReceivedListener)
        {
            Logger.Debug($"SetDistanceReceivedListener distanceReceivedListener = {distanceReceivedListener}");
            _distanceReceivedListener = distanceReceivedListener;
        }

        public void SendP2PMeasure()
        {
            CommandHandler.SendP2PMeasure();
        }

        public void SendVCommand()
        {
            CommandHandler.SendVCommand();
        }

        public void StartBaseMode()
        {
            CommandHandler.StartBaseMode();
        }

        public Zalvalix.Service.P2P.Utils.MeasurePolarResult MeasurePolar()
        {
            return CommandHandler.SendMeasurePolar();
        }

        /// <summary>
        /// This overload runs when an argument is passed. A call with no arguments binds to the
        /// parameterless overload below, because C# prefers it over filling the optional parameter.
        /// Both send the same command.
        /// </summary>
        public void TurnOnLaser(Action callback = null)
        {
            Logger.Debug("WrappedDevice TurnOnLaser deviceId = " + Id);
            CommandHandler.SendTurnOnLaser(callback);
        }

        public void TurnOnLaser()
        {
            Logger.Debug("WrappedDevice TurnOnLaser deviceId = " + Id);
            CommandHandler.SendTurnOnLaser(null);
        }

        public void PerformLeveling()
        {
            Logger.Debug("WrappedDevice PerformLeveling deviceId = " + Id);
            CommandHandler.SendPerformLeveling();
        }

        /// <summary>
        /// Asks the device for its model. If the handler reports none, the model is derived from
        /// the SSID and listeners are told at once: for example, SSID "DISTO_42" gives "S910". When
        /// a model is reported, this method leaves _deviceModel unchanged.
        /// </summary>
        public void GetDeviceModel(string ssid)
        {
            bool hasModel = CommandHandler.SendGetDeviceModel();
            Logger.Debug($"WrappedDevice GetDeviceModel deviceId = {Id}, hasModel = {hasModel}, ssid = {ssid}");
            if (!hasModel)
            {
                // ssid is dereferenced only on this path, so it must be non-null whenever the
                // device reports no model.
                string wifiDeviceModel = GetWifiDeviceModel(ssid);
                Logger.Debug($"WrappedDevice GetDeviceModel wifiDeviceModel = {wifiDeviceModel}");
                _deviceModel = wifiDeviceModel;
                _deviceDataChangeListener?.OnDeviceDataChanged(this);
            }
        }

        public void OnConnectionStateChanged(Device device, Device.ConnectionState state)
        {
            // Ignores callbacks for other devices by comparing references with the wrapped SDK
            // device, then reduces the state to connected or not connected.
            if (device == _distoDevice)
            {
                Logger.Debug($"WrappedDevice OnConnectionStateChanged deviceId = {device.DeviceID}, isConnected = {state == Device.ConnectionState.Connected}");
                _clientListener?.OnConnectionStateChanged(this, state == Device.ConnectionState.Connected);
            }
        }

        public void OnError(ErrorObject errorObject)
        {
            // Errors that have no device are attributed to the wrapped device.
            OnError(errorObject, _distoDevice);
        }

        public void OnError(ErrorObject errorObject, Device device)
        {
            Logger.Debug($"WrappedDevice OnError deviceId = {Id}, errorCode = {errorObject.ErrorCode}, errorMessage = {errorObject.ErrorMessage}, device.ModelName = {device?.ModelName}");
            // The app receives a new wrapper around the reporting device, not this instance, so
            // the listeners and model set on this wrapper are absent from it.
            _errorListener?.OnError(new WrappedErrorEventArgs(errorObject.ErrorCode, errorObject.ErrorMessage, new WrappedDevice(device)));
        }

        private string GetWifiDeviceModel(string ssid)
        {
            // DISTO is checked first, so an SSID containing both substrings yields "S910". "3DD-7"
            // yields "3DD", and an SSID containing neither substring yields an empty string.
            if (ssid.Contains(WifiSsidS910))
            {
                return "S910";
            }
            else if (ssid.Contains(WifiSsid3DD))
            {
                return WifiSsid3DD;
            }
            return string.Empty;
        }

        /// <summary>
        /// Re-raises with this wrapper as sender so subscribers see the IDevice, not the
        /// CommandHandler. The level, back and P2P back relays below do the same.
        /// </summary>
        private void OnMeasurementFromDeviceReceived(object sender, MeasurePolarEventArgs eventArgs)
        {
            MeasurementFromDeviceReceived?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Handler-side errors already arrive as WrappedErrorEventArgs and are forwarded unchanged.
        /// </summary>
        private void OnErrorOccured(object sender, WrappedErrorEventArgs eventArgs)
        {
            Logger.Debug($"WrappedDevice OnErrorOccured deviceId = {Id}, errorCode = {eventArgs.Code}, errorMessage = {eventArgs.Message}");
            _errorListener?.OnError(eventArgs);
        }

        private void OnDeviceModelReceived(object sender, DeviceModelEventArgs e)
        {
            Logger.Debug($"WrappedDevice OnDeviceModelReceived deviceId = {Id}, deviceModel = {e.DeviceModel}");
            _deviceModel = e.DeviceModel;
            _deviceDataChangeListener?.OnDeviceDataChanged(this);
        }

        /// <summary>
        /// Distance, volume, area and quaternion results all go to the one distance listener, and
        /// none is passed on if that listener is unset.
        /// </summary>
        private void OnDistanceReceived(object sender, DistanceEventArgs distance)
        {
            Logger.Debug($"WrappedDevice OnDistanceReceived deviceId = {Id}, distance = {distance}");
            _distanceReceivedListener?.OnDistanceReceived(distance);
        }

        private void OnVolumeReceived(object sender, VolumeEventArgs e)
        {
            Logger.Debug($"WrappedDevice OnVolumeReceived deviceId = {Id}, volume = {e.VolumeInMeters}");
            _distanceReceivedListener?.OnVolumeReceived(e);
        }

        private void OnAreaReceived(object sender, AreaEventArgs e)
        {
            Logger.Debug($"WrappedDevice OnAreaReceived deviceId = {Id}, area = {e.AreaInMeters}");
            _distanceReceivedListener?.OnAreaReceived(e);
        }

        private void OnQuaternionReceived(object sender, QuaternionEventArgs e)
        {
            Logger.Debug($"WrappedDevice OnQuaternionReceived deviceId = {Id}, X = {e.Quaternion.X}, Y = {e.Quaternion.Y}, Z = {e.Quaternion.Z}, W = {e.Quaternion.W}");
            _distanceReceivedListener?.OnQuaternionReceived(e);
        }

        public void StartConnection()
        {
            CommandHandler.StartConnection();
        }

        public void PauseConnection()
        {
            CommandHandler.PauseConnection();
        }

        public void GetDistance()
        {
            CommandHandler.SendGetDistance();
        }

        public bool SupportImu()
        {
            return CommandHandler.SupportImu();
        }

        public bool StartImu()
        {
            // Support is checked before starting, so an unsupported device returns false and
            // StartImu is never sent.
            bool result = CommandHandler.SupportImu();

            if (result)
            {
                CommandHandler.StartImu();
            }

            return result;
        }

        public void SupportP2P(Action<bool> p2pAction)
        {
            CommandHandler.SupportP2P(p2pAction);
        }

        public void StartP2P()
        {
            CommandHandler.StartP2P();
        }

        public void GetLevelStatus(Action<bool> levelStatusAction)
        {
            CommandHandler.GetLevelStatus(levelStatusAction);
        }

        public void SendBackCommand()
        {
            CommandHandler.SendBackCommand();
        }

        /// <summary>
        /// Subscribes every handler event before returning, so no event raised by later commands is
        /// missed. Nothing in this class unsubscribes them.
        /// </summary>
        CommandHandler CreateCommandHandler()
        {
            CommandHandler commandHandler = new CommandHandler(_distoDevice);
            commandHandler.MeasurementFromDeviceReceived += OnMeasurementFromDeviceReceived;
            commandHandler.ErrorOccured += OnErrorOccured;
            commandHandler.DeviceModelReceived += OnDeviceModelReceived;
            commandHandler.DistanceReceived += OnDistanceReceived;
            commandHandler.AreaReceived += OnAreaReceived;
            commandHandler.VolumeReceived += OnVolumeReceived;
            commandHandler.QuaternionReceived += OnQuaternionReceived;
            commandHandler.ImuConnectionStateChanged += OnImuConnectionStateChanged;
            commandHandler.P2PConnectionStateChanged += OnP2PConnectionStateChanged;
            commandHandler.P2PDistocomConnectionStateChanged += OnP2PDistocomConnectionChanged;
            commandHandler.SmartRoomDistocomConnectionStateChanged += OnSmartRoomDistocomConnectionChanged;
            commandHandler.DistocomBackEvent += OnDistocomBackEvent;
            commandHandler.DistocomP2PBackEvent += OnDistocomP2PBackEvent;
            commandHandler.LevelStatusChanged += OnLevelStatusChanged;
            return commandHandler;
        }

        private void OnLevelStatusChanged(object sender, LevelStatusArgs e)
        {
            Logger.Debug($"WrappedDevice OnLevelStatusChanged");
            LevelStatusChanged?.Invoke(this, e);
        }

        private void OnDistocomBackEvent(object sender, EventArgs e)
        {
            Logger.Debug($"WrappedDevice OnDistocomBackEvent");
            DistocomBackEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Public, unlike the other relay handlers, so it can also be called directly to raise
        /// DistocomP2PBackEvent.
        /// </summary>
        public void OnDistocomP2PBackEvent(object sender, EventArgs e)
        {
            Logger.Debug($"WrappedDevice OnDistocomP2PBackEvent");
            DistocomP2PBackEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The IMU start state goes to the IMU listener and the P2P states go to the P2P listener.
        /// The smart-room Distocom state below also goes to the IMU listener.
        /// </summary>
        private void OnImuConnectionStateChanged(object sender, bool e)
        {
            Logger.Debug($"WrappedDevice OnImuConnectionStateChanged isImuStarted = {e}");
            _imuConncetionListener?.OnImuConnectionStateChanged(e);
        }

        private void OnP2PConnectionStateChanged(object sender, bool e)
        {
            Logger.Debug($"WrappedDevice OnP2PConnectionStateChanged isP2PStarted = {e}");
            _p2pConncetionListener?.OnP2PConnectionStateChanged(e);
        }

        private void OnP2PDistocomConnectionChanged(object sender, bool e)
        {
            Logger.Debug($"WrappedDevice OnP2PDistocomConnectionStateChanged isDistocomConnected = {e}");
            _p2pConncetionListener?.OnP2PDistocomConnectionChanged(e);
        }

        private void OnSmartRoomDistocomConnectionChanged(object sender, bool e)
        {
            Logger.Debug($"WrappedDevice OnSmartRoomDistocomConnectionStateChanged isDistocomConnected = {e}");
            _imuConncetionListener?.OnSmartRoomDistocomConnectionChanged(e);
        }

        public bool SupportRemoteControl()
        {
            return CommandHandler.SupportRemoteControl();
        }

        /// <summary>
        /// Unlike StartImu, this sends without checking SupportImu.
        /// </summary>
        public void StopImu()
        {
            CommandHandler.StopImu();
        }

        public void SetDevicePairedListener(IDevicePairedListener listener)
        {

        }

        /// <summary>
        /// Passes no completion callback, like the parameterless TurnOnLaser.
        /// </summary>
        public void TurnOffLaser()
        {
            Logger.Debug("WrappedDevice TurnOffLaser deviceId = " + Id);
            CommandHandler.SendTurnOffLaser(null);
        }
    }
}
