/*
 * Activation argument type with no members; Empty is one shared instance.
 */
namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class HomeActivationArgs : ActivationArgs
    {
        public static readonly HomeActivationArgs Empty = new HomeActivationArgs();
    }
}
