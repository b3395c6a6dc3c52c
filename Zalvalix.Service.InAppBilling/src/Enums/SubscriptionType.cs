/*
 * Subscription kind of a purchased item: lite or unlimited.
 */
namespace Zalvalix.Service.InAppBilling.Enums
{
    public enum SubscriptionType
    {
        lite,
        unlimited,
    }
}
