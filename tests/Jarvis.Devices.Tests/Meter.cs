using System.Collections.Generic;
using CH.Alrinor.Sdk.Commands.Response;
using CH.Alrinor.Sdk.Connection;
using CH.Alrinor.Sdk.Types;
using CH.Alrinor.Sdk.Update.FirmwareUpdate.DataClasses;
using SdkDevice = CH.Alrinor.Sdk.Devices.Device;

namespace Jarvis.Devices.Tests
{
	/// <summary>The test's own meter as the SDK hands it to the wrapper (a Yeti X4 on Wi-Fi): it answers its id, name,
	/// type and state as the SDK's device does, calls the wrapper back when it connects, and counts the calls that
	/// reach it (connects, firmware update checks).</summary>
	class Meter : SdkDevice
	{
		readonly string id;
		bool connected;
		IConnectionListener listener;
		public int Connects, UpdateChecks;

		public Meter (string id) : base (Android.App.Application.Context, CH.Alrinor.Sdk.Types.ConnectionType.WifiHotspot)
		{
			this.id = id;
			ModelName = "DISTO X4";  // the SDK's field, as the meter reports it
		}

		public override string DeviceID => id;
		public override string DeviceName => "DISTO X4 " + id;
		public override string Model => "X4";
		public override CH.Alrinor.Sdk.Types.DeviceType DeviceType => CH.Alrinor.Sdk.Types.DeviceType.Yeti;
		public override CH.Alrinor.Sdk.Types.ConnectionType ConnectionType => CH.Alrinor.Sdk.Types.ConnectionType.WifiHotspot;
		public override ConnectionState GetConnectionState () => connected ? ConnectionState.Connected : ConnectionState.Disconnected;
		public override void SetConnectionListener (IConnectionListener p0) => listener = p0;
		public CH.Alrinor.Sdk.Listeners.IReceivedDataListener Listener;
		public override void SetReceiveDataListener (CH.Alrinor.Sdk.Listeners.IReceivedDataListener p0) => Listener = p0;
		public override void Connect ()
		{
			Connects++;
			connected = true;
			listener?.OnConnectionStateChanged (this, ConnectionState.Connected);
		}
		public override FirmwareUpdate AvailableFirmwareUpdate { get { UpdateChecks++; return null; } }

		protected override void AssignConnectionManager () { }
		public override void OnConnected (BaseConnectionManager p0) { }
		public override void RegisterReceivers () { }
		public override Response SendCommand (Commands p0) => null;
		public override Response SendCommand (Commands p0, IList<string> p1) => null;
		public override Response SendCommand (string p0, long p1) => null;
		protected override void SetConnectionParameters () { }
		public override string [] GetAvailableCommands () => new string [0];
		public override bool ModelValue => true;
	}
}

namespace Jarvis.Devices.Tests
{
	/// <summary>The test's own copy of the SDK's device manager: it lists the test's meter as connected while the meter is.</summary>
	class Manager : CH.Alrinor.Sdk.Devices.DeviceManager
	{
		public Meter Meter;

		public Manager () : base (System.IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer) { }

		public override IList<SdkDevice> ConnectedDevices => Meter?.GetConnectionState () == SdkDevice.ConnectionState.Connected ? new List<SdkDevice> { Meter } : new List<SdkDevice> ();
	}

	/// <summary>A packet of the Yeti's as the SDK hands it to the wrapper's data listener: IMU_P2P carries a polar
	/// measurement's angles (radians), the IMU_BASIC_MEASUREMENTS that follows its distance (m).</summary>
	class Packet : CH.Alrinor.Sdk.Commands.ReceivedData
	{
		readonly Yeti packet;

		Packet (Yeti packet) : base (System.IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer) => this.packet = packet;

		public static Packet Angles (double hz, double v) => new Packet (new Yeti ("IMU_P2P") { p2p = new P2P { hz = (float) hz, v = (float) v } });
		public static Packet Distance (double distance) => new Packet (new Yeti ("IMU_BASIC_MEASUREMENTS") { basic = new Basic { distance = (float) distance } });

		public override CH.Alrinor.Sdk.Commands.ReceivedDataPacket DataPacket => packet;

		class Yeti : CH.Alrinor.Sdk.Commands.ReceivedYetiDataPacket
		{
			readonly string id;
			public P2P p2p;
			public Basic basic;
			public Yeti (string id) : base (System.IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer) => this.id = id;
			public override string DataId => id;
			public override YetiP2P P2P => p2p;
			public override YetiBasicMeasurements BasicMeasurements => basic;
		}

		class P2P : CH.Alrinor.Sdk.Commands.ReceivedYetiDataPacket.YetiP2P
		{
			public float hz, v;
			public P2P () : base (System.IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer) { }
			public override float HzAngle => hz;
			public override float VeAngle => v;
			public override short InclinationStatus => 0;
		}

		class Basic : CH.Alrinor.Sdk.Commands.ReceivedYetiDataPacket.YetiBasicMeasurements
		{
			public float distance;
			public Basic () : base (System.IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer) { }
			public override float Distance => distance;
		}
	}
}
