/*
 * Routes billing log calls to a logger passed to the constructor: requests, responses and
 * exceptions are written at Debug level, while general messages go out at Info level.
 */
using System;
using Zalvalix.Service.InAppBilling;
using Zalvatia.Framework.Logging;

namespace Zalvalix.Jarvis.Shared.Utility;

public class AppBillingLogger : IAppBillingLogger
{
    private ILogger _logger;

    public AppBillingLogger(ILogger logger)
    {
        _logger = logger;
    }

    public void LogRequest(string request)
    {
        _logger.Debug(request);
    }

    public void LogResponse(string response)
    {
        _logger.Debug(response);
    }

    public void LogException(Exception ex)
    {
        _logger.Debug(ex);
    }

    public void LogMessage(string message)
    {
        _logger.Info(message);
    }
}
