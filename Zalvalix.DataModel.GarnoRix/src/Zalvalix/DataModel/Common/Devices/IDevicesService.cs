/*
 * Service layer that manages device entries and one current device. It exposes saved, available
 * and combined entry lists, starts and stops discovery, connects, saves, updates, deletes and
 * removes entries, and offers commands such as distance, laser, IMU and base mode. Its events use
 * the same argument types that device listeners and IDevice events use, such as DistanceEventArgs,
 * ConnectionStateChangedEventArgs and QuaternionEventArgs.
 */
using System.Collections.Generic;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.DataModel.GarnoRix.Devices;
using System;

namespace Zalvalix.DataModel.Common.Devices
{
    public interface IDevicesService
    {
        event EventHandler<ImuConnectionStateEventArgs> OnImuConnectionStateChangedEvent;
        event EventHandler<P2PConnectionStateEventArgs> OnP2PConnectionStateChangedEvent;
        event EventHandler<DistocomConnectionEventArgs> OnP2PDistocomConnectionChangedEvent;
        event EventHandler<DistocomConnectionEventArgs> OnSmartRoomDistocomConnectionChangedEvent;
        event EventHandler<DevicePairedEventArgs> DevicePairedEvent;
        /// <summary>
        /// Uses a bare bool payload rather than an EventArgs subclass.
        /// </summary>
        event EventHandler<bool> SearchingForDevicesChangedEvent;
        event EventHandler<QuaternionEventArgs> QuaternionReceived;
        IDevice CurrentDevice { get; }

        IList<DeviceEntry> SavedDevices { get; }
        IList<DeviceEntry> AvailableDevices { get; }

        IList<DeviceEntry> Devices { get; }
        event EventHandler<DeviceAddedEventArgs> DeviceSaved;
        event EventHandler DeviceDeleted;
        event EventHandler<AvailableDevicesChangedEventArgs> DeviceFound;
        event EventHandler DeviceCurrentlyConnectingEvent;
        event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
        event EventHandler<WrappedErrorEventArgs> ErrorHandled;
        event EventHandler<DistanceEventArgs> DistanceReceived;
        event EventHandler<DeviceAreaAndVolumeEventArgs> AreaAndVolumeReceived;

        void StartFinding();

        void StopFinding();

        void ConnectDevice(DeviceEntry deviceEntry);

        void DisconnectDevice(DeviceEntry deviceEntry);

        void SaveDevice(DeviceEntry deviceEntry);

        void DeleteDevice(DeviceEntry deviceEntry);

        /// <summary>
        /// Takes an IDeviceDataChangeListener, so the lookup's outcome is reported through
        /// OnDeviceDataChanged rather than returned.
        /// </summary>
        void GetDeviceModel(string ssid, DeviceEntry device, IDeviceDataChangeListener deviceDataChangeListener);
        void OverwriteDeviceStorage(IList<DeviceEntry> devices);

        bool HasConnectedDevice();

        /// <summary>
        /// Overloaded for a stored DeviceEntry and for a live IDevice, the same pair that
        /// DeviceEntry.Device links.
        /// </summary>
        void RemoveDevice(DeviceEntry deviceEntry);

        void RemoveDevice(IDevice device);

        void SendDistanceCommand();

        void SendBackCommand();

        void StartDeviceConnection();

        void PauseDeviceConnection();

        bool StartImu();

        bool SupportImu();

        void StopImu();

        void StartBaseMode();

        void TryReconnectToLastUsedDevice();

        void TurnOnLaser();

        void TurnOffLaser();

        bool IsS910OnWifi();

        /// <summary>
        /// Takes a Type, so the answer is given per subscriber class rather than per handler
        /// instance.
        /// </summary>
        bool IsSubscribedToDistanceReceived(Type targetType);

        void Clear();

        void UpdateDevice(DeviceEntry deviceEntry);
    }
}
