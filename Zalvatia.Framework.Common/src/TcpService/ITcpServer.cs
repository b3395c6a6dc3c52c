namespace Zalvatia.Framework.Common.TcpService
{
    public interface ITcpServer
    {
        /// <summary>
        /// The service that handles the server's clients.
        /// </summary>
        TcpServiceProvider Provider { get; }

        void Start();
        void Stop();
    }
}
