/*
 * Stores settings as string values keyed by a setting id, with an operation that deletes all of
 * them.
 */
using System;

namespace Zalvalix.DataModel.Common.Settings
{
    public interface ISettingsPersistence
    {
        string GetValue(String settingId);

        void UpdateValue(String settingId, String value);

        void DeleteAll();
    }
}
