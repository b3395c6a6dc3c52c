/*
 * Packages an error code, message and optional device as event data, set once in the constructor
 * and read back through read-only properties.
 */
using System;

namespace Zalvalix.DataModel.GarnoRix
{
public class WrappedErrorEventArgs : EventArgs
{
    public const int ConnectionFailCode = 9999;
    public const int NoResponseReceived = 1000;

    private readonly int _code;
    private readonly string _message;
    private readonly IDevice _device;

    public int Code { get { return _code; } }
    public string Message { get { return _message; } }
    public IDevice Device { get { return _device; } }

    /// <summary>
    /// When no device is passed, Device stays null, so handlers must check it before use.
    /// </summary>
    public WrappedErrorEventArgs(int code, string message, IDevice device = null)
    {
        _code = code;
        _message = message;
        _device = device;
    }
}
}
