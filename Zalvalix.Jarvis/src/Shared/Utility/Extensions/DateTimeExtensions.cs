using System;
using System.Globalization;

namespace Zalvalix.Jarvis.Shared.Utility.Extensions;

public static class DateTimeExtensions
{
    /// <summary>
    /// Day-first date pattern. "/" is the culture's date separator, so the output follows the
    /// current culture; for example, 5 March 2024 can come out as "05.03.2024".
    /// </summary>
    public const string DefaultDateTimeFormat = "dd/MM/yyyy";

    public static long ToTimestamp(this DateTime date)
    {
        var origin = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // ToUniversalTime treats Unspecified and Local kinds as local time and keeps Utc dates
        // as they are. For example, 1 Jan 1970 01:00 local in a UTC+1 zone gives 0.
        TimeSpan diff = date.ToUniversalTime() - origin;
        // The result is milliseconds since the Unix epoch, truncated toward zero, so any
        // sub-millisecond part is dropped.
        return (long)diff.TotalMilliseconds;
    }

    public static string GetDateTimeString(this DateTime time)
    {
        return time.ToString(DefaultDateTimeFormat);
    }
}
