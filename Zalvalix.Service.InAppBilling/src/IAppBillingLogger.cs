using System;

namespace Zalvalix.Service.InAppBilling
{
    /// <summary>
    /// Receives the billing traffic for logging.
    /// </summary>
    public interface IAppBillingLogger
    {
        void LogRequest(string request);
        void LogResponse(string response);
        void LogException(Exception ex);
        void LogMessage(string message);
    }
}
