/*
 * Page view model whose service property exposes the base InAppBillingService to the fragment.
 */
using Zalvalix.Jarvis.App.Droid.Base.ViewModels;
using Zalvalix.Service.InAppBilling;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home
{
    internal class SubscriptionMessageViewModel : PageViewModel<SubscriptionMessageModel>
    {
        public IInAppBillingService service { get { return InAppBillingService; } }
    }
}
