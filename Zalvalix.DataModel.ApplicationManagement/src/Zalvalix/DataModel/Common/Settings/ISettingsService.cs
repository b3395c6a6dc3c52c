using System;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using System.Collections.Generic;

namespace Zalvalix.DataModel.Common.Settings
{
    /// <summary>
    /// Typed access to registered settings with their default values; raises SettingsChanged.
    /// </summary>
    public interface ISettingsService
    {
        event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        /// <summary>
        /// Gets the currentContext of the User
        /// </summary>
        SettingsContext Context { get; }

        bool UserInfoAvailable { get; }

        /// <summary>
        ///     Registers the settings and the default values.
        /// </summary>
        /// <param name="settingId">The id of the setting.</param>
        /// <param name="defaultValue">The default value.</param>
        void RegisterSetting(string settingId, String defaultValue);

        /// <summary>
        ///     Gets all settings.
        /// </summary>
        /// <returns></returns>
        IList<SettingEntry> GetAllSettings();

        /// <summary>
        ///     Gets the setting.
        /// </summary>
        /// <param name="settingId">The setting id.</param>
        /// <returns></returns>
        /// <exception cref="DistoException">Setting {0} is not registered yet.  Call ISettingsService.RegisterSetting</exception>
        SettingEntry GetSetting(string settingId);

        /// <summary>
        /// Like GetSetting, this expects the setting to be registered first.
        /// </summary>
        string GetSettingValue(string settingId);

        bool GetSettingBoolValue(string settingId);

        /// <summary>
        /// The overloads for each type all store the value as a string through the persistence.
        /// </summary>
        void SetSettingValue(string settingId, string value);

        void SetSettingValue(string settingId, double value);

        void SetSettingValue(string settingId, int value);

        void SetSettingValue(string settingId, bool value);

        /// <summary>
        /// Puts every registered setting back to its registered default value.
        /// </summary>
        void ResetDefaultValues();

        void SetSettingValue(string settingId, DateTime value);

        DateTime GetSettingDateTimeValue(string settingId);
    }
}
