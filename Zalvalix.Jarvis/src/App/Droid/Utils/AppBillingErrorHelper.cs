/*
 * Handles billing errors: a failed transaction retries the saved Google Play purchase, and an
 * already-consumed one removes that purchase from shared preferences.
 */
using Zalvalix.Service.InAppBilling;

namespace Zalvalix.Jarvis.App.Droid.Utils
{
    public class AppBillingErrorHelper
    {
        public static void CatchBillinError(AppBillingError error, DistoApplication application)
        {
            // A null error switches on null and matches no case, and so does every other exception
            // type, so nothing happens for them.
            switch (error?.ExceptionType)
            {
                case AppBillingExceptionEnum.TransactionFailureException:
                    application.CheckAndRetryFailedGooglePlayPurchase();
                    break;
                case AppBillingExceptionEnum.TransactionAlreadyConsumedException:
                    application.RemoveGooglePlayPurchaseDataFromSharedPref();
                    break;
            }
        }
    }
}
