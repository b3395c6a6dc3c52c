namespace Zalvatia.Framework.Common.TcpService
{
    /// <summary>
    /// What the connected client may do; Default until it has authenticated.
    /// </summary>
    public enum AccessLevel
    {
        Default,
        Authorized,
    }
}
