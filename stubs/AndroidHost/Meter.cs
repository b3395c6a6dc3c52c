// Stand-in for the laser distance meter the app measures with (a DISTO X4: a Yeti device on Bluetooth LE with a motion
// sensor) and for the Java side of its SDK (ch.alrinor.sdk, bound by CH.Alrinor.Sdk) that talks to it on a phone: the SDK's device
// manager, the object DeviceManager.getInstance answers, which reports the meter to the search's found-device listener
// while the meter is on and lists it as connected while it is; the meter as the SDK hands it to the wrapper (Zalvalix.GarnoRix.Wrapper): its
// id, name and model, its connection, its answers to the wrapper's commands (the motion sensor's start); and the data
// packets it sends to the SDK's data listener as the user measures. The host's `meter` commands play the user's hand
// on the meter (see Program.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.Runtime;
using AndroidStandIn;
using CH.Alrinor.Sdk.Commands;
using CH.Alrinor.Sdk.Commands.Response;
using CH.Alrinor.Sdk.Connection;
using CH.Alrinor.Sdk.Listeners;
using CH.Alrinor.Sdk.Types;
using Java.Interop;
using SdkDevice = CH.Alrinor.Sdk.Devices.Device;

namespace AndroidHost
{
	/// <summary>The meter: on while the host says so, connected while the app keeps it connected.</summary>
	public class Meter : SdkDevice
	{
		static Manager manager;
		static Meter current;
		static readonly Dictionary<string, Meter> meters = new Dictionary<string, Meter> ();  // by serial: a meter switched on again is the same device

		readonly string id;
		bool connected;
		IConnectionListener listener;
		IReceivedDataListener dataListener;

		Meter (string id) : base (Android.App.Application.Context, CH.Alrinor.Sdk.Types.ConnectionType.Ble)
		{
			this.id = id;
			ModelName = "DISTO X4";  // the SDK's field, as the meter reports it
		}

		/// <summary>Sets the SDK's device manager up before the app asks for it (DeviceManager.getInstance).</summary>
		public static void Install () => manager ??= new Manager ();

