/*
 * Checks SettingsService and NumberLocalization. A setting value survives a restart through
 * SettingsPersistence, a reset raises one change event per setting and persists the default, and
 * an unknown or doubly registered id raises ArgumentException. Lengths are formatted in metres,
 * then in feet, inches and sixteenths once the unit setting changes.
 */
using System;
using System.Collections.Generic;
using Zalvalix.DataModel.Localization;
using Zalvalix.Service.Localization;
using Zalvalix.Service.Persistence;
using Zalvalix.Service.Settings;
using Zalvatia.Framework.Common.Wrappers;

namespace Zalvalix.Service.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Registration is repeated on every start because a new service knows only the settings
        /// registered on it. The stored value then overrides the "False" default.
        /// </summary>
        private static SettingsService Start(ISystemIo io)
        {
            var settings = new SettingsService(new SettingsPersistence(io));
            settings.RegisterSetting("device_auto_connect", bool.FalseString);
            return settings;
        }

        [Fact]
        public void SettingIsKeptInSettingsXmlAcrossRestartAndResetsToItsDefault()
        {
            var io = TestIo.Create<ISystemIo>(TestIo.NewRoot());
            // A bool is passed, and the restarted service reads it back as a bool.
            Start(io).SetSettingValue("device_auto_connect", true);

            var restarted = Start(io);
            Assert.True(restarted.GetSettingBoolValue("device_auto_connect"));

            var changed = new List<string>();
            // Each change is recorded as "id=value".
            restarted.SettingsChanged += (s, e) => changed.Add(e.Setting.Id + "=" + e.Setting.Value);
            restarted.ResetDefaultValues();
            // Exactly one event is expected, carrying the default value.
            Assert.Equal(new[] { "device_auto_connect=False" }, changed);
            Assert.False(Start(io).GetSettingBoolValue("device_auto_connect"));
        }

        [Fact]
        public void UnregisteredOrTwiceRegisteredSettingThrows()
        {
            var settings = Start(TestIo.Create<ISystemIo>(TestIo.NewRoot()));
            Assert.Throws<ArgumentException>(() => settings.GetSettingValue("unit.length"));
            Assert.Throws<ArgumentException>(() => settings.SetSettingValue("unit.length", "Meter"));
            // Registering an id a second time throws, even with a different default.
            Assert.Throws<ArgumentException>(() => settings.RegisterSetting("device_auto_connect", bool.TrueString));
        }

        [Fact]
        public void LengthIsFormattedInMetresThenInFeetAndInchesWhenTheUnitSettingChanges()
        {
            var settings = Start(TestIo.Create<ISystemIo>(TestIo.NewRoot()));
            // The unit settings must be registered before NumberLocalization reads them, and "0"
            // selects metres here.
            foreach (var id in new[] { "unit.length", "unit.area", "unit.volume", "unit.angle" })
                settings.RegisterSetting(id, "0");
            var numbers = new NumberLocalization(settings);

            // Metres are shown with three decimals and a unit suffix.
            Assert.Equal("2.500 m", numbers.GetText(2.5, MeasureType.Length));
            // NaN is shown as a dash placeholder instead of a number.
            Assert.Equal("-.--- m", numbers.GetText(double.NaN, MeasureType.Length));

            settings.SetSettingValue("unit.length", LengthUnit.FractionalFeet16.ToString());
            // 2.5 m is 98.425 in, which is 8 ft 2.425 in. Then 0.425 × 16 = 6.8, which rounds to
            // 7/16.
            Assert.Equal("8'02\"7/16", numbers.GetText(2.5, MeasureType.Length));
            // Localizing and then delocalizing gives back the metre value to nine digits.
            Assert.Equal(2.5, numbers.GetDelocalizedValue(numbers.GetLocalizedValue(2.5, MeasureType.Length), MeasureType.Length), 9);
        }
    }
}
