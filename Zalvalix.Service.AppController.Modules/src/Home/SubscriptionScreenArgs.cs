/*
 * Activation args that mark arrival from the subscription screen.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Service.AppController.Modules.Home
{
    public class SubscriptionScreenArgs : ActivationArgs
    {
    }
}
