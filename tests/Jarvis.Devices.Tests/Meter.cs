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

		public Meter (string id) : base (Android.App.Application.Context, CH.Alrinor.Sdk.Types.ConnectionType.WifiHotspot) => this.id = id;

		public override string DeviceID => id;
		public override string DeviceName => "DISTO X4 " + id;
		public override string Model => "X4";
		public override CH.Alrinor.Sdk.Types.DeviceType DeviceType => CH.Alrinor.Sdk.Types.DeviceType.Yeti;
		public override CH.Alrinor.Sdk.Types.ConnectionType ConnectionType => CH.Alrinor.Sdk.Types.ConnectionType.WifiHotspot;
		public override ConnectionState GetConnectionState () => connected ? ConnectionState.Connected : ConnectionState.Disconnected;
		public override void SetConnectionListener (IConnectionListener p0) => listener = p0;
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
