/*
 * Tests how the leveling controller steps through its states from orientation updates. The fake
 * sensor stores the tracking callback that StartLeveling passes to it, so the test can push
 * orientations by hand. It also counts measurements of position 1.
 */
using System;
using System.Threading;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Service.P2P;

namespace Zalvalix.Parts.Tests
{
    public class LevelingTests
    {
        /// <summary>
        /// Sets only the horizontal angle and the longitudinal tilt, and leaves the rest at
        /// defaults.
        /// </summary>
        static FtaOrientation At(double hz, double tilt)
        {
            var o = new FtaOrientation();
            o.Angles.Hz = hz;
            o.Inclination.Longitudinal = tilt;
            return o;
        }

        [Fact]
        public void PositionOneIsMeasuredAfterTheFtaHeldStillForASecondThenAQuarterTurnIsAsked()
        {
            Action<FtaOrientation> update = null;
            int measured = 0;
            var sensor = Fake.Of<IDistoSensor>(("GetFtaConnectionState", _ => EFtaConnectionStates.DeviceOnAndCommanded),
                ("StartFtaOrientationTracking", a => update = (Action<FtaOrientation>)a[0]),
                ("MeasureFtaPosition1", _ => Interlocked.Increment(ref measured)));
            var controller = new ArgosLevelingController(sensor);
            var waiting2 = new ManualResetEventSlim();
            controller.StateChanged += (s, e) => { if (controller.State == ELevelingControllerState.WaitingForPosition2) waiting2.Set(); };

            controller.StartLeveling();
            update(At(0.2, 0.001));
            update(At(0.2, 0.001));
            // Updates in quick succession, even with the device still, do not yet trigger a
            // measurement.
            Assert.Equal(ELevelingControllerState.WaitingForPosition1, controller.State);
            Thread.Sleep(1100);
            // More than a second after the first still reading, this update leads to measuring
            // position 1.
            update(At(0.2, 0.001));

            Assert.True(waiting2.Wait(5000));
            Assert.Equal(1, measured);
            update(At(0.2, 0.001));
            // With the same horizontal angle as position 1, there is no turn yet, so the rotation
            // is out of range.
            Assert.False(controller.IsRotationInRange);
            // Adding π/2 is a quarter turn, which brings the rotation into range.
            update(At(0.2 + Math.PI / 2, 0.001));
            Assert.True(controller.IsRotationInRange);
        }
    }
}