		/// <summary>The host's `meter ...` command (the words after "meter"); answers what went wrong, or null.</summary>
		public static string Command (string line)
		{
			var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			var numbers = new double [words.Length];
			for (int i = 1; i < words.Length; i++)
				if (!double.TryParse (words [i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers [i]))
					return "not a number: " + words [i];
			if (current == null && words.Length > 0 && words [0] != "on" && words [0] != "off")
				return "the meter is off";
			switch (words.Length > 0 ? words [0] : "") {
			case "on" when words.Length <= 2:
				current?.Switch (false);
				var serial = words.Length == 2 ? words [1] : "1234567";
				current = meters.TryGetValue (serial, out var meter) ? meter : meters [serial] = new Meter (serial);
				manager.Report ();
				return null;
			case "off" when words.Length == 1:
				current?.Switch (false);
				current = null;
				return null;
			case "distance" when words.Length == 2:
				return current.Send (Packet.Distance (numbers [1]));
			case "p2p" when words.Length == 4:
				return current.Send (Packet.Angles (numbers [1] * Math.PI / 180, numbers [2] * Math.PI / 180)) ?? current.Send (Packet.Distance (numbers [3]));
			case "orientation" when words.Length == 2:
				return current.Send (Packet.Orientation (numbers [1] * Math.PI / 180));
			}
			return "meter on [SERIAL], meter off, meter distance M, meter p2p HZ V M, meter orientation YAW";
		}

		/// <summary>A packet to the SDK's data listener, as the meter sends it when the user measures.</summary>
		string Send (ReceivedData packet)
		{
			if (!connected || dataListener == null)
				return "the meter is not connected";
			dataListener.OnAsyncDataReceived (packet);
			return null;
		}

		void Switch (bool on)
		{
			if (connected == on)
				return;
			connected = on;
			listener?.OnConnectionStateChanged (this, on ? ConnectionState.Connected : ConnectionState.Disconnected);
		}

		public override string DeviceID => id;
		public override string DeviceName => "DISTO X4 " + id;
		public override string Model => "X4-1";  // as the SDK reports an X4
		public override CH.Alrinor.Sdk.Types.DeviceType DeviceType => CH.Alrinor.Sdk.Types.DeviceType.Yeti;
		public override CH.Alrinor.Sdk.Types.ConnectionType ConnectionType => CH.Alrinor.Sdk.Types.ConnectionType.Ble;
		public override ConnectionState GetConnectionState () => connected ? ConnectionState.Connected : ConnectionState.Disconnected;
		public override void SetConnectionListener (IConnectionListener p0) => listener = p0;
		public override void SetReceiveDataListener (IReceivedDataListener p0) => dataListener = p0;
		public override void Connect () => Switch (this == current);
		public override void Disconnect () => Switch (false);
		public override void StartBTConnection (IBTConnectionCallback p0) => p0?.OnFinished ();

		/// <summary>The wrapper's text commands, answered as a Yeti with no DISTOcom adapter does: the motion sensor's and
		/// P2P's start and the other events are acknowledged, the adapter reads as not there, the meter as levelled.</summary>
		public override Response SendCustomCommand (string p0, long p1)
			=> Reply (p0 == "getDiscoStatus" ? "getDiscoStatus: 2" : p0 == "getLevelStatus" ? "getLevelStatus: 1" : p0.StartsWith ("raiseEvent") ? "raiseEvent: !" : p0);

		/// <summary>The SDK's plain answer: the text the meter sent back, and the same as a DISTOcom packet.</summary>
		static ResponsePlain Reply (string text)
		{
			var response = new ResponsePlain (null);
			var fields = new JniPeerMembers ("ch/alrinor/sdk/commands/response/ResponsePlain", typeof (ResponsePlain)).InstanceFields;
			fields.SetValue ("receivedDataString.Ljava/lang/String;", response, new JniObjectReference (HandleTable.NewLocal (text + "\r\n")));
			fields.SetValue ("receivedData.Ljava/util/List;", response, new JavaList<ReceivedData> { Packet.Transmit (text) });
			return response;
		}

		protected override void AssignConnectionManager () { }
		public override void OnConnected (BaseConnectionManager p0) { }
		public override void RegisterReceivers () { }
		public override Response SendCommand (Commands p0) => null;
		public override Response SendCommand (Commands p0, IList<string> p1) => null;
		public override Response SendCommand (string p0, long p1) => null;
		protected override void SetConnectionParameters () { }
		public override string [] GetAvailableCommands () => new string [0];
		public override bool ModelValue => true;

		/// <summary>The SDK's device manager: it finds the meter while it is on and lists it while it is connected.</summary>
		class Manager : CH.Alrinor.Sdk.Devices.DeviceManager
		{
			IFoundAvailableDeviceListener found;
			bool searching;

			/// <summary>On the handle the JNI stand-in answers for DeviceManager.getInstance.</summary>
			public Manager () : base (HandleTable.Pinned ("ch/alrinor/sdk/Devices/DeviceManager.instance"), JniHandleOwnership.DoNotTransfer) { }

			public override void SetFoundAvailableDeviceListener (IFoundAvailableDeviceListener p0) => found = p0;
			public override void FindAvailableDevices (Android.Content.Context p0)
			{
				searching = true;
				if (current != null)
					found?.OnAvailableDeviceFound (current);
			}
			public override void StopFindingDevices () => searching = false;
			public override IList<SdkDevice> ConnectedDevices => current?.connected == true ? new List<SdkDevice> { current } : new List<SdkDevice> ();

			/// <summary>A meter switched on while the app searches is found at once.</summary>
			public void Report ()
			{
				if (searching)
					Task.Run (() => FindAvailableDevices (null));
			}
		}

		/// <summary>A packet of the Yeti's as the SDK hands it to the data listener: IMU_P2P carries a polar measurement's
		/// angles (radians), IMU_BASIC_MEASUREMENTS a distance (m), IMU_QUATERNION the motion sensor's orientation,
		/// IMU_DISTOCOM_TRANSMIT an answer to a command.</summary>
		class Packet : ReceivedData
		{
			readonly Yeti packet;

			Packet (Yeti packet) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) => this.packet = packet;

			public static Packet Angles (double hz, double v) => new Packet (new Yeti ("IMU_P2P") { p2p = new P2P { hz = (float) hz, v = (float) v } });
			public static Packet Distance (double distance) => new Packet (new Yeti ("IMU_BASIC_MEASUREMENTS") { basic = new Basic { distance = (float) distance } });
			public static Packet Transmit (string message) => new Packet (new Yeti ("IMU_DISTOCOM_TRANSMIT") { message = message });
			/// <summary>Turned by yaw radians about the vertical axis.</summary>
			public static Packet Orientation (double yaw) => new Packet (new Yeti ("IMU_QUATERNION") { quaternion = new Rotation { w = (float) Math.Cos (yaw / 2), z = (float) Math.Sin (yaw / 2) } });

			public override ReceivedDataPacket DataPacket => packet;

			class Yeti : ReceivedYetiDataPacket
			{
				readonly string id;
				public P2P p2p;
				public Basic basic;
				public Rotation quaternion;
				public string message;
				public Yeti (string id) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) => this.id = id;
				public override string DataId => id;
				public override YetiP2P P2P => p2p;
				public override YetiBasicMeasurements BasicMeasurements => basic;
				public override YetiQuaternion Quaternion => quaternion;
				public override string DistocomReceivedMessage => message;
			}

			class P2P : ReceivedYetiDataPacket.YetiP2P
			{
				public float hz, v;
				public P2P () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
				public override float HzAngle => hz;
				public override float VeAngle => v;
				public override short InclinationStatus => 0;
			}

			class Basic : ReceivedYetiDataPacket.YetiBasicMeasurements
			{
				public float distance;
				public Basic () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
				public override float Distance => distance;
			}

			class Rotation : ReceivedYetiDataPacket.YetiQuaternion
			{
				public float w, z;
				public Rotation () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
				public override float Quaternion_W => w;
				public override float Quaternion_Z => z;
			}
		}
	}
}
