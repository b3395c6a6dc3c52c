namespace Zalvatia.Framework.Common.TcpService
{
    public class TcpConnectionState
    {
        public TcpConnectionState(bool connected)
        {
            Connected = connected;
        }

        /// <summary>
        /// True while a client is connected.
        /// </summary>
        public bool Connected { get; private set; }
    }
}
