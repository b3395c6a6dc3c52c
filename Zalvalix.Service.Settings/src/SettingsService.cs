/*
 * Keeps a registry of named string settings in memory, backed by a persistence store. A setting
 * must be registered before it can be read or written, because every accessor goes through
 * GetSetting, which throws for unknown ids. Every write path does three things in order: it
 * changes the entry's Value, writes that value to persistence, and raises SettingsChanged. Typed
 * setters turn values into strings, and the typed getters parse them back. The export members read
 * fixed "user.*" keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zalvalix.DataModel.Common.Settings;
using Zalvalix.DataModel.ApplicationManagement.Settings;
using Zalvalix.DataModel.Export;

namespace Zalvalix.Service.Settings
{
    public class SettingsService : ISettingsService, IExportSettings
    {
        private readonly ISettingsPersistence _persistence;
        /// <summary>
        /// Registry keyed by setting id. Only RegisterSetting adds to it, and nothing removes
        /// entries, so ResetDefaultValues walks every setting ever registered.
        /// </summary>
        private readonly IDictionary<string, SettingEntry> _settings;
        public event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        public SettingsService(ISettingsPersistence settingsPersistence)
        {
            _persistence = settingsPersistence;
            _settings = new Dictionary<string, SettingEntry>();
        }

        /// <summary>
        /// A new SettingsContext is built on every read. It throws ArgumentException if
        /// "user.user_name" has not been registered.
        /// </summary>
        public SettingsContext Context
        {
            get
            {
                var userId = GetSettingValue("user.user_name");
                return new SettingsContext(userId);
            }
        }

        /// <summary>
        /// Returns true as soon as any one of the listed keys has a non-empty value, so one
        /// filled-in field is enough. Keys that are not registered count as empty.
        /// </summary>
        public bool UserInfoAvailable
        {
            get
            {
                foreach (var info in SettingsConstants.UserSettingsNecessary)
                {
                    if (Contains(info))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Swallows every exception from GetSettingValue, including the ones for a null or
        /// unregistered id, and reports false instead.
        /// </summary>
        private bool Contains(string info)
        {
            try
            {
                return !string.IsNullOrEmpty(GetSettingValue(info));
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A stored value takes priority over the default. For example, with default "10", a stored
        /// "25" gives Value "25", and a stored null gives "10". A duplicate id throws before
        /// persistence is touched, and subscribers are notified even at registration.
        /// </summary>
        public void RegisterSetting(string settingId, string defaultValue)
        {
            if (settingId == null) throw new ArgumentNullException(nameof(settingId));

            if (_settings.ContainsKey(settingId))
            {
                throw new ArgumentException("The setting with the name " + settingId + " is already registered.", nameof(settingId));
            }

            var setting = new SettingEntry
            {
                Id = settingId,
                DefaultValue = defaultValue
            };

            var value = _persistence.GetValue(settingId);
            if (value == null)
            {
                setting.Value = setting.DefaultValue;
            }
            else
            {
                setting.Value = value;
            }

            _settings.Add(settingId, setting);
            // Writing back means a key seen for the first time gets its default saved, so after
            // registration the store matches Value.
            _persistence.UpdateValue(setting.Id, setting.Value);
            NotifySettingsChanged(setting);
        }

        #region Getters
        public IList<SettingEntry> GetAllSettings()
        {
            return _settings.Select(p => p.Value).ToList();
        }

        public SettingEntry GetSetting(string settingId)
        {
            if (settingId == null) throw new ArgumentNullException(nameof(settingId));

            if (!_settings.ContainsKey(settingId))
            {
                throw new ArgumentException("No setting stored for the key: " + settingId, nameof(settingId));
            }
            return _settings[settingId];
        }

        public string GetSettingValue(string settingId)
        {
            var setting = GetSetting(settingId);
            return setting.Value;
        }

        /// <summary>
        /// Only an exact, case-sensitive "True" counts as true: "true" or "1" return false. The
        /// bool setter writes "True" or "False" through ToString, so its values round-trip.
        /// </summary>
        public bool GetSettingBoolValue(string settingId)
        {
            var value = GetSetting(settingId).Value;
            if (value != null && value.Equals(bool.TrueString))
            {
                return true;
            }
            return false;
        }

        public DateTime GetSettingDateTimeValue(string settingId)
        {
            var value = GetSetting(settingId).Value;
            DateTime dt;
            // TryParse uses the current culture, so a string written under one culture may not
            // parse under another. A null value simply fails to parse.
            if (DateTime.TryParse(value, out dt))
            {
                return dt;
            }
            // if unable to parse the string into DateTime, default to DateTime.MinValue
            return new DateTime();
        }
        #endregion

        #region Setters
        public void SetSettingValue(string settingId, string value)
        {
            var setting = GetSetting(settingId);
            setting.Value = value;
            _persistence.UpdateValue(setting.Id, setting.Value);
            NotifySettingsChanged(setting);
        }

        /// <summary>
        /// Invariant culture keeps the decimal separator a dot, so 1.5 is stored as "1.5" whatever
        /// the machine's culture.
        /// </summary>
        public void SetSettingValue(string settingId, double value)
        {
            var setting = GetSetting(settingId);
            setting.Value = value.ToString(CultureInfo.InvariantCulture);
            _persistence.UpdateValue(setting.Id, setting.Value);
            NotifySettingsChanged(setting);
        }

        public void SetSettingValue(string settingId, int value)
        {
            var setting = GetSetting(settingId);
            setting.Value = value.ToString();
            _persistence.UpdateValue(setting.Id, setting.Value);
            NotifySettingsChanged(setting);
        }

        public void SetSettingValue(string settingId, bool value)
        {
            var setting = GetSetting(settingId);
            setting.Value = value.ToString();
            _persistence.UpdateValue(setting.Id, setting.Value);
            NotifySettingsChanged(setting);
        }

        public void SetSettingValue(string settingId, DateTime value)
        {
            var setting = GetSetting(settingId);
            // "O" is the round-trip ISO 8601 format, which keeps full tick precision and the
            // DateTimeKind marker.
            setting.Value = value.ToString("O");
            _persistence.UpdateValue(setting.Id, setting.Value);
            NotifySettingsChanged(setting);
        }

        /// <summary>
        /// Clearing the store first drops any persisted keys that are not registered here. Each
        /// registered setting is then rewritten with its default and raises its own event.
        /// </summary>
        public void ResetDefaultValues()
        {
            _persistence.DeleteAll();

            foreach (var p in _settings)
            {
                p.Value.Value = p.Value.DefaultValue;
                _persistence.UpdateValue(p.Value.Id, p.Value.Value);
                NotifySettingsChanged(p.Value);
            }
        }
        #endregion

        private void NotifySettingsChanged(SettingEntry setting)
        {
            // With no subscribers this does nothing. Handlers run synchronously, so an exception
            // thrown by one reaches the setter's caller after persistence has already been
            // updated.
            SettingsChanged?.Invoke(this, new SettingsChangedEventArgs(setting));
        }

        // IExportSettings
        public string UserName => GetSettingValue("user.user_name");
        public string UserEmail => GetSettingValue("user.user_email");
        public string UserCompanyName => GetSettingValue("user.company_name");
        public string UserCompanyAddress => GetSettingValue("user.company_address");
        public string UserPosition => GetSettingValue("user.user_position");
        public string UserCompanyLogo => GetSettingValue("user.company_logo");
        public string UserToMeta(string key) =>
            SettingsConstants.UserToMeta[key];
        /// <summary>
        /// These literals repeat the keys read by the properties above, so the two sets must be
        /// changed together.
        /// </summary>
        public string UserNameConstant => "user.user_name";
        public string UserEmailConstant => "user.user_email";
        public string UserCompanyNameConstant => "user.company_name";
        public string UserCompanyAddressConstant => "user.company_address";
        public string UserPositionConstant => "user.user_position";
        /// <summary>
        /// Goes through Context, so a fresh SettingsContext is built from "user.user_name" on each
        /// access.
        /// </summary>
        public string ContextUserName => Context.UserName;
    }
}
