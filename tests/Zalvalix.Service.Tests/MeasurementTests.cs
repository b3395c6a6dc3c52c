/*
 * Checks two measurement builders. AreaContainerBuilder completes after a length and a width and
 * then yields circumference and area. ImuSketchMeasurement chains readings to their predecessors,
 * snaps wall angles and treats a steeply tilted reading as a height. The area builder gets its
 * text localization from a SettingsService over a TestIo folder with the language registered
 * first.
 */
using System;
using Zalvalix.Core.DistoMath;
using Zalvalix.DataModel.ApplicationManagement.DistoCoreServices;
using Zalvalix.Service.Disto.Builder;
using Zalvalix.Service.Imu;
using Zalvalix.Service.Localization;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.Settings;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.Tests
{
    public class MeasurementTests
    {
        /// <summary>
        /// Multiplying degrees by Deg converts them to radians.
        /// </summary>
        private const double Deg = Math.PI / 180;

        private static DistoCoreEdmMeasurement Edm(double distance, Quaternion imu = null) =>
            new DistoCoreEdmMeasurement { Distance = distance, ImuData = imu };

        [Fact]
        public void AreaBuilderGivesCircumferenceAndAreaOnceLengthAndWidthAreMeasured()
        {
            var settings = new SettingsService(new SettingsPersistence(TestIo.Create<ISystemIo>(TestIo.NewRoot())));
            settings.RegisterSetting("language", "en");
            var builder = new AreaContainerBuilder(new TextLocalization(settings));

            builder.AddMeasurement(Edm(4), null, 0, 0);
            Assert.False(builder.IsCompleted);
            // The width is negative, yet the expected results use its size: 2 × (4 + 3) = 14 and 4
            // × 3 = 12.
            builder.AddMeasurement(Edm(-3), null, 0, 0);

            Assert.True(builder.IsCompleted);
            Assert.Equal(14, builder.Container.Results[0].Value);
            Assert.Equal(12, builder.Container.Results[1].Value);
            // Once the builder is complete, it rejects a further measurement.
            Assert.Throws<InvalidOperationException>(() => builder.AddMeasurement(Edm(1), null, 0, 0));
        }

        [Fact]
        public void SteepImuReadingIsAHeightAndWallAnglesSnapToFortyFiveDegrees()
        {
            // The identity quaternion means no rotation, and this reading has no predecessor.
            var first = new ImuSketchMeasurement(Edm(4, new Quaternion(1, 0, 0, 0)), null, 0);
            // A turn of 86° about Z is expected to snap to 90°.
            var second = new ImuSketchMeasurement(Edm(3, Quaternion.GetRotatedZQuaternion(86 * Deg)), first, 0);
            // (cos 40°, 0, sin 40°, 0) is a rotation of 80° about Y, since quaternions hold the
            // half angle. The height is then 3 × sin 80° ≈ 2.954.
            var height = new ImuSketchMeasurement(Edm(3, new Quaternion(Math.Cos(40 * Deg), 0, Math.Sin(40 * Deg), 0)), second, 0);

            Assert.True(first.IsLine);
            // With no previous reading there is no angle to give.
            Assert.True(double.IsNaN(first.AngleToPrevious));
            Assert.Equal(90 * Deg, second.SnappedAngleToPrevious, 9);
            Assert.True(height.IsHeight);
            Assert.Equal(3 * Math.Sin(80 * Deg), height.GetHeight(), 9);
        }
    }
}
