using System;
using Zalvatia.Framework.Common.TcpService;

namespace Zalvalix.Service.DistoCom {
	public class DistoComInterface {
		#region Member Variables

		/// <summary>
		/// Get the current state of the service
		/// </summary>
		private DistoComServiceState _state;
        
        /// <summary>
        /// The tcp server
        /// </summary>
        private ITcpServer _tcpServer;

        /// <summary>
        /// The service provider instance
        /// </summary>
        private DistoComServiceProvider _serviceProvider;
        
		#endregion

		#region Constructor, Properties

		public event EventHandler StateChanged;

		public DistoComInterface() {
			_state = DistoComServiceState.Stopped;
		}

		public DistoComServiceState State {
			get { return _state; }
			private set {
				if (_state != value) {
					_state = value;
					NotifyStateChanged();
				}
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Start the service instance
		/// </summary>
		/// <param name="server">The TCP server interface running the service</param>
		public void Start(ITcpServer server) {
			_tcpServer = server;
			// The cast throws if the server's provider is not a DistoComServiceProvider; that
			// happens before any handler is registered.
			_serviceProvider = (DistoComServiceProvider)_tcpServer.Provider;
			
			// Register for connection events in order to find out the service state
			_serviceProvider.ConnectionChanged += OnConnectionChanged;
			_serviceProvider.AccessLevelChanged += OnAccessLevelChanged;
			
            _tcpServer.Start();
            // State becomes Disconnected only after the server has started, so a failing Start
            // leaves it unchanged.
            State = DistoComServiceState.Disconnected;
		}

		/// <summary>
		/// Serivce authentification method
		/// </summary>
		private void OnAccessLevelChanged(object sender, EventArgs eventArgs) {
			// Default access counts as Unauthorized even while connected; any other level is Idle.
			if (_serviceProvider.AccessLevel == AccessLevel.Default) {
				State = DistoComServiceState.Unauthorized;
			} else {
				State = DistoComServiceState.Idle;
			}
		}
		
		/// <summary>
		/// Connection evaluation method  
		/// </summary>
		private void OnConnectionChanged(object sender, TcpConnectionChangedEventArgs eventArgs) {
			// Each new connection starts as Unauthorized until the access level changes.
			if (eventArgs.ConnectionState.Connected) {
				State = DistoComServiceState.Unauthorized;
			} else {
				State = DistoComServiceState.Disconnected;
			}
		}

		/// <summary>
		/// Stop the service instance
		/// </summary>
		public void Stop() {
			if (_tcpServer == null) {
				throw new InvalidOperationException ("Server must be started in order to stop it!");
			}
			// Unsubscribing stops later provider events from changing State; a second Stop throws
			// because the server reference is cleared.
			_serviceProvider.ConnectionChanged -= OnConnectionChanged;
			_serviceProvider.AccessLevelChanged -= OnAccessLevelChanged;
			_tcpServer.Stop();
			_tcpServer = null;
			State = DistoComServiceState.Stopped;
		}

        /// <summary>
        /// Start must run first, since the provider is only set there.
        /// </summary>
        public void SetArgosDiagnostic(IArgosDiagnostic diagnostic) {
            _serviceProvider.SetDiagnostic (diagnostic);
        }

        private void NotifyStateChanged() {
			if (StateChanged != null) {
				StateChanged(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
