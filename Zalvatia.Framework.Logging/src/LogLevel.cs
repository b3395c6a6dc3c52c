/*
 * Severity levels in declared order, so Debug is 0 and Fatal is 4.
 */
namespace Zalvatia.Framework.Logging
{
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal,
    }
}
