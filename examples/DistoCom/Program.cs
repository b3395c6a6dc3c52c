// Example: plays the caller of Zalvalix.Service.DistoCom's DistoComInterface. Its own ITcpServer listens on 127.0.0.1 (port from the first
// argument, default any free port), serves one client at a time, tells the DistoComServiceProvider when the client
// connects and leaves, and sets the provider's access level when the client sends a line naming an AccessLevel
// (Default, Authorized). Each state change of the service is printed; a line "Stop" on standard input (or its end)
// stops the service and ends the example.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Zalvalix.Service.DistoCom;
using Zalvatia.Framework.Common.TcpService;

namespace DistoCom
{
	sealed class LoopbackServer : ITcpServer
	{
		readonly TcpListener listener;

		public LoopbackServer (int port)
		{
			listener = new TcpListener (IPAddress.Loopback, port);
		}

		public TcpServiceProvider Provider { get; } = new DistoComServiceProvider ();

		public int Port => ((IPEndPoint) listener.LocalEndpoint).Port;

		public void Start ()
		{
			listener.Start ();
			new Thread (Accept) { IsBackground = true }.Start ();
		}

		public void Stop () => listener.Stop ();

		void Accept ()
		{
			try {
				while (true) {
					using (var client = listener.AcceptTcpClient ())
						Serve (client);
				}
			} catch (SocketException) { // the listener was stopped
			} catch (ObjectDisposedException) {
			}
		}

		void Serve (TcpClient client)
		{
			Provider.OnConnectionChanged (true);
			Provider.AccessLevel = AccessLevel.Default; // a new client has not asked for any access yet
			try {
				var reader = new StreamReader (client.GetStream ());
				string line;
				while ((line = reader.ReadLine ()) != null) {
					if (Enum.TryParse (line.Trim (), true, out AccessLevel level) && Enum.IsDefined (level))
						Provider.AccessLevel = level;
				}
			} catch (IOException) { // the client went away without closing
			}
			Provider.OnConnectionChanged (false);
		}
	}

	public static class Program
	{
		public static void Main (string[] args)
		{
			var server = new LoopbackServer (args.Length > 0 ? int.Parse (args[0]) : 0);
			var service = new DistoComInterface ();
			service.StateChanged += (s, e) => Console.WriteLine ("state: " + service.State);
			service.Start (server);
			Console.WriteLine ("listening on 127.0.0.1:" + server.Port);
			string line;
			while ((line = Console.ReadLine ()) != null && line.Trim () != "Stop") {
			}
			service.Stop ();
		}
	}
}
