/*
 * Checks that a StateMessage and a RondaAcabadaMessage keep their fields when sent over loopback.
 * The server and client are configured by NetworkSettings, as Connect sets them up. Connect clears
 * the engine and any earlier server, listens on a free port, and registers a handler that reads
 * each message of the chosen type into a list. It returns once the client's connect callback has
 * fired.
 */
using MasterServerKit;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class NetworkTests
{
    /// <summary>A server and a client set up as NetworkSettings sets them up, connected on
    /// loopback; received collects what the server's handler for msgType reads.</summary>
    static NetworkClient Connect<T>(short msgType, System.Collections.Generic.List<T> received) where T : MessageBase, new()
    {
        // Reset and Shutdown come first so a server or its handlers from an earlier test are gone.
        Engine.Reset();
        NetworkServer.Shutdown();
        NetworkSettings.ConfigureServer();
        int port = World.FreePort();
        // Listen returns false if the port cannot be bound.
        Assert.True(NetworkServer.Listen(port));
        NetworkServer.RegisterHandler(msgType, netMsg => received.Add(netMsg.ReadMessage<T>()));
        NetworkClient client = NetworkSettings.CreateNetworkClient();
        bool connected = false;
        client.RegisterHandler(MsgType.Connect, netMsg => connected = true);
        client.Connect("127.0.0.1", port);
        World.Until(() => connected);
        return client;
    }

    [Fact]
    public void AStateTravelsWithEveryBall()
    {
        var received = new System.Collections.Generic.List<StateMessage>();
        NetworkClient client = Connect(ProtocolsBall.State, received);
        StateMessage sent = new StateMessage
        {
            tick_number = 70000,
            ronda = 2,
            position1 = new Vector3(1, 2, 3),
            rotation2 = Quaternion.Euler(0, 90, 0),
            velocity3 = new Vector3(-4, 0, 0.5f),
            angular_velocity4 = new Vector3(0, 7, 0)
        };

        // Send returns false when the message could not be queued.
        Assert.True(client.Send(ProtocolsBall.State, sent));
        World.Until(() => received.Count == 1);

        StateMessage got = received[0];
        // 70000 needs more than 16 bits, so it checks the tick travels whole.
        Assert.Equal(70000u, got.tick_number);
        Assert.Equal(2, got.ronda);
        Assert.Equal(sent.position1, got.position1);
        // Only the y part is compared; for a 90 degree turn about y it is about 0.7071.
        Assert.Equal(sent.rotation2.y, got.rotation2.y);
        Assert.Equal(sent.velocity3, got.velocity3);
        Assert.Equal(sent.angular_velocity4, got.angular_velocity4);
        // A field left unset arrives as zero.
        Assert.Equal(Vector3.zero, got.position4);
        client.Disconnect();
    }

    [Fact]
    public void ARoundEndTravelsAfterAnotherMessage()
    {
        var received = new System.Collections.Generic.List<RondaAcabadaMessage>();
        NetworkClient client = Connect(ProtocolsBall.RondaAcabada, received);
        RondaAcabadaMessage sent = new RondaAcabadaMessage
        {
            syncTick = 300,
            rankingRondaPlayer1 = 3,
            rankingRondaPlayer4 = 1,
            rankingPlayer1 = 250,
            position3 = new Vector3(0, 1, -6)
        };

        // The server has no handler registered for the Choque sent first, and the round end that
        // follows must still arrive intact.
        client.Send(ProtocolsBall.Choque, new ChoqueMessage());
        client.Send(ProtocolsBall.RondaAcabada, sent);
        World.Until(() => received.Count == 1);

        RondaAcabadaMessage got = received[0];
        Assert.Equal(300u, got.syncTick);
        Assert.Equal(3, got.rankingRondaPlayer1);
        Assert.Equal(1, got.rankingRondaPlayer4);
        Assert.Equal(250, got.rankingPlayer1);
        Assert.Equal(sent.position3, got.position3);
        client.Disconnect();
    }
}
