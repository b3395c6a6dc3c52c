using System;
using Zalvalix.DataModel.Common.Settings;

namespace Zalvalix.DataModel.ApplicationManagement.Settings
{
    /// <summary>
    /// Carries the setting that was registered or changed.
    /// </summary>
    public class SettingsChangedEventArgs : EventArgs
    {
        public SettingsChangedEventArgs(SettingEntry setting)
        {
            Setting = setting;
        }

        public SettingEntry Setting { get; }
    }
}
