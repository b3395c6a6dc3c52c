/*
 * Event data of TcpServiceProvider.ConnectionChanged, carrying the connection state the server
 * reported.
 */
using System;

namespace Zalvatia.Framework.Common.TcpService
{
    public class TcpConnectionChangedEventArgs : EventArgs
    {
        public TcpConnectionChangedEventArgs(TcpConnectionState connectionState)
        {
            ConnectionState = connectionState;
        }

        public TcpConnectionState ConnectionState { get; private set; }
    }
}
