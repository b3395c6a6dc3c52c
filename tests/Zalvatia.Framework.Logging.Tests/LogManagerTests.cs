/*
 * Checks the static LogManager. With no provider it hands out DebugLogger instances. Once a
 * provider is set, it returns that provider's loggers and calls Configure exactly once, on first
 * use rather than on assignment.
 */
using System;
using Zalvatia.Framework.Logging;

public class LogManagerTests
{
    class Provider : ILoggerProvider
    {
        public int Configured;
        public readonly ILogger Logger = new DebugLogger();
        /// <summary>
        /// Counts Configure calls so the test can tell when and how often configuration happens.
        /// </summary>
        public void Configure() => Configured++;
        public ILogger GetLogger(string loggerName) => Logger;
        public ILogger GetLogger(Type type) => Logger;
        public string ReadLogFileContent(int maxSize) => "";
    }

    [Fact]
    public void WithoutProviderLoggersDiscard_ProviderIsConfiguredOnceOnFirstUse()
    {
        // The provider is static state, so it is reset before the test relies on the no-provider
        // case.
        LogManager.LoggerProvider = null;
        Assert.IsType<DebugLogger>(LogManager.GetLogger("a"));

        var provider = new Provider();
        LogManager.LoggerProvider = provider;
        // Assigning the provider does not configure it yet.
        Assert.Equal(0, provider.Configured);
        Assert.Same(provider.Logger, LogManager.GetLogger("a"));
        Assert.Same(provider.Logger, LogManager.GetLogger(typeof(LogManagerTests)));
        // Two GetLogger calls still configure the provider only once.
        Assert.Equal(1, provider.Configured);
    }
}
