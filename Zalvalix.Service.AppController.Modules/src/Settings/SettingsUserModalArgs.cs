/*
 * Activation arguments for the user settings page that can carry an Action; nothing in this class
 * ever invokes it.
 */
using System;
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.Settings
{
    public class SettingsUserModalArgs : ActivationArgs
    {
        private Action _actionAfterReturn;

        public Action ActionAfterReturn
        {
            get => _actionAfterReturn;
            set => _actionAfterReturn = value;
        }
    }
}
