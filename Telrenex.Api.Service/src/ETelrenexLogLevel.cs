/*
 * Log severity levels with non-contiguous codes 2, 4, 5 and 6.
 */
namespace Telrenex.Api.Service
{
    public enum ETelrenexLogLevel
    {
        Verbose = 2,
        Info = 4,
        Warn = 5,
        Error = 6
    }
}
