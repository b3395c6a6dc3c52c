namespace Zalvalix.Service.InAppBilling
{
    /// <summary>
    /// Kind of a billing failure handed to the error callbacks in an AppBillingError.
    /// </summary>
    public enum AppBillingExceptionEnum
    {
        TransactionFailureException,
        TransactionAlreadyConsumedException,
    }
}
