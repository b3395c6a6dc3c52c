/*
 * Activation argument type with no members; only its type distinguishes it.
 */
namespace Zalvalix.DataModel.ApplicationManagement.ApplicationData
{
    public class BackPressActivationArgs : ActivationArgs
    {
    }
}
