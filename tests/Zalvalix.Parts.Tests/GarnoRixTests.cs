/*
 * Tests the command handler's handling of data pushed by the device SDK. Meter overrides the
 * device members the handler may call with no-ops. Data, Yeti, Angles and Basic are SDK packet
 * types built on a zero handle without a Java object; their overrides supply fixed values. The
 * packets are fed in order, and the test checks which of them produce a measurement.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using CH.Alrinor.Sdk.Commands;
using CH.Alrinor.Sdk.Connection;
using CH.Alrinor.Sdk.Devices;
using Zalvalix.DataModel.GarnoRix;
using Zalvalix.GarnoRix.Wrapper;
using Commands = CH.Alrinor.Sdk.Types.Commands;
using Response = CH.Alrinor.Sdk.Commands.Response.Response;

namespace Zalvalix.Parts.Tests
{
    /// <summary>The SDK's side: a meter that answers nothing, and the packets it hands to its data listener.</summary>
    public class GarnoRixTests
    {
        class Meter : Device
        {
            /// <summary>
            /// Both base arguments are null, which is why every member the handler might call is
            /// overridden as a no-op.
            /// </summary>
            public Meter() : base(null, null) { }
            protected override void AssignConnectionManager() { }
            public override void Connect() { }
            public override void OnConnected(BaseConnectionManager p0) { }
            public override void RegisterReceivers() { }
            public override Response SendCommand(Commands p0) => null;
            public override Response SendCommand(Commands p0, IList<string> p1) => null;
            public override Response SendCommand(string p0, long p1) => null;
            protected override void SetConnectionParameters() { }
            public override string[] GetAvailableCommands() => new string[0];
            public override bool ModelValue => false;
        }

        class Data : ReceivedData
        {
            readonly ReceivedDataPacket _packet;
            /// <summary>
            /// DoNotTransfer with a zero handle means no Java object is owned, so only the
            /// overrides supply values.
            /// </summary>
            public Data(ReceivedDataPacket packet) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { _packet = packet; }
            public override ReceivedDataPacket DataPacket => _packet;
        }

        class Yeti : ReceivedYetiDataPacket
        {
            readonly string _id;
            public Yeti(string id) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { _id = id; }
            public override string DataId => _id;
            /// <summary>
            /// Each read returns fresh angle and distance objects with fixed values.
            /// </summary>
            public override YetiP2P P2P => new Angles();
            public override YetiBasicMeasurements BasicMeasurements => new Basic();
        }

        class Angles : ReceivedYetiDataPacket.YetiP2P
        {
            public Angles() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
            public override float HzAngle => 1.25f;
            public override float VeAngle => 0.5f;
        }

        class Basic : ReceivedYetiDataPacket.YetiBasicMeasurements
        {
            public Basic() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) { }
            public override float Distance => 3.5f;
        }

        [Fact]
        public void YetiP2PAnglesAndTheNextDistanceMakeOneMeasurement()
        {
            var handler = new CommandHandler(new Meter());
            var seen = new List<MeasurePolarEventArgs>();
            handler.MeasurementFromDeviceReceived += (s, e) => seen.Add(e);

            // The P2P packet only supplies angles, and no measurement is expected from it alone.
            handler.OnAsyncDataReceived(new Data(new Yeti("IMU_P2P")));
            handler.OnAsyncDataReceived(new Data(new Yeti("IMU_BASIC_MEASUREMENTS")));
            // The second distance packet has no new angles before it, so it must not produce
            // another measurement.
            handler.OnAsyncDataReceived(new Data(new Yeti("IMU_BASIC_MEASUREMENTS")));

            var result = Assert.Single(seen).MeasurePolarResult;
            // 3.5, 1.25 and 0.5 are exact in binary, so the float values compare exactly with
            // these doubles.
            Assert.Equal((3.5, 1.25, 0.5), (result.Dist, result.Hz, result.V));
        }
    }
}
