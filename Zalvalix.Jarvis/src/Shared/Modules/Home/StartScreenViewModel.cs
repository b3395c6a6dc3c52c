using Zalvalix.Jarvis.Shared.Modules.Home;
using Zalvalix.Service.InAppBilling.Models;

namespace Zalvalix.Jarvis.App.Droid.Modules.Home.StartScreens
{
  /// <summary>
  /// View model of the first-start onboarding pages. It also asks the billing service for the
  /// account state, so that skipping the pages leads to the subscription message when the
  /// subscription is on hold or paused.
  /// </summary>
  public class StartScreenViewModel : StartScreenViewModelBase
  {
    /// <summary>
    /// True when the billing service's last home data said the account is on hold or paused.
    /// </summary>
    public bool ShouldShowSubscriptionScreen { get; private set; }

    public void PingForHomeData()
    {
      if (ConfigData.IsPurchaseVisible && InAppBillingService != null)
      {
        // Asynchronous: the answer arrives in OnHomeDataReceived.
        InAppBillingService.PingForHomeData(OnHomeDataReceived, null, GetReceiptId(), false);
      }
    }

    private void OnHomeDataReceived(HomeData data)
    {
      ShouldShowSubscriptionScreen = data != null && (data.AccountHold || data.AccountPaused);
    }

    /// <summary>
    /// Page n (from 0) shows the drawable ic_start_screen_(n+1), matching the dots ic_start_dots_(n+1).
    /// </summary>
    protected override int GetImageResourceStartScreen(int position)
    {
      return GetImageId("ic_start_screen_" + (position + 1));
    }
  }

}
