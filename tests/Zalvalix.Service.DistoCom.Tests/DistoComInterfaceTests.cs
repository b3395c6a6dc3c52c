/*
 * Tests how the DistoCom service's state follows the TCP connection and the access level. Server
 * keeps an in-memory running flag and a real service provider. The test drives connection and
 * access changes through that provider.
 */
using System;
using Zalvalix.Service.DistoCom;
using Zalvatia.Framework.Common.TcpService;

public class DistoComInterfaceTests
{
    /// <summary>
    /// The service only starts and stops this server; the test raises connection events through
    /// Provider.
    /// </summary>
    class Server : ITcpServer
    {
        public TcpServiceProvider Provider { get; } = new DistoComServiceProvider();
        public bool Running;
        public void Start() => Running = true;
        public void Stop() => Running = false;
    }

    [Fact]
    public void StateFollowsConnectionAndAccessLevel_UntilStopped()
    {
        var server = new Server();
        var service = new DistoComInterface();
        int changes = 0;
        service.StateChanged += (s, e) => changes++;
        Assert.Equal(DistoComServiceState.Stopped, service.State);

        service.Start(server);
        Assert.True(server.Running);
        Assert.Equal(DistoComServiceState.Disconnected, service.State);

        server.Provider.OnConnectionChanged(true);
        Assert.Equal(DistoComServiceState.Unauthorized, service.State);
        server.Provider.AccessLevel = AccessLevel.Authorized;
        Assert.Equal(DistoComServiceState.Idle, service.State);
        server.Provider.AccessLevel = AccessLevel.Default;
        Assert.Equal(DistoComServiceState.Unauthorized, service.State);
        server.Provider.OnConnectionChanged(false);
        Assert.Equal(DistoComServiceState.Disconnected, service.State);
        // Five changes traced: Disconnected on start, Unauthorized, Idle, Unauthorized,
        // Disconnected.
        Assert.Equal(5, changes);

        service.Stop();
        Assert.False(server.Running);
        // Once stopped, connection events no longer move the state.
        server.Provider.OnConnectionChanged(true);
        Assert.Equal(DistoComServiceState.Stopped, service.State);
        // A second Stop must throw rather than do nothing.
        Assert.Throws<InvalidOperationException>(() => service.Stop());
    }
}
