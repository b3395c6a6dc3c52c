namespace Zalvalix.DataModel.Common.Settings
{
    /// <summary>
    /// One registered setting: its id, the value it falls back to and its current value, all kept
    /// as strings.
    /// </summary>
    public class SettingEntry
    {
        public string Id { get; set; }

        public string DefaultValue { get; set; }

        public string Value { get; set; }
    }
}
