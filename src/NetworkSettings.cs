/*
 * Builds matching connection settings for the client and the server, each with a reliable
 * sequenced channel and an unreliable one, and caps connections at numPlayers (8 by default).
 */
using UnityEngine.Networking;

public static class NetworkSettings
{
    public static NetworkClient CreateNetworkClient(int numPlayers = 8)
    {
        NetworkClient client = new NetworkClient();

        ConnectionConfig config = new ConnectionConfig();
        // Channels are indexed in the order they are added (0 reliable sequenced, 1 unreliable);
        // ConfigureServer adds them in the same order so both ends agree on channel ids.
        config.AddChannel(QosType.ReliableSequenced);
        config.AddChannel(QosType.Unreliable);
        client.Configure(config, numPlayers);

        return client;
    }

    public static void ConfigureServer(int numPlayers = 8)
    {
        ConnectionConfig config = new ConnectionConfig();
        config.AddChannel(QosType.ReliableSequenced);
        config.AddChannel(QosType.Unreliable);
        NetworkServer.Configure(config, numPlayers);
    }
}
