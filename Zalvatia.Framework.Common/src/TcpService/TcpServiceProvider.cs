using System;

namespace Zalvatia.Framework.Common.TcpService
{
    /// <summary>
    /// The service side of a TCP server: the server reports each client connecting or leaving and
    /// the access level the client reached, and the service listens to the events.
    /// </summary>
    public class TcpServiceProvider
    {
        private AccessLevel _accessLevel;

        public event EventHandler<TcpConnectionChangedEventArgs> ConnectionChanged;

        public event EventHandler AccessLevelChanged;

        /// <summary>
        /// Setting another level raises AccessLevelChanged; setting the same level does not.
        /// </summary>
        public AccessLevel AccessLevel
        {
            get { return _accessLevel; }
            set
            {
                if (_accessLevel != value)
                {
                    _accessLevel = value;
                    AccessLevelChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called by the server when a client connects or disconnects.
        /// </summary>
        public void OnConnectionChanged(bool connected)
        {
            ConnectionChanged?.Invoke(this, new TcpConnectionChangedEventArgs(new TcpConnectionState(connected)));
        }
    }
}
