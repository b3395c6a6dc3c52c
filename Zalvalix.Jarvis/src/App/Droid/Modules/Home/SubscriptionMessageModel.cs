/*
 * Page model for the subscription message page; it adds nothing to PageModel.
 */
using Zalvalix.DataModel.ApplicationManagement.ApplicationData;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    internal class SubscriptionMessageModel : PageModel
    {
        public SubscriptionMessageModel()
        {
        }
    }
}
