namespace Zalvalix.DataModel.ApplicationManagement.Settings
{
    /// <summary>
    /// The current user as the settings know it.
    /// </summary>
    public class SettingsContext
    {
        public SettingsContext(string userName)
        {
            UserName = userName;
        }

        public string UserName { get; }
    }
}
