/*
 * Wraps one SDK Device for the rest of the app. Public methods send measurement, laser, IMU,
 * leveling, P2P and firmware commands, and results come back as .NET events or stored callbacks.
 * Many methods run on Task.Factory tasks. Device I/O is serialised through one static lock, and
 * most methods first wait on _delayForBluetoothConnection, which StartConnection closes for BLE
 * devices and OnFinished reopens. Replies arrive in one of two ways: by polling the returned
 * Response on one-shot timers, or through SDK listener callbacks that funnel into
 * OnDataPacketsReceived and dispatch on the packet's DataId. Firmware work takes two steps:
 * StartUpdateProcess or StartReinstallProcess caches a FirmwareUpdate, then UpdateDevice installs
 * it and relays progress to the caller's listener.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using CH.Alrinor.Sdk.Commands;
using CH.Alrinor.Sdk.Commands.Response;
using CH.Alrinor.Sdk.Devices;
using CH.Alrinor.Sdk.ErrorHandling;
using CH.Alrinor.Sdk.Listeners;
using CH.Alrinor.Sdk.Types;
using CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.Service.P2P.Utils;
using Zalvatia.Framework.Logging;
using Java.Lang;

namespace Zalvalix.GarnoRix.Wrapper
{
	/// <summary>
	/// Implements the SDK listener interfaces itself, so this one object is handed to the device as
	/// data listener, error listener, BT connection callback and firmware-update listener. The
	/// Java.Lang.Object base lets it be passed into Java.
	/// </summary>
	public class CommandHandler : Java.Lang.Object, IReceivedDataListener, IErrorListener, Device.IUpdateDeviceListener, Device.IBTConnectionCallback, IDisposable
	{
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(CommandHandler));

		/// <summary>
		/// Static, so every CommandHandler in the process shares it, and commands to different
		/// devices also wait for each other. It guards each send-and-wait sequence so only one
		/// request and its reply are handled at a time.
		/// </summary>
		private static readonly object _lockObject = new();

		/// <summary>
		/// Delay in milliseconds before each poll of a pending Response in the timer-based readers.
		/// With a 15000 ms timeout this allows about 75 polls; with 10000 ms, about 50.
		/// </summary>
		private const int DistanceDueTime = 200;

		/// <summary>
		/// Error code passed to OnError when StartImu gets a reply that carries no text.
		/// </summary>
		private const int WrongResponseErrorCode = 999999;

		/// <summary>
		/// Callbacks stored by SupportP2P and GetLevelStatus and invoked later from
		/// ExtractDitocomTransmitEvent, when the matching getDiscoStatus or getLevelStatus answer
		/// arrives. A second call replaces the earlier callback.
		/// </summary>
		private Action<bool> _supportCallbackAction;
		private Action<bool> _levelStatusAction;

		private Device _device;
		/// <summary>
		/// Holds the raw distance from a DS_DISTANCE packet until the DS_DISTANCE_UNIT packet
		/// supplies its unit and triggers the DistanceReceived notification.
		/// </summary>
		private MeasuredValue _distanceValue;
		/// <summary>
		/// Angles from an IMU_P2P packet, waiting for the distance in the next
		/// IMU_BASIC_MEASUREMENTS packet. Cleared once that combined measurement is published.
		/// </summary>
		private MeasurePolarResult _yetiPolarResult;
		/// <summary>
		/// Created by SendMeasurePolar for each request and set by OnCommandExecuted once the mp
		/// result has been stored in _result.
		/// </summary>
		private ManualResetEvent _responseReceived;
		private MeasurePolarResult _result;
		/// <summary>
		/// Update last found by StartUpdateProcess or StartReinstallProcess. UpdateDevice installs
		/// whatever is held here, so the more recent of those two calls decides what gets
		/// installed.
		/// </summary>
		private FirmwareUpdate _firmwareUpdate;
		/// <summary>
		/// The caller's listener for the running install. InstallUpdate clears it when done; after
		/// that, OnProgress and OnFirmwareUpdateStarted forward nothing.
		/// </summary>
		private IFirmwareUpdateListener _firmwareUpdateListener;
		private IDistoConstantsHelper _distoConstantsHelper;
		/// <summary>
		/// Milliseconds SendMeasurePolar waits for the mp result before returning null.
		/// </summary>
		private int _timeout = 10000;
		/// <summary>
		/// Gate for Bluetooth setup. It starts open; StartConnection resets it for BLE devices and
		/// OnFinished sets it again. Command methods call WaitOne before talking to the device, so
		/// they block until OnFinished has run.
		/// </summary>
		private readonly ManualResetEvent _delayForBluetoothConnection = new(true);

		/// <summary>
		/// Raised with a full polar measurement from these sources: P2PMeasureWifi, Wifi data
		/// packets, EVMP packets, the IMU_P2P plus IMU_BASIC_MEASUREMENTS pair, and EvMp
		/// completions.
		/// </summary>
		public event EventHandler<MeasurePolarEventArgs> MeasurementFromDeviceReceived;

		public event EventHandler<QuaternionEventArgs> QuaternionReceived;

		/// <summary>
		/// Carries the OriginalValue of the measured value, not its converted value, for every
		/// source.
		/// </summary>
		public event EventHandler<DistanceEventArgs> DistanceReceived;

		public event EventHandler<AreaEventArgs> AreaReceived;

		public event EventHandler<VolumeEventArgs> VolumeReceived;

		public event EventHandler<DeviceModelEventArgs> DeviceModelReceived;

		public event EventHandler<WrappedErrorEventArgs> ErrorOccured;

		/// <summary>
		/// True when an IMU start is acknowledged. False on stop, on exit, or on a start reply with
		/// unexpected text.
		/// </summary>
		public event EventHandler<bool> ImuConnectionStateChanged;

		public event EventHandler DistocomBackEvent;

		public event EventHandler DistocomP2PBackEvent;

		public event EventHandler<LevelStatusArgs> LevelStatusChanged;

		public event EventHandler<bool> P2PConnectionStateChanged;

		public event EventHandler<bool> P2PDistocomConnectionStateChanged;

		public event EventHandler<bool> SmartRoomDistocomConnectionStateChanged;

		/// <summary>
		/// Activation constructor used by the Android runtime to wrap an existing Java instance. It
		/// leaves _device unset, so the command methods need an instance built with the Device
		/// constructor.
		/// </summary>
		public CommandHandler(nint ptr, JniHandleOwnership ownership)
			: base(ptr, ownership)
		{
		}

		/// <summary>
		/// Registers this instance with the device as receive-data listener and as error listener,
		/// so the SDK reports incoming packets and errors to the listener methods below.
		/// </summary>
		public CommandHandler(Device device)
		{
			_device = device;
			_device.SetReceiveDataListener(this);
			_device.ErrorListener = this;
			_distoConstantsHelper = new DistoConstantsHelper();
		}

		/// <summary>
		/// Returns at once; the work runs on a task. Only BLE devices are handled here. The gate is
		/// closed before StartBTConnection, so any command issued meanwhile waits until OnFinished
		/// reopens it. Other connection types leave the gate as it was.
		/// </summary>
		public void StartConnection()
		{
			Task.Factory.StartNew(() =>
			{
				Logger.Debug($"StartConnection for device with id = {_device.DeviceID} and connection type = {_device.ConnectionType}");
				if (_device.ConnectionType.Equals(ConnectionType.Ble))
				{
					Logger.Info("StartConnection: _delayForBluetoothConnection.Reset()");
					_delayForBluetoothConnection.Reset();
					_device.StartBTConnection(this);
				}
			});
		}

		/// <summary>
		/// Pauses the BLE link on a background task and ignores other connection types. The
		/// Bluetooth gate is not touched here.
		/// </summary>
		public void PauseConnection()
		{
			Task.Factory.StartNew(() =>
			{
				Logger.Debug($"PauseConnection for device with id = {_device.DeviceID} and connection type = {_device.ConnectionType}");
				if (_device.ConnectionType.Equals(ConnectionType.Ble))
				{
					_device.PauseBTConnection(this);
				}
			});
		}

		/// <summary>
		/// Waits for Bluetooth setup, then caches the device's available update for UpdateDevice.
		/// The callback receives a FirmwareUpdateInfo only if the update has at least one binary or
		/// component; otherwise it receives null. It is called only while the device reports
		/// Connected. A DeviceException is logged and the callback is skipped.
		/// </summary>
		public void StartUpdateProcess(Action<FirmwareUpdateInfo> updateAvailableCallback)
		{
			Task.Factory.StartNew(() =>
			{
				_delayForBluetoothConnection.WaitOne();
				Logger.Debug($"DistoDeviceUpdate StartUpdateProcess for device with id = {_device.DeviceID}");
				FirmwareUpdateInfo firmwareUpdateInfo = null;
				try
				{
					_firmwareUpdate = _device.AvailableFirmwareUpdate;
					// Example: 2 binaries and 1 component give a count of 3 passed to
					// FirmwareUpdateInfo. A null update or null lists count as 0.
					var binaryCount = _firmwareUpdate?.Binaries?.Count ?? 0;
					var componentCount = _firmwareUpdate?.Components?.Count ?? 0;
					if (_firmwareUpdate != null && (binaryCount > 0 || componentCount > 0))
					{
						var message = $"Firmware found for brand: {_firmwareUpdate.BrandIdentifier}, name: {_firmwareUpdate.Name}, version: {_firmwareUpdate.Version}";
						Logger.Debug($"DistoDeviceUpdate: {message}");
						// If Components is null, the info is built with a null component array.
						var components = _firmwareUpdate.Components?.Select(comp => new FirmwareComponentUpdateInfo(comp.Identifier, comp.CurrentVersion, comp.Name))
							.ToArray();
						
						firmwareUpdateInfo = new FirmwareUpdateInfo(
							_firmwareUpdate.BrandIdentifier,
							_firmwareUpdate.ProductIdentifier,
							_firmwareUpdate.Version,
							binaryCount + componentCount,
							components);
					}
					else
					{
						Logger.Debug("DistoDeviceUpdate No available update found. FirmwareUpdate is null.");
					}

					// A device that is not Connected gets no callback at all, not even with null.
					if (_device != null && _device.GetConnectionState().Equals(Device.ConnectionState.Connected))
					{
						updateAvailableCallback?.Invoke(firmwareUpdateInfo);
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"DistoDeviceUpdate Not able to get Device State for device with id = {_device.DeviceID}");
					Logger.Debug($"DistoDeviceUpdate StartUpdateProcess DeviceException {exception.Message}");
				}
			});
		}

		/// <summary>
		/// Same flow as StartUpdateProcess, but it reads the reinstall image and only for
		/// YetiDevice instances; other devices return without a callback. It does not wait on the
		/// Bluetooth gate.
		/// </summary>
		public void StartReinstallProcess(Action<FirmwareUpdateInfo> reinstallAvailableCallback)
		{
			Task.Factory.StartNew(() =>
			{
				try
				{
					if (_device is not YetiDevice yetiDevice)
					{
						return;
					}
					FirmwareUpdateInfo firmwareUpdateInfo = null;
					// Overwrites the cached update, so a following UpdateDevice installs the
					// reinstall image.
					_firmwareUpdate = yetiDevice.ReinstallFirmware;
					var binaryCount = _firmwareUpdate?.Binaries?.Count ?? 0;
					var componentCount = _firmwareUpdate?.Components?.Count ?? 0;
					if (_firmwareUpdate != null && (binaryCount > 0 || componentCount > 0))
					{
						var message = $"Firmware reinstall found for brand: {_firmwareUpdate.BrandIdentifier}, name: {_firmwareUpdate.Name}, version: {_firmwareUpdate.Version}";
						Logger.Debug($"DistoDeviceUpdate: {message}");
						var components = _firmwareUpdate.Components?.Select(comp => new FirmwareComponentUpdateInfo(comp.Identifier, comp.CurrentVersion, comp.Name))
							.ToArray();
						firmwareUpdateInfo = new FirmwareUpdateInfo(
							_firmwareUpdate.BrandIdentifier,
							_firmwareUpdate.ProductIdentifier,
							_firmwareUpdate.Version,
							binaryCount + componentCount,
							components);
					}

					if (_device != null && _device.GetConnectionState().Equals(Device.ConnectionState.Connected))
					{
						reinstallAvailableCallback?.Invoke(firmwareUpdateInfo);
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"DistoDeviceUpdate StartReinstallProcess DeviceException {exception.Message}");
				}
			});
		}

		/// <summary>
		/// Must follow StartUpdateProcess or StartReinstallProcess. With nothing cached, it reports
		/// an error with code 0 synchronously; otherwise the install runs asynchronously in
		/// InstallUpdate.
		/// </summary>
		public void UpdateDevice(IFirmwareUpdateListener updateListener)
		{
			_firmwareUpdateListener = updateListener;
			if (_firmwareUpdate != null)
			{
				InstallUpdate(_firmwareUpdate);
			}
			else
			{
				var message = "DistoDeviceUpdate UpdateDevice Update is null";
				Logger.Debug(message);
				_firmwareUpdateListener?.FirmwareUpdateError(message, 0);
			}
		}

		/// <summary>
		/// Passes this as the update listener, so progress and start notifications reach OnProgress
		/// and OnFirmwareUpdateStarted, which relay them to _firmwareUpdateListener. A null
		/// response, a response error or a DeviceException each report FirmwareUpdateError;
		/// otherwise FirmwareUpdateFinished(null) is sent.
		/// </summary>
		private void InstallUpdate(FirmwareUpdate firmwareUpdate)
		{
			Task.Factory.StartNew(() =>
			{
				Logger.Debug($"DistoDeviceUpdate UpdateDevice for device with id = {_device.DeviceID}");

				try
				{
					var response = _device.UpdateDeviceFirmwareWithFirmwareUpdate(firmwareUpdate, this);

					if (response == null)
					{
						Logger.Debug("DistoDeviceUpdate InstallUpdate responseUpdate == null");
						_firmwareUpdateListener?.FirmwareUpdateError("Error", 0);
					}
					else if (response.Error != null)
					{
						Logger.Debug($"DistoDeviceUpdate InstallUpdate error: {response.Error.ErrorMessage}");
						_firmwareUpdateListener?.FirmwareUpdateError(response.Error.ErrorMessage, response.Error.ErrorCode);
					}
					else
					{
						Logger.Debug("DistoDeviceUpdate InstallUpdate update successful");
						_firmwareUpdateListener?.FirmwareUpdateFinished(null);
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"DistoDeviceUpdate UpdateDevice DeviceException {exception.Message}");
					_firmwareUpdateListener?.FirmwareUpdateError("Something went wrong", 0);
				}

				// Clearing the listener stops forwarding of late progress callbacks for this run.
				_firmwareUpdateListener = null;
			});
		}

		/// <summary>
		/// Relays SDK progress as two values narrowed to int with explicit casts.
		/// </summary>
		public void OnProgress(long p0, long p1)
		{
			Logger.Debug($"DistoDeviceUpdate OnProgress {p0} {p1}");
			_firmwareUpdateListener?.OnProgressBytesSent((int)p0, (int)p1);
		}

		public void OnFirmwareUpdateStarted(string p0, string p1)
		{
			Logger.Debug($"DistoDeviceUpdate OnFirmwareUpdateStarted {p0} {p1}");
			_firmwareUpdateListener?.OnFirmwareUpdateStarted(p0, p1);
		}			

		/// <summary>
		/// Synchronous request. While holding the shared lock, it sends mp and blocks up to
		/// _timeout ms for OnCommandExecuted to store the answer in _result and signal
		/// _responseReceived. Returns null on timeout. Every other command that needs the lock
		/// waits meanwhile.
		/// </summary>
		public MeasurePolarResult SendMeasurePolar()
		{
			lock (_lockObject)
			{
				_responseReceived = new ManualResetEvent(initialState: false);
				// The SendCommand return value is discarded; the answer is expected through
				// OnCommandExecuted.
				_ = _device.SendCommand(Commands.MeasurePolar, new[] { "mp" });
				if (_responseReceived.WaitOne(_timeout))
				{
					return _result;
				}

				return null;
			}
		}

		/// <summary>
		/// Fire-and-forget dispatch by device type. DeviceExceptions from either path are caught
		/// and logged here.
		/// </summary>
		public void SendP2PMeasure()
		{
			Task.Factory.StartNew(() =>
			{
				try
				{
					if (_device.DeviceType.Equals(DeviceType.Yeti))
					{
						P2PMeasureYeti();
					}
					else
					{
						P2PMeasureWifi();
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"SendP2PMeasure DeviceException has occured - exception = {exception}");
				}
			});
		}

		/// <summary>
		/// Sends MeasurePolar, blocks until the Wifi response has data, then publishes the
		/// OriginalValue of the distance and the four angles together with the inclination state.
		/// Errors go to OnError.
		/// </summary>
		private void P2PMeasureWifi()
		{
			lock (_lockObject)
			{
				ResponseWifiMeasurements responseWifiMeasurements =
					(ResponseWifiMeasurements)_device.SendCommand(Commands.MeasurePolar);
				responseWifiMeasurements?.WaitForData();
				if (responseWifiMeasurements != null)
				{
					if (responseWifiMeasurements.Error != null)
					{
						Logger.Debug("SendP2PMeasure Error occured");
						OnError(responseWifiMeasurements.Error);
					}
					else
					{
						var measureResult = new MeasurePolarResult
						{
							Dist = responseWifiMeasurements.DistanceValue.OriginalValue,
							Hz = responseWifiMeasurements.HorizontalAngleWithTilt_HZ.OriginalValue,
							V = responseWifiMeasurements.VerticalAngleWithTilt_V.OriginalValue,
							NiHz = responseWifiMeasurements.HorizontalAngleWithoutTilt_NI_HZ.OriginalValue,
							NiV = responseWifiMeasurements.VerticalAngleWithoutTilt_NI_V.OriginalValue,
							InclinationState = responseWifiMeasurements.IState
						};
						MeasurementFromDeviceReceived?.Invoke(this, new MeasurePolarEventArgs(measureResult));
					}
				}
			}

			// Runs after the lock is released, whatever the result, so the queued laser task can
			// take the lock.
			SendTurnOnLaser();
		}

		/// <summary>
		/// Starts a measurement with DistanceDC. No measurement value is read from this response;
		/// only a response error is reported.
		/// </summary>
		private void P2PMeasureYeti()
		{
			_delayForBluetoothConnection.WaitOne();
			lock (_lockObject)
			{
				var responsePlain = (ResponsePlain)_device.SendCommand(Commands.DistanceDC);
				responsePlain?.WaitForData();
				if (responsePlain?.Error != null)
				{
					OnError(responsePlain.Error);
					return;
				}
			}
		}
		
		/// <summary>
		/// Sends the custom command is V and waits for it on the calling thread while holding the
		/// shared lock. Any error except code 400 is reported through OnError.
		/// </summary>
		public void SendVCommand()
		{
			lock (_lockObject)
			{
				Response response = _device.SendCustomCommand("is V", _device.TIMEOUT_NORMAL);
				response?.WaitForData();
				if (response?.Error != null && response.Error.ErrorCode != 400)
				{
					OnError(response.Error);
					return;
				}
			}
		}
		
		/// <summary>
		/// Queues the LaserOn command. The optional callback runs on the worker thread after the
		/// response has data, still inside the shared lock, and runs whether or not the response
		/// carries an error. It is skipped when a DeviceException is thrown.
		/// </summary>
		public void SendTurnOnLaser(Action callback = null)
		{
			Task.Factory.StartNew(() =>
			{
				_delayForBluetoothConnection.WaitOne();
				Logger.Debug($"Send turn on laser command to device with id = {_device.DeviceID}");
				try
				{
					lock (_lockObject)
					{
						Response response = _device.SendCommand(Commands.LaserOn);
						response?.WaitForData();
						callback?.Invoke();
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"SendTurnOnLaser DeviceException has occured - exception = {exception}");
				}
			});
		}

		/// <summary>
		/// Mirror of SendTurnOnLaser using LaserOff, with the same callback timing and lock rules.
		/// </summary>
		public void SendTurnOffLaser(Action callback = null)
		{
			Task.Factory.StartNew(() =>
			{
				_delayForBluetoothConnection.WaitOne();
				Logger.Debug($"Send turn off laser command to device with id = {_device.DeviceID}");
				try
				{
					lock (_lockObject)
					{
						Response response = _device.SendCommand(Commands.LaserOff);
						response?.WaitForData();
						callback?.Invoke();
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"SendTurnOffLaser DeviceException has occured - exception = {exception}");
				}
			});
		}

		/// <summary>
		/// Chooses the leveling path by model. X3/X4 models send raiseEvent 100 tagged StartP2P,
		/// and X6 models send raiseEvent 400 tagged StartLeveling. Wifi AP or hotspot devices use
		/// the MeasureAngle path, and other devices get nothing. The X3/X4 check runs first.
		/// </summary>
		public void SendPerformLeveling()
		{
			if (IsYetiX3X4Device())
			{
				SendCommand("raiseEvent 100", "PerformLeveling", DistocomTransmitEvent.StartP2P);
			}
			else if (IsYetiX6Device())
			{
				SendCommand("raiseEvent 400", "PerformLeveling", DistocomTransmitEvent.StartLeveling);
			}
			else if (_device.ConnectionType.Equals(ConnectionType.WifiAP) || _device.ConnectionType.Equals(ConnectionType.WifiHotspot))
			{
				SendWifiLevelingCommand();
			}
		}

		/// <summary>
		/// Blocks for Bluetooth setup and then the shared lock. If the model is already known, it
		/// raises DeviceModelReceived at once and returns true. Otherwise it returns false, and a
		/// one-shot timer re-reads the model after 2500 ms. The event is raised then only if a
		/// model is present; an empty model is just logged.
		/// </summary>
		public bool SendGetDeviceModel()
		{
			Logger.Info("SendGetDeviceModel: _delayForBluetoothConnection.WaitOne()");
			_delayForBluetoothConnection.WaitOne();
			Logger.Info("SendGetDeviceModel: _delayForBluetoothConnection.WaitOne() before lock object");
			lock (_lockObject)
			{
				Logger.Debug($"SendGetDeviceModel for device with id = {_device.DeviceID}");
				var model = _device.Model;
				if (string.IsNullOrEmpty(model))
				{
					Timer deviceModelTimer = new Timer(delegate
					{
						Logger.Debug($"SendGetDeviceModel in deviceModelTimer for device with id = {_device.DeviceID}");
						var modelResult = _device.Model;
						if (string.IsNullOrEmpty(modelResult))
						{
							var isModelAvailable = _device.ModelValue;
							Logger.Debug($"SendGetDeviceModel is model available for device with id = {_device.DeviceID} isModelAvailable = {isModelAvailable}");
						}
						else
						{
							Logger.Debug($"SendGetDeviceModel for device with id = {_device.DeviceID} model retrived from task -> model = {modelResult}");
							DeviceModelReceived?.Invoke(this, new DeviceModelEventArgs(modelResult));
						}
					}, null, 2500, -1);
					return false;
				}
				else
				{
					Logger.Debug($"SendGetDeviceModel for device with id = {_device.DeviceID} already has a model = {model}");
					DeviceModelReceived?.Invoke(this, new DeviceModelEventArgs(model));
					return true;
				}
			}
		}

		/// <summary>
		/// Runs on the calling thread. It takes the shared lock, then waits for Bluetooth setup,
		/// sends raiseEvent 200 and blocks for the reply.
		/// </summary>
		public void StartImu()
		{
			try
			{
				lock (_lockObject)
				{
					_delayForBluetoothConnection.WaitOne();
					Response response = _device.SendCustomCommand("raiseEvent 200", _device.TIMEOUT_NORMAL);
					response?.WaitForData();
					if (response != null)
					{
						if (response.Error != null)
						{
							Logger.Debug($"StartImu Error occured: {response.Error.ErrorMessage}");
							OnError(response.Error);
						}
						else
						{
							if (response is ResponsePlain { ReceivedDataString: not null })
							{
								var receivedData = ((ResponsePlain)response).ReceivedDataString;
								Logger.Debug($"StartImu response.ReceivedDataString - {receivedData}");
								// Line breaks are stripped before comparing. For example, the
								// reply raiseEvent: ! followed by CR LF becomes raiseEvent: ! and
								// raises true; any other text raises false.
								receivedData = receivedData.Replace("\n", "");
								receivedData = receivedData.Replace("\r", "");
								ImuConnectionStateChanged?.Invoke(this, receivedData.Equals("raiseEvent: !"));
							}
							else
							{
								var errorMessage = "StartImu response.ReceivedData is null or empty";
								Logger.Debug(errorMessage);
								// A reply that is not a ResponsePlain with text is reported as an
								// error carrying WrongResponseErrorCode.
								OnError(new ErrorObject(WrongResponseErrorCode, errorMessage));
							}
						}
					}
				}
			}
			catch (DeviceException exception)
			{
				Logger.Debug($"StartImu DeviceException has occured - exception = {exception}");
			}
		}

		/// <summary>
		/// Applies only to devices for which SupportImu is true. It sends raiseEvent 3 on a task
		/// and raises ImuConnectionStateChanged false for any plain text reply. A null or empty
		/// reply is only logged.
		/// </summary>
		public void StopImu()
		{
			if (!SupportImu())
			{
				return;
			}

			Task.Factory.StartNew(() =>
			{
				try
				{
					lock (_lockObject)
					{
						Response response = _device.SendCustomCommand("raiseEvent 3", _device.TIMEOUT_NORMAL);
						response?.WaitForData();
						if (response != null)
						{
							if (response.Error != null)
							{
								Logger.Debug($"StopImu Error occured: {response.Error.ErrorMessage}");
								OnError(response.Error);
							}
							else
							{
								if (response is ResponsePlain { ReceivedDataString: not null })
								{
									Logger.Debug(
										$"StopImu response.ReceivedDataString - {((ResponsePlain)response).ReceivedDataString}");
									ImuConnectionStateChanged?.Invoke(this, false);
								}
								else
								{
									Logger.Debug("StopImu response.ReceivedData is null or empty - fire timer again");
								}
							}
						}
						else
						{
							Logger.Debug("StopImu response is null - fire timer again");
						}
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"StopImu DeviceException has occured - exception = {exception}");
				}
			});
		}

		/// <summary>
		/// Waits for Bluetooth setup on the calling thread and sends raiseEvent 1. It then polls
		/// the response on a timer every DistanceDueTime ms, outside the lock, and dispatches each
		/// received packet tagged BackCommand. Polling stops on data, on an error, or when the
		/// 15000 ms timeout disposes the poller.
		/// </summary>
		public void SendBackCommand()
		{
			try
			{
				_delayForBluetoothConnection.WaitOne();
				lock (_lockObject)
				{
					Response response = _device.SendCustomCommand("raiseEvent 1", _device.TIMEOUT_NORMAL);
					Timer responseTimer = null;
					// responseTimer is declared first so that both the timeout action and the
					// poller's own callback can refer to it. The timeout disposes the poller if no
					// answer arrives.
					Timer timeoutTimer = StartTimeout(delegate { responseTimer?.Dispose(); },
						"Dispose Timer in method SendBackCommand", 15000);

					responseTimer = new Timer(delegate
					{
						Logger.Debug("SendBackCommand Waiting to get response from Yeti device...");

						if (response != null)
						{
							if (response.Error != null)
							{
								Logger.Debug("SendBackCommand Error occured");
								responseTimer?.Dispose();
								timeoutTimer?.Dispose();
								OnError(response.Error);
							}
							else
							{
								if (response.ReceivedData != null && response.ReceivedData.Count > 0)
								{
									foreach (var receivedData in response.ReceivedData)
									{
										responseTimer?.Dispose();
										timeoutTimer?.Dispose();
										OnDataPacketsReceived(receivedData, DistocomTransmitEvent.BackCommand);
									}
								}
								else
								{
									Logger.Debug("SendBackCommand response.ReceivedData is null or empty - fire timer again");
									// Reschedules the one-shot timer for another poll instead of
									// using a period, so polls never overlap.
									responseTimer.Change(DistanceDueTime, -1);
								}
							}
						}
						else
						{
							Logger.Debug("SendBackCommand response is null - fire timer again");
							responseTimer.Change(DistanceDueTime, -1);
						}
					}, null, DistanceDueTime, -1);
				}
			}
			catch (DeviceException exception)
			{
				Logger.Debug($"SendBackCommand DeviceException has occured - exception = {exception}");
			}
		}

		/// <summary>
		/// Routes by transport. BLE devices split by type into the Yeti reader and the plain BT
		/// reader; every other connection type uses the Wifi reader. Results arrive through
		/// DistanceReceived, not as a return value.
		/// </summary>
		public void SendGetDistance()
		{
			Logger.Debug($"Send get distance command to device with id = {_device.DeviceID} and connection type = {_device.ConnectionType}");
			if (_device.ConnectionType.Equals(ConnectionType.Ble))
			{
				if (_device.DeviceType.Equals(DeviceType.Yeti))
				{
					GetDistanceFromYetiDevice();
				}
				else
				{
					GetDistanceFromBTDevice();
				}
			}
			else
			{
				GetDistanceFromWifiDevice();
			}
		}

		/// <summary>
		/// Sends MeasurePolar and polls the Wifi response until one of three things happens: a
		/// distance with a non-empty converted string and a converted value other than -9999
		/// appears, an error is reported, or 15000 ms pass.
		/// </summary>
		private void GetDistanceFromWifiDevice()
		{
			try
			{
				lock (_lockObject)
				{
					Logger.Debug($"GetDistanceFromWifiDevice from device with id = {_device.DeviceID}");
					ResponseWifiMeasurements response = (ResponseWifiMeasurements)_device.SendCommand(Commands.MeasurePolar);
					Timer responseTimer = null;
					Timer timeoutTimer = StartTimeout(delegate { responseTimer?.Dispose(); },
						"Dispose Timer in method GetDistanceFromWifiDevice", 15000);

					responseTimer = new Timer(delegate
					{
						Logger.Debug("GetDistanceFromWifiDevice Waiting to get distance from Wifi device...");

						if (response != null)
						{
							if (response.Error != null)
							{
								Logger.Debug("GetDistanceFromWifiDevice Error occured");
								responseTimer?.Dispose();
								timeoutTimer?.Dispose();
								OnError(response.Error);
							}
							else
							{
								MeasuredValue distanceValue = response.DistanceValue;
								var distanceToString = distanceValue?.ConvertedValueStr;
								Logger.Debug($"GetDistanceFromWifiDevice has response from distance command - distanceValue = {distanceToString}");
								// Example: a ConvertedValue of -9999 counts as no reading yet, and
								// the response is polled again after 200 ms.
								if (distanceValue != null && !string.IsNullOrEmpty(distanceToString) && distanceValue.ConvertedValue != -9999)
								{
									Logger.Debug($"GetDistanceFromWifiDevice send distanceValue = {distanceToString} to listeners");
									responseTimer?.Dispose();
									timeoutTimer?.Dispose();
									NotifyDistanceReceived(distanceValue);
								}
								else
								{
									Logger.Debug("GetDistanceFromWifiDevice distanceValue is null or empty - fire timer again");
									responseTimer.Change(DistanceDueTime, -1);
								}
							}
						}
						else
						{
							Logger.Debug("GetDistanceFromWifiDevice response is null - fire timer again");
							responseTimer.Change(DistanceDueTime, -1);
						}
					}, null, DistanceDueTime, -1);
				}
			}
			catch (DeviceException exception)
			{
				Logger.Debug($"GetDistanceFromWifiDevice DeviceException has occured - exception = {exception}");
			}
		}
		
		/// <summary>
		/// Returns at once while the SDK reports a BLE operation in progress. Otherwise it sends
		/// Distance and polls like the Wifi reader, but accepts any non-empty converted string and
		/// gives up after 10000 ms.
		/// </summary>
		private void GetDistanceFromBTDevice()
		{
			try
			{
				if (_device.IsBleOperationInProgress)
				{
					return;
				}
				
				_delayForBluetoothConnection.WaitOne();
				lock (_lockObject)
				{
					Logger.Debug($"GetDistanceFromBTDevice from device with id = {_device.DeviceID}");
					
					ResponseBLEMeasurements response = (ResponseBLEMeasurements)_device.SendCommand(Commands.Distance);
					Timer responseTimer = null;
					Timer timeoutTimer = StartTimeout(delegate { responseTimer?.Dispose(); },
						"Dispose Timer in method GetDistanceFromBTDevice", 10000);

					responseTimer = new Timer(delegate
					{
						Logger.Debug("GetDistanceFromBTDevice Waiting to get distance from BT device...");

						if (response != null)
						{
							if (response.Error != null)
							{
								Logger.Debug("GetDistanceFromBTDevice Error occured");
								responseTimer?.Dispose();
								timeoutTimer?.Dispose();
								OnError(response.Error);
							}
							else
							{
								MeasuredValue distanceValue = response.DistanceValue;
								var distanceToString = distanceValue?.ConvertedValueStr;
								Logger.Debug($"GetDistanceFromBTDevice has response from distance command - distanceValue = {distanceToString}");
								if (distanceValue != null && !string.IsNullOrEmpty(distanceToString))
								{
									Logger.Debug($"GetDistanceFromBTDevice send distanceValue = {distanceToString} to listeners");
									responseTimer?.Dispose();
									timeoutTimer?.Dispose();
									NotifyDistanceReceived(distanceValue);
								}
								else
								{
									Logger.Debug("GetDistanceFromBTDevice distanceValue is null or empty - fire timer again");
									responseTimer.Change(DistanceDueTime, -1);
								}
							}
						}
						else
						{
							Logger.Debug("GetDistanceFromBTDevice response is null - fire timer again");
							responseTimer.Change(DistanceDueTime, -1);
						}
					}, null, DistanceDueTime, -1);
				}
			}
			catch (DeviceException exception)
			{
				Logger.Debug($"GetDistanceFromBTDevice DeviceException has occured - exception = {exception}");
			}
		}

		/// <summary>
		/// Does nothing for a null or disconnected device. Under the lock it sends StartBaseMode
		/// and then DistanceDC, in that order, stopping at the first response error. No distance
		/// value is read from these responses.
		/// </summary>
		private void GetDistanceFromYetiDevice()
		{
			_delayForBluetoothConnection.WaitOne();
			if (_device == null || _device.GetConnectionState().Equals(Device.ConnectionState.Disconnected))
			{
				return;
			}

			try
			{
				lock (_lockObject)
				{
					Logger.Debug($"GetDistanceFromYetiDevice from device with id = {_device.DeviceID}");
					var responseStartBaseMode = (ResponsePlain)_device.SendCommand(Commands.StartBaseMode);
					responseStartBaseMode?.WaitForData();
					if (responseStartBaseMode?.Error != null)
					{
						OnError(responseStartBaseMode.Error);
						return;
					}
					var responsePlain = (ResponsePlain)_device.SendCommand(Commands.DistanceDC);
					responsePlain?.WaitForData();
					if (responsePlain?.Error != null)
					{
						OnError(responsePlain.Error);
						return;
					}
				}
			}
			catch (DeviceException exception)
			{
				Logger.Debug($"GetDistanceFromYetiDevice DeviceException has occured - exception = {exception}");
			}
		}

		/// <summary>
		/// SDK entry point for pushed packets. They are dispatched with the default transmit event,
		/// so the branches in ExtractDitocomTransmitEvent see that default value.
		/// </summary>
		public void OnAsyncDataReceived(ReceivedData receivedData)
		{
			OnDataPacketsReceived(receivedData);
		}

		/// <summary>
		/// Central dispatcher for every packet, whether pushed by the SDK or taken from a command
		/// response. The packet is cast to each packet type with as, so a mismatched type yields
		/// null and the Extract method it reaches returns early. Unknown DataIds are ignored. A
		/// Java IllegalArgumentException is caught and its stack trace printed.
		/// </summary>
		private void OnDataPacketsReceived(ReceivedData receivedData, DistocomTransmitEvent transmitEven = default)
		{
			try
			{
				if (receivedData == null)
				{
					return;
				}

				var receivedBleDataPacket = receivedData.DataPacket as ReceivedBleDataPacket;
				var receivedYetiDataPacket = receivedData.DataPacket as ReceivedYetiDataPacket;
				var receivedWifiDataPacket = receivedData.DataPacket as ReceivedWifiDataPacket;
				var dataId = receivedData?.DataPacket?.DataId;
				Logger.Debug($"OnDataPacketsReceived receivedData.DataId = {dataId}");

				switch (dataId)
				{
					case "DS_MODEL_NAME":
						ExtractDsModelName(receivedBleDataPacket);
						break;
					case "DI_MODEL_NUMBER":
						ExtractDiModelNumber(receivedBleDataPacket);
						break;
					case "DS_DISTANCE":
						ExtractDsDistance(receivedBleDataPacket);
						break;
					case "DS_DISTANCE_UNIT":
						ExtractDsDistanceUnit(receivedBleDataPacket);
						break;
					// Completes a pending IMU_P2P result with this packet's distance and publishes
					// it once. The packet is then still handled as a plain distance, area or
					// volume reading.
					case "IMU_BASIC_MEASUREMENTS":
						if (_yetiPolarResult != null && receivedYetiDataPacket != null)
						{
							var basicMeasurements = receivedYetiDataPacket.BasicMeasurements;
							_yetiPolarResult.Dist = basicMeasurements.Distance;
							NotifyMeasurementFromDeviceReceived(_yetiPolarResult);
							_yetiPolarResult = null;
						}
						ExtractImuBasicMeasurements(receivedYetiDataPacket);
						break;
					case "IMU_QUATERNION":
						ExtractImuQuaternion(receivedYetiDataPacket);
						break;
					case "IMU_DISTOCOM_TRANSMIT":
						ExtractDitocomTransmitEvent(receivedYetiDataPacket, transmitEven);
						break;
					case "IMU_DISTOCOM_EVENT":
						ExtractDistocomEvent(receivedYetiDataPacket);
						break;
					case "ID_WIFIDATAPACKET":
						ExtractWifiDataPacket(receivedWifiDataPacket);
						break;
					// Stores only the angles and the inclination state; publishing waits for the
					// next IMU_BASIC_MEASUREMENTS packet. A second IMU_P2P before that replaces
					// the pending result.
					case "IMU_P2P":
						if (receivedYetiDataPacket != null && receivedYetiDataPacket.P2P != null)
						{
							var yetiP2p = receivedYetiDataPacket.P2P;
							_yetiPolarResult = new MeasurePolarResult
							{
								Hz = yetiP2p.HzAngle,
								V = yetiP2p.VeAngle,
								InclinationState = yetiP2p.InclinationStatus,
							};
						}
						break;
					// Both IDs feed the same two handlers: one publishes a distance, the other a
					// full polar result.
					case "EVMP":
					case "EVMPI":
						ExtractEvmpDistance(receivedWifiDataPacket);
						ExtractEvmpP2pDataPackets(receivedWifiDataPacket);
						break;
				}
			}
			catch (IllegalArgumentException e)
			{
				e.PrintStackTrace();
			}
		}

		/// <summary>
		/// Responses 1 to 6 are mapped to DistoLevelStatus, but only if the enum defines that
		/// value. Every non-null packet then also yields a polar measurement; NaN fields are
		/// skipped and keep their defaults.
		/// </summary>
		private void ExtractWifiDataPacket(ReceivedWifiDataPacket receivedWifiDataPacket)
		{
			if (receivedWifiDataPacket == null)
			{
				return;
			}

			string response = receivedWifiDataPacket.Response;
			// Example: response 3 parses to 3 and raises LevelStatusChanged only when
			// DistoLevelStatus defines 3. Response 7 skips this block.
			if (response.Equals("1") ||
			    response.Equals("2") ||
			    response.Equals("3") ||
			    response.Equals("4") ||
			    response.Equals("5") ||
			    response.Equals("6"))
			{
				var levelStatusInt = 0;
				if (Int32.TryParse(response, out levelStatusInt))
				{
					if (System.Enum.IsDefined(typeof(DistoLevelStatus), levelStatusInt))
					{
						Logger.Debug($"ExtractWifiDataPacket notify level status changed = {levelStatusInt}");
						var levelStatus = (DistoLevelStatus)levelStatusInt;
						LevelStatusChanged?.Invoke(this, new LevelStatusArgs(levelStatus));
					}
				}
			}

			if (receivedWifiDataPacket != null)
			{
				var measurePolarResult = new MeasurePolarResult();
				float data = receivedWifiDataPacket.Distance;
				if (!float.IsNaN(data))
				{
					measurePolarResult.Dist = data;
				}

				data = receivedWifiDataPacket.HorizontalAnglewithTilt_hz;
				if (!float.IsNaN(data))
				{
					measurePolarResult.Hz = data;
				}

				data = receivedWifiDataPacket.VerticalAngleWithTilt_v;
				if (!float.IsNaN(data))
				{
					measurePolarResult.V = data;
				}

				data = receivedWifiDataPacket.HorizontalAngleWithoutTilt_ni_hz;
				if (!float.IsNaN(data))
				{
					measurePolarResult.NiHz = data;
				}

				data = receivedWifiDataPacket.VerticalAngleWithoutTilt_ni_v;
				if (!float.IsNaN(data))
				{
					measurePolarResult.NiV = data;
				}

				MeasurementFromDeviceReceived?.Invoke(this, new MeasurePolarEventArgs(measurePolarResult));
			}
		}

		/// <summary>
		/// Parses the message text as a DistocomEvent name, and ignores text that does not parse.
		/// Back raises both back events. Exit reports IMU and P2P as off. Connect and disconnect
		/// set both Distocom connection states.
		/// </summary>
		private void ExtractDistocomEvent(ReceivedYetiDataPacket receivedYetiDataPacket)
		{
			if (receivedYetiDataPacket == null)
			{
				return;
			}

			var message = receivedYetiDataPacket.DistocomReceivedMessage;
			Logger.Debug($"ExtractDistocomEvent receivedDataPacket event = {message}");
			if (System.Enum.TryParse(message, out DistocomEvent result))
			{
				switch (result)
				{
					case DistocomEvent.EventBack:
						DistocomBackEvent?.Invoke(this, EventArgs.Empty);
						DistocomP2PBackEvent?.Invoke(this, EventArgs.Empty);
						break;
					case DistocomEvent.EventExit:
						ImuConnectionStateChanged?.Invoke(this, false);
						P2PConnectionStateChanged?.Invoke(this, false);
						break;
					case DistocomEvent.EventConnectDistocom:
						P2PDistocomConnectionStateChanged?.Invoke(this, true);
						SmartRoomDistocomConnectionStateChanged?.Invoke(this, true);
						break;
					case DistocomEvent.EventDisconnectDistocom:
						P2PDistocomConnectionStateChanged?.Invoke(this, false);
						SmartRoomDistocomConnectionStateChanged?.Invoke(this, false);
						break;
				}
			}
		}

		/// <summary>
		/// Normalises the message first. Text containing ! is treated as an acknowledgement, read
		/// according to the transmit event that sent the request; other text is a status answer.
		/// Example: getDiscoStatus: 2 with CR LF shrinks to 2 and calls the support callback with
		/// false, while getLevelStatus: 1 becomes getLevelStatus:1 and reports leveled.
		/// </summary>
		private void ExtractDitocomTransmitEvent(ReceivedYetiDataPacket receivedYetiDataPacket, DistocomTransmitEvent transmitEven)
		{
			if (receivedYetiDataPacket == null)
			{
				return;
			}

			var message = receivedYetiDataPacket.DistocomReceivedMessage;
			Logger.Debug($"ExtractDitocomTransmitEvent receivedDataPacket message = {message}, transmitEvent = {transmitEven}");
			message = message.Replace("\n", "");
			message = message.Replace("\r", "");
			message = message.Replace("getDiscoStatus:", "");
			message = message.Replace(" ", "");
			if (!string.IsNullOrEmpty(message))
			{
				if (message.Contains("!"))
				{
					// BackCommand, StartLeveling and CancelEvent acknowledgements only log.
					// StartImu, StopImu and StartP2P raise state events.
					switch (transmitEven)
					{
						case DistocomTransmitEvent.StartImu:
							ImuConnectionStateChanged?.Invoke(this, true);
							break;
						case DistocomTransmitEvent.StopImu:
							ImuConnectionStateChanged?.Invoke(this, false);
							break;
						case DistocomTransmitEvent.BackCommand:
							break;
						case DistocomTransmitEvent.StartP2P:
							Logger.Debug("StartP2P STARTED");
							P2PConnectionStateChanged?.Invoke(this, true);
							break;
						case DistocomTransmitEvent.StartLeveling:
							Logger.Debug("StartLeveling");
							break;
						case DistocomTransmitEvent.CancelEvent:
							Logger.Debug("CancelEvent");
							break;
					}
				}
				else
				{
					switch (transmitEven)
					{
						case DistocomTransmitEvent.GetDiscoStatus:
							// Statuses 0 and 1 report support, and 2 and 3 report no support. Any
							// other text calls nothing.
							if (message.Equals("0"))
							{
								Logger.Debug("Disco connected");
								_supportCallbackAction?.Invoke(true);
							}
							else if (message.Equals("1"))
							{
								Logger.Debug("Disco connected and calibrated");
								_supportCallbackAction?.Invoke(true);
							}
							else if (message.Equals("2"))
							{
								Logger.Debug("Disco disconnected");
								_supportCallbackAction?.Invoke(false);
							}
							else if (message.Equals("3"))
							{
								Logger.Debug("Disco error");
								_supportCallbackAction?.Invoke(false);
							}
							break;
						case DistocomTransmitEvent.GetLevelStatus:
							if (message.Equals("getLevelStatus:0"))
							{
								_levelStatusAction?.Invoke(false);
								Logger.Debug("GetLevelStatus NOT Leveled");
							}
							else if (message.Equals("getLevelStatus:1"))
							{
								_levelStatusAction?.Invoke(true);
								Logger.Debug("GetLevelStatus LEVELED");
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Publishes the model name carried by the BLE packet.
		/// </summary>
		private void ExtractDsModelName(ReceivedBleDataPacket receivedBleDataPacket)
		{
			if (receivedBleDataPacket == null)
			{
				return;
			}

			var deviceModel = receivedBleDataPacket.ModelName;
			Logger.Debug($"OnDataPacketsReceived Defines.IdDistoModelNameBle deviceModel = {deviceModel}");
			DeviceModelReceived?.Invoke(this, new DeviceModelEventArgs(deviceModel));
		}

		private void ExtractDiModelNumber(ReceivedBleDataPacket receivedBleDataPacket)
		{
			if (receivedBleDataPacket == null)
			{
				return;
			}

			var deviceModelNumber = receivedBleDataPacket.ModelName;
			Logger.Debug($"OnDataPacketsReceived Defines.IdDiModelNumber deviceModelNumber = {deviceModelNumber}");
			DeviceModelReceived?.Invoke(this, new DeviceModelEventArgs(deviceModelNumber));
		}

		/// <summary>
		/// Stores the raw distance only; it is published when the unit packet arrives.
		/// </summary>
		private void ExtractDsDistance(ReceivedBleDataPacket receivedBleDataPacket)
		{
			if (receivedBleDataPacket == null)
			{
				return;
			}

			float distance = receivedBleDataPacket.Distance;
			_distanceValue = new MeasuredValue(distance);
			Logger.Debug($"OnDataPacketsReceived Defines.IdDistanceBle distance = {distance}");
		}

		/// <summary>
		/// Expects an earlier DS_DISTANCE packet to have set _distanceValue. It applies the unit,
		/// converts, and publishes the stored value.
		/// </summary>
		private void ExtractDsDistanceUnit(ReceivedBleDataPacket receivedBleDataPacket)
		{
			if (receivedBleDataPacket == null)
			{
				return;
			}

			short distanceUnit = receivedBleDataPacket.DistanceUnit;
			_distanceValue.Unit = distanceUnit;
			_distanceValue.ConvertDistance();
			Logger.Debug($"OnDataPacketsReceived Defines.IdDistanceUnitBle unit = {distanceUnit}");
			Logger.Debug($"OnDataPacketsReceived Defines.IdDistanceUnitBle convertedValue = {_distanceValue.ConvertedValueStr}");
			NotifyDistanceReceived(_distanceValue);
		}

		/// <summary>
		/// The SDK's X, Y, Z and W are passed to Quaternion in w, x, y, z order. A quaternion that
		/// fails IsValid is normalised before publishing, and it is logged before and after.
		/// </summary>
		private void ExtractImuQuaternion(ReceivedYetiDataPacket receivedYetiDataPacket)
		{
			if (receivedYetiDataPacket == null)
			{
				return;
			}

			ReceivedYetiDataPacket.YetiQuaternion quaternion = receivedYetiDataPacket.Quaternion;

			float x = quaternion.Quaternion_X;
			float y = quaternion.Quaternion_Y;
			float z = quaternion.Quaternion_Z;
			float w = quaternion.Quaternion_W;
			short timestampAndFlags = quaternion.TimestampAndFlags;

			Quaternion quaternionValue = new Quaternion(w, x, y, z);
			LogQuaternion(quaternionValue);
			if (!quaternionValue.IsValid)
			{
				Logger.Warn("Executing Normalize on the Quaternion, since it's magnitude != 1. Make sure the device is correct calibrated");
				quaternionValue.Normalize();
				LogQuaternion(quaternionValue);
			}

			QuaternionReceived?.Invoke(this, new QuaternionEventArgs(quaternionValue, timestampAndFlags));
		}

		/// <summary>
		/// Converts to Euler angles in ZXY sequence and logs index 2 as yaw, index 1 as pitch and
		/// index 0 as roll, each passed through UnitConverter.RadToGrad. Used only for logging.
		/// </summary>
		private static void LogQuaternion(Quaternion q)
		{
			double[] ypr = q.ToEuler(Quaternion.RotSequence.ZXY);
			var yaw = UnitConverter.RadToGrad(ypr[2]);
			var pitch = UnitConverter.RadToGrad(ypr[1]);
			var roll = UnitConverter.RadToGrad(ypr[0]);
			Logger.Info($"IMU angles yaw={yaw}, pitch={pitch}, roll={roll}");
		}

		/// <summary>
		/// Builds a converted Yeti measured value from the packet's distance and unit.
		/// NotifyImuBasicMeasurementReceived then decides by unit whether it is an area, a volume
		/// or a distance.
		/// </summary>
		private void ExtractImuBasicMeasurements(ReceivedYetiDataPacket receivedYetiDataPacket)
		{
			if (receivedYetiDataPacket == null)
			{
				return;
			}

			ReceivedYetiDataPacket.YetiBasicMeasurements data = receivedYetiDataPacket.BasicMeasurements;
			MeasuredValueYeti distanceValue = new MeasuredValueYeti(data.Distance)
			{
				Unit = data.DistanceUnit,
			};
			distanceValue.ConvertDistance();
			Logger.Debug($"OnDataPacketsReceived Defines.IdImuBasicMeasurements unit = {distanceValue.Unit}");
			Logger.Debug($"OnDataPacketsReceived Defines.IdImuBasicMeasurements convertedValue = {distanceValue.ConvertedValueStr}");
			NotifyImuBasicMeasurementReceived(distanceValue, data.DistanceUnit);
		}

		/// <summary>
		/// The distance is read in MeasurementConverter.DefaultWifiDistanceUnit, since no unit is
		/// taken from the packet, and then converted.
		/// </summary>
		private void ExtractEvmpDistance(ReceivedWifiDataPacket receivedWifiDataPacket)
		{
			if (receivedWifiDataPacket == null)
			{
				return;
			}
			
			float distance = receivedWifiDataPacket.Distance;
			MeasuredValue distanceValue =
				new MeasuredValue(distance, MeasurementConverter.DefaultWifiDistanceUnit);
			distanceValue.ConvertDistance();
			Logger.Debug($"OnDataPacketsReceived Defines.IdEvmp(I) distance = {distance}");
			NotifyDistanceReceived(distanceValue);
		}

		/// <summary>
		/// Copies the packet fields into a polar result as they are, without the NaN checks used in
		/// ExtractWifiDataPacket.
		/// </summary>
		private void ExtractEvmpP2pDataPackets(ReceivedWifiDataPacket receivedWifiDataPacket)
		{
			if (receivedWifiDataPacket == null)
			{
				return;
			}

			MeasurePolarResult measureResult =
				new MeasurePolarResult
				{
					Hz = receivedWifiDataPacket.HorizontalAnglewithTilt_hz,
					V = receivedWifiDataPacket.VerticalAngleWithTilt_v,
					InclinationState = receivedWifiDataPacket.Level_iState,
					Dist = receivedWifiDataPacket.Distance
				};
			Logger.Debug("OnDataPacketsReceived Defines.IdEvmp(I) -> ExtractEvmpP2pDataPackets");
			NotifyMeasurementFromDeviceReceived(measureResult);
		}

		/// <summary>
		/// Handles command completions by name. EvMp publishes a polar result. mp stores the result
		/// in _result and releases SendMeasurePolar. EvLev, EvMsg and EvCal are ignored, and any
		/// other name clears _result.
		/// </summary>
		private void OnCommandExecuted(ReceivedData receivedData, string command)
		{
			if (command == "EvMp")
			{
				MeasurePolarResult measurePolarResult = ExtractMeasurePolar(receivedData);
				NotifyMeasurementFromDeviceReceived(measurePolarResult);
			}
			else if (command == "EvLev")
			{
				return;
			}
			else if (command == "EvMsg")
			{
				return;
			}
			else if (command == "EvCal")
			{
				return;
			}
			else if (command == "mp")
			{
				_result = ExtractMeasurePolar(receivedData);
				// Set only after _result is written, so the waiting SendMeasurePolar reads the new
				// value.
				_responseReceived.Set();
			}
			else
			{
				_result = null;
			}
		}

		/// <summary>
		/// Returns an empty result when the packet is not a Wifi packet. NaN fields are skipped.
		/// </summary>
		private MeasurePolarResult ExtractMeasurePolar(ReceivedData receivedData)
		{
			var measureResult = new MeasurePolarResult();
			ReceivedWifiDataPacket
				receivedWifiDataPacket = receivedData.DataPacket as ReceivedWifiDataPacket;
			if (receivedWifiDataPacket != null)
			{
				var measurePolarResult = measureResult;
				float data = receivedWifiDataPacket.Distance;
				if (!float.IsNaN(data))
				{
					measurePolarResult.Dist = data;
				}

				data = receivedWifiDataPacket.HorizontalAnglewithTilt_hz;
				if (!float.IsNaN(data))
				{
					measurePolarResult.Hz = data;
				}

				data = receivedWifiDataPacket.VerticalAngleWithTilt_v;
				if (!float.IsNaN(data))
				{
					measurePolarResult.V = data;
				}

				data = receivedWifiDataPacket.HorizontalAngleWithoutTilt_ni_hz;
				if (!float.IsNaN(data))
				{
					measurePolarResult.NiHz = data;
				}

				data = receivedWifiDataPacket.VerticalAngleWithoutTilt_ni_v;
				if (!float.IsNaN(data))
				{
					measurePolarResult.NiV = data;
				}
			}

			return measureResult;
		}

		private void NotifyMeasurementFromDeviceReceived(MeasurePolarResult measurePolarResult)
		{
			if (MeasurementFromDeviceReceived != null)
			{
				MeasurementFromDeviceReceived(this, new MeasurePolarEventArgs(measurePolarResult));
			}
		}

		/// <summary>
		/// Reports the error against this handler's own device.
		/// </summary>
		public void OnError(ErrorObject errorObject)
		{
			OnError(errorObject, _device);
		}

		/// <summary>
		/// Ignored codes are logged but not raised. The event wraps the device passed in, while the
		/// log line shows this handler's device model.
		/// </summary>
		public void OnError(ErrorObject errorObject, Device device)
		{
			var isIgnored = IsIgnored(errorObject);
			Logger.Debug($"CommandHandler OnError isIgnored = {isIgnored}, errorObject.ErrorCode = {errorObject.ErrorCode}, errorObject.ErrorMessage = {errorObject.ErrorMessage}, device.ModelName = {_device?.ModelName}");
			if (!isIgnored)
			{
				ErrorOccured?.Invoke(this, new WrappedErrorEventArgs(errorObject.ErrorCode, errorObject.ErrorMessage, new WrappedDevice(device)));
			}
		}

		/// <summary>
		/// A null error counts as not ignored; only code 8000 is ignored.
		/// </summary>
		private bool IsIgnored(ErrorObject error)
		{
			if (error == null)
			{
				return false;
			}
			
			switch (error.ErrorCode)
			{
				case 8000:
					// Throw error that intended to be ignored
					return true;
			}

			return false;
		}

		/// <summary>
		/// One-shot timer that runs timeoutAction after timeout ms and then disposes itself.
		/// Callers dispose the returned timer when an answer arrives, which cancels the timeout.
		/// </summary>
		private Timer StartTimeout(Action timeoutAction, string reason = "DEFAULT", int timeout = 10000)
		{
			Timer timeoutTimer = null;
			timeoutTimer = new Timer(
				delegate
				{
					Logger.Debug($"StartTimeout timeout timer started since last async action. Timeout set to = {timeout}. Reason for timeout = {reason}");
					timeoutAction?.Invoke();
					timeoutTimer?.Dispose();
				}, null, timeout, -1);

			return timeoutTimer;
		}

		/// <summary>
		/// Area and volume units raise their own events and stop there; anything else is treated as
		/// a distance. Each event carries OriginalValue.
		/// </summary>
		private void NotifyImuBasicMeasurementReceived(MeasuredValue distanceValue, short distanceUnit)
		{
			if (_distoConstantsHelper.IsArea(distanceUnit))
			{
				AreaReceived?.Invoke(this, new AreaEventArgs(distanceValue.OriginalValue));
				return;
			}

			if (_distoConstantsHelper.IsVolume(distanceUnit))
			{
				VolumeReceived?.Invoke(this, new VolumeEventArgs(distanceValue.OriginalValue));
				return;
			}

			NotifyDistanceReceived(distanceValue);
		}

		private void NotifyDistanceReceived(MeasuredValue measuredValue)
		{
			var distance = measuredValue.OriginalValue;
			DistanceReceived?.Invoke(this, new DistanceEventArgs(distance));
		}

		/// <summary>
		/// IMU support is decided by device type alone.
		/// </summary>
		public bool SupportImu()
		{
			if (_device.DeviceType.Equals(DeviceType.Yeti))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// The answer comes through the callback. Yeti devices are asked asynchronously with
		/// getDiscoStatus. Wifi AP or hotspot devices get true at once, and all others get false at
		/// once.
		/// </summary>
		public void SupportP2P(Action<bool> supportCallbackAction)
		{
			_supportCallbackAction = supportCallbackAction;
			if (_device.DeviceType.Equals(DeviceType.Yeti))
			{
				GetDiscoStatus();
			}
			else if (_device.ConnectionType.Equals(ConnectionType.WifiAP) || _device.ConnectionType.Equals(ConnectionType.WifiHotspot))
			{
				_supportCallbackAction?.Invoke(true);
			}
			else
			{
				_supportCallbackAction?.Invoke(false);
			}
		}

		/// <summary>
		/// Does nothing for a null or disconnected device, or for a non-Yeti device. For Yeti it
		/// waits for Bluetooth setup on the calling thread, then sends StartBaseMode on a task
		/// without waiting for the reply.
		/// </summary>
		public void StartBaseMode()
		{
			if (_device == null || _device.GetConnectionState().Equals(Device.ConnectionState.Disconnected))
			{
				return;
			}
			
			try
			{
				if (_device.DeviceType.Equals(DeviceType.Yeti))
				{
					_delayForBluetoothConnection.WaitOne();
					Task.Factory.StartNew(() =>
					{
						_device.SendCommand(Commands.StartBaseMode);
					});
				}
			}
			catch (DeviceException exception)
			{
				Logger.Debug($"StartBaseMode DeviceException has occured - exception = {exception}");
			}
		}

		/// <summary>
		/// Yeti devices answer asynchronously through getLevelStatus; every other device is
		/// reported as leveled at once.
		/// </summary>
		public void GetLevelStatus(Action<bool> levelStatusAction)
		{
			_levelStatusAction = levelStatusAction;
			if (_device.DeviceType.Equals(DeviceType.Yeti))
			{
				GetLevelStatus();
			}
			else
			{
				_levelStatusAction?.Invoke(true);
			}
		}

		/// <summary>
		/// Checks whether the device lists the command used for remote measuring: MeasurePolar by
		/// default, Distance for BLE, and DistanceDC for Yeti, which overrides the BLE choice.
		/// Example: a BLE Yeti looks for DistanceDC. An empty or missing command list gives false.
		/// </summary>
		public bool SupportRemoteControl()
		{
			string[] availableCommands = null;
			if (_device != null)
			{
				availableCommands = _device.GetAvailableCommands();
			}

			if (availableCommands == null || availableCommands.Length == 0)
			{
				return false;
			}

			Commands commandIdMacro = Commands.MeasurePolar;
			if (_device.ConnectionType.Equals(ConnectionType.Ble))
			{
				_delayForBluetoothConnection.WaitOne();
				commandIdMacro = Commands.Distance;
			}

			if (_device.DeviceType.Equals(DeviceType.Yeti))
			{
				commandIdMacro = Commands.DistanceDC;
			}

			var supportMacro = false;
			// The enum name must equal one of the device's command strings exactly, including
			// case.
			var macroString = commandIdMacro.ToString();
			Logger.Debug($"SupportRemoteControl for device.Id = {_device.DeviceID} and searched command = {macroString}");
			Logger.Debug($"SupportRemoteControl list of availble commands for device.Id = {_device.DeviceID}");
			for (int i = 0; i < availableCommands.Length; i++)
			{
				var command = availableCommands[i];
				Logger.Debug($"command{i} = {command}");
				if (command.Equals(macroString))
				{
					supportMacro = true;
				}
			}

			return supportMacro;
		}

		/// <summary>
		/// Shared sender for the custom text commands. On a task it waits for Bluetooth setup,
		/// takes the lock, sends the command and waits. An error goes to OnError; otherwise each
		/// received packet is dispatched with eventType, so ExtractDitocomTransmitEvent knows which
		/// request a reply belongs to.
		/// </summary>
		private void SendCommand(string command, string methodName, DistocomTransmitEvent eventType)
		{
			Logger.Debug($"SendCommand to DISTO command = {command}, methodName = {methodName} eventType = {eventType}");
			Task.Factory.StartNew(() =>
			{
				try
				{
					_delayForBluetoothConnection.WaitOne();
					lock (_lockObject)
					{
						var response = _device.SendCustomCommand(command, _device.TIMEOUT_NORMAL);
						response?.WaitForData();
						if (response?.Error != null)
						{
							Logger.Debug($"{methodName} Error occured");
							OnError(response.Error);
							return;
						}

						Logger.Debug($"{methodName} Response received");
						if (response?.ReceivedData != null && response.ReceivedData.Count > 0)
						{
							for (int i = 0; i < response.ReceivedData.Count; i++)
							{
								var receivedData = response.ReceivedData[i];
								OnDataPacketsReceived(receivedData, eventType);
							}
						}
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"{methodName} DeviceException has occured while sending command = {command} - exception = {exception}");
				}
			});
		}
		
		/// <summary>
		/// X3/X4 and X6 models both start P2P with raiseEvent 100. Wifi AP or hotspot devices use
		/// the MeasureAngle path, and others get nothing.
		/// </summary>
		public void StartP2P()
		{
			if (IsYetiX3X4Device() || IsYetiX6Device())
			{
				SendCommand("raiseEvent 100", "StartP2P", DistocomTransmitEvent.StartP2P);
				return;
			}

			if (_device.ConnectionType.Equals(ConnectionType.WifiAP) || _device.ConnectionType.Equals(ConnectionType.WifiHotspot))
			{
				SendWifiLevelingCommand();
			}
		}

		public void GetDiscoStatus()
		{
			SendCommand("getDiscoStatus", "GetDiscoStatus", DistocomTransmitEvent.GetDiscoStatus);
		}

		public void GetLevelStatus()
		{
			SendCommand("getLevelStatus", "GetLevelStatus", DistocomTransmitEvent.GetLevelStatus);
		}

		/// <summary>
		/// Sends raiseEvent 2; its acknowledgement is only logged.
		/// </summary>
		public void CancelEvent()
		{
			SendCommand("raiseEvent 2", "CancelEvent", DistocomTransmitEvent.CancelEvent);
		}

		/// <summary>
		/// Sends MeasureAngle. P2PConnectionStateChanged true is raised only for a non-null
		/// response without an error; failures raise nothing.
		/// </summary>
		private void SendWifiLevelingCommand()
		{
			Task.Factory.StartNew(() =>
			{
				_delayForBluetoothConnection.WaitOne();
				Logger.Debug($"Send leveling command to device with id = {_device.DeviceID}");
				try
				{
					lock (_lockObject)
					{
						Response response = _device.SendCommand(Commands.MeasureAngle);
						response?.WaitForData();
						if (response != null && response.Error == null)
						{
							P2PConnectionStateChanged?.Invoke(this, true);
						}

						Logger.Debug("SendPerformLeveling received response from disto");
					}
				}
				catch (DeviceException exception)
				{
					Logger.Debug($"SendPerformLeveling DeviceException has occured - exception = {exception}");
				}
			});
		}

		/// <summary>
		/// Reopens the Bluetooth gate closed by StartConnection, releasing every command method
		/// waiting on it.
		/// </summary>
		public void OnFinished()
		{
			Logger.Info($"OnFinished(): _delayForBluetoothConnection.Set()");
			_delayForBluetoothConnection.Set();
		}

		/// <summary>
		/// Substring match: a Yeti device whose model name contains X6 or WDM9-24.
		/// </summary>
		private bool IsYetiX6Device()
		{
			return _device.DeviceType.Equals(DeviceType.Yeti) &&
			       (_device.ModelName.Contains("X6") || _device.ModelName.Contains("WDM9-24"));
		}

		/// <summary>
		/// Checked before the X6 test in SendPerformLeveling, so a name matching both takes this
		/// path there.
		/// </summary>
		private bool IsYetiX3X4Device()
		{
			return _device.DeviceType.Equals(DeviceType.Yeti) &&
			       (_device.ModelName.Contains("X3") || _device.ModelName.Contains("X4") ||
			        _device.ModelName.Contains("WDM6-22"));
		}
	}
}
