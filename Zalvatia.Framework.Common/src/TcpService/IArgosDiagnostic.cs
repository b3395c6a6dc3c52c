namespace Zalvatia.Framework.Common.TcpService
{
    /// <summary>
    /// Diagnostic handed to a TCP service.
    /// </summary>
    public interface IArgosDiagnostic
    {
    }
}
