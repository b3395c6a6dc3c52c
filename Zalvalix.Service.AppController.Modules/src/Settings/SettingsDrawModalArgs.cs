/*
 * Activation arguments that also carry a settable origin ActivationSender, which stays null until
 * assigned.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class SettingsDrawModalArgs : ActivationArgs
    {
        public ActivationSender OriginActivationSender { get; set; }
    }
}
