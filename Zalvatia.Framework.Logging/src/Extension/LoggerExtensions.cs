namespace Zalvatia.Framework.Logging.Extension
{
    /// <summary>
    /// Home of the logger extension methods (namespace imported by the state machine); it holds no
    /// member yet because no caller uses one.
    /// </summary>
    public static class LoggerExtensions
    {
    }
}
