/*
 * Defines the operations on one measuring device: connecting and disconnecting, reading distance
 * and polar measurements, controlling the laser, leveling, IMU, P2P and base modes, and running
 * firmware updates. Results reach callers in two ways: through events, and through single listener
 * objects installed with the Set...Listener methods. Several queries return nothing and deliver
 * their answer through an Action callback instead.
 */
using Zalvalix.Service.P2P.Utils;
using System;

namespace Zalvalix.DataModel.GarnoRix
{
    public interface IDevice
    {

        event EventHandler<LevelStatusArgs> LevelStatusChanged;

        event EventHandler DistocomBackEvent;

        event EventHandler DistocomP2PBackEvent;

        event EventHandler<MeasurePolarEventArgs> MeasurementFromDeviceReceived;

        //default functions
        void Connect();
        void Disconnect();
        /// <summary>
        /// The callback receives a FirmwareUpdateInfo; UpdateDisto reports start, progress, finish
        /// and errors to the IFirmwareUpdateListener it is given.
        /// </summary>
        void StartUpdateProcess(Action<FirmwareUpdateInfo> updateAvailableCallback);
        void StartReinstallProcess(Action<FirmwareUpdateInfo> reinstallAvailableCallback);
        void UpdateDisto(IFirmwareUpdateListener listner);
        void SetConnectionListener(IConnectionListener connectionListener);
        void SetErrorListener(IDistoErrorListener errorListener);
        void SetDeviceDataChangeListener(IDeviceDataChangeListener deviceDataChangeListener);
        void SetDistanceReceivedListener(IDistanceRecived distanceReceivedListener);
        void SetImuConnectionStateListener(IImuConnectionStateListener listener);
        void SetDevicePairedListener(IDevicePairedListener listener);
        void SendP2PMeasure();
        void SendVCommand();
        void SetP2PConnectionStateListener(IP2PConnectionStateListener listener);
        bool IsConnected { get; }
        bool IsYeti { get; }
        bool IsS910 { get; }
        string Id { get; }
        string Name { get; }
        string DeviceModel { get; }
        string GetModelName { get; }
        int ConnectionType { get; }
        int DeviceType { get; }
        int ConnectionState { get; }
        string[] AvailableCommands { get; }
        int AvailabilityLostCounter { get; set; }
        MeasurePolarResult MeasurePolar();


        /// <summary>
        /// A bare TurnOnLaser() call binds to the parameterless overload, because C# overload
        /// resolution prefers a candidate that needs no default arguments; the callback form is
        /// used only when an argument is passed.
        /// </summary>
        void TurnOnLaser(Action callback = null);
        void TurnOnLaser();

        void TurnOffLaser();
        void PerformLeveling();
        void GetDeviceModel(string ssid);
        void GetDistance();
        void StartConnection();
        void PauseConnection();
        bool SupportRemoteControl();
        bool SupportImu();
        bool StartImu();
        void StopImu();
        void SendBackCommand();
        /// <summary>
        /// SupportP2P and GetLevelStatus deliver their boolean answer through the Action passed to
        /// them.
        /// </summary>
        void SupportP2P(Action<bool> p2pAction);
        void StartP2P();
        void StartBaseMode();
        void GetLevelStatus(Action<bool> levelStatusAction);
    }
}
