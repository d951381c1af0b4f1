using System.Collections.Generic;
using MasterServerKit;
using UnityEngine.Networking;
using Xunit;

/// <summary>Another player's client as a plain connection that sends what a client sends.</summary>
public class Peer
{
    public readonly NetworkClient client = new NetworkClient();
    readonly Dictionary<short, List<NetworkMessage>> received = new Dictionary<short, List<NetworkMessage>>();
    /// <summary>The latest queue count this player was sent, -1 before any.</summary>
    public int queueCount = -1;

    public Peer(int port, params short[] types)
    {
        bool connected = false;
        client.RegisterHandler(MsgType.Connect, netMsg => connected = true);
        foreach (short type in types)
        {
            received[type] = new List<NetworkMessage>();
            client.RegisterHandler(type, netMsg => received[type].Add(netMsg));
        }
        client.RegisterHandler(ProtocolsBall.PlayersInQueueCount, netMsg => queueCount = netMsg.ReadMessage<PlayersInQueueCountMessage>().playersCount);
        client.Connect("127.0.0.1", port);
        World.Until(() => connected);
    }

    /// <summary>A player registered and signed in on the master, as ConnectServer does.</summary>
    public static Peer Player(int masterPort, string name)
    {
        Peer peer = new Peer(masterPort, AuthenticationNetworkProtocol.ResponsePlayerRegistration, AuthenticationNetworkProtocol.ResponsePlayerLogin,
            ProtocolsBall.CancelQueue, MatchmakingNetworkProtocol.ResponsePlayNow);
        peer.client.Send(AuthenticationNetworkProtocol.RequestPlayerRegistration, new RequestPlayerRegistrationMessage { email = name, username = name, password = name });
        peer.client.Send(AuthenticationNetworkProtocol.RequestPlayerLogin, new RequestPlayerLoginMessage { username = name, password = name });
        peer.Next<ResponsePlayerLoginMessage>(AuthenticationNetworkProtocol.ResponsePlayerLogin);
        return peer;
    }

    public int Count(short type)
    {
        return received[type].Count;
    }

    /// <summary>The next message of that type, waiting for it if it has not come yet.</summary>
    public T Next<T>(short type) where T : MessageBase, new()
    {
        World.Until(() => received[type].Count > 0);
        NetworkMessage netMsg = received[type][0];
        received[type].RemoveAt(0);
        return netMsg.ReadMessage<T>();
    }
}
