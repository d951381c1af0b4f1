// Stand-in for the server kit (MasterServerKit): the servers. BaseServer listens on its port and
// keeps the players; MasterServer signs players in and up through DatabaseService, installs the
// database addon and runs the matchmaking queue over the game servers registered with it;
// GameServer ties each connection to its login name and registers with the master.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{
    public class Player
    {
        public NetworkConnection connection;
        public string name;
    }

    public class BaseServer : MonoBehaviour
    {
        public static List<Player> players = new List<Player>();
        public int port;

        void Start()
        {
            NetworkSettings.ConfigureServer();
            if (!NetworkServer.Listen(port))
                return;
            NetworkServer.RegisterHandler(MsgType.Disconnect, netMsg =>
            {
                players.RemoveAll(player => player.connection == netMsg.conn);
                OnDisconnected(netMsg.conn);
            });
            RegisterHandlers();
            SetupDefaultAddons();
            Debug.Log(GetType().Name + " listening on port " + port);
        }

        protected virtual void RegisterHandlers()
        {
        }

        protected virtual void OnDisconnected(NetworkConnection connection)
        {
        }

        protected virtual void SetupDefaultAddons()
        {
        }
    }

    public class MasterServer : BaseServer
    {
        class Waiting
        {
            public NetworkConnection connection;
            public int maxPlayers;
        }

        public readonly List<RegisteredGameServer> gameServers = new List<RegisteredGameServer>();
        readonly List<Waiting> queue = new List<Waiting>();

        protected override void SetupDefaultAddons()
        {
            gameObject.AddComponent<DatabaseMasterServerAddon>();
        }

        protected override void RegisterHandlers()
        {
            NetworkServer.RegisterHandler(AuthenticationNetworkProtocol.RequestPlayerLogin, OnLogin);
            NetworkServer.RegisterHandler(AuthenticationNetworkProtocol.RequestPlayerRegistration, OnRegistration);
            NetworkServer.RegisterHandler(MatchmakingNetworkProtocol.RequestPlayNow, OnPlayNow);
            NetworkServer.RegisterHandler(ProtocolsBall.CancelQueue, netMsg => Leave(netMsg.conn));
            NetworkServer.RegisterHandler(MatchmakingNetworkProtocol.RegisterGameServer, OnRegisterGameServer);
        }

        void OnLogin(NetworkMessage netMsg)
        {
            RequestPlayerLoginMessage msg = netMsg.ReadMessage<RequestPlayerLoginMessage>();
            NetworkConnection connection = netMsg.conn;
            StartCoroutine(DatabaseService.Login(msg.username, msg.password, name =>
            {
                players.RemoveAll(player => player.name == name || player.connection == connection);
                players.Add(new Player { connection = connection, name = name });
                connection.Send(AuthenticationNetworkProtocol.ResponsePlayerLogin, new ResponsePlayerLoginMessage { success = true, username = name });
            }, error =>
            {
                connection.Send(AuthenticationNetworkProtocol.ResponsePlayerLogin, new ResponsePlayerLoginMessage { success = false, error = error, username = msg.username });
            }));
        }

        void OnRegistration(NetworkMessage netMsg)
        {
            RequestPlayerRegistrationMessage msg = netMsg.ReadMessage<RequestPlayerRegistrationMessage>();
            NetworkConnection connection = netMsg.conn;
            StartCoroutine(DatabaseService.Register(msg.email, msg.username, msg.password,
                name => connection.Send(AuthenticationNetworkProtocol.ResponsePlayerRegistration, new ResponsePlayerRegistrationMessage { success = true }),
                error => connection.Send(AuthenticationNetworkProtocol.ResponsePlayerRegistration, new ResponsePlayerRegistrationMessage { success = false, error = error })));
        }

        /// <summary>With no game server registered the player is told at once; else it waits, and
        /// when as many wait as it asked for and a server is free, each gets that server.</summary>
        void OnPlayNow(NetworkMessage netMsg)
        {
            RequestCreateGameRoomMessage msg = netMsg.ReadMessage<RequestCreateGameRoomMessage>();
            if (gameServers.Count == 0)
            {
                netMsg.conn.Send(MatchmakingNetworkProtocol.ResponsePlayNow, new ResponseCreateGameRoomMessage { success = false, error = CreateGameRoomError.ZoneServerUnavailable });
                return;
            }
            queue.RemoveAll(waiting => waiting.connection == netMsg.conn);
            queue.Add(new Waiting { connection = netMsg.conn, maxPlayers = msg.maxPlayers });
            Match();
        }

        void Match()
        {
            RegisteredGameServer free = gameServers.Find(server => server.numPlayers == 0);
            if (free != null && queue.Count > 0 && queue.Count >= queue[0].maxPlayers)
            {
                List<Waiting> room = queue.GetRange(0, queue[0].maxPlayers);
                queue.RemoveRange(0, room.Count);
                free.numPlayers = room.Count;
                foreach (Waiting waiting in room)
                    waiting.connection.Send(MatchmakingNetworkProtocol.ResponsePlayNow, new ResponseCreateGameRoomMessage { success = true, ip = free.ip, port = free.port });
            }
            foreach (Waiting waiting in queue)
                waiting.connection.Send(ProtocolsBall.PlayersInQueueCount, new PlayersInQueueCountMessage { playersCount = (short)queue.Count });
        }

        void Leave(NetworkConnection connection)
        {
            if (queue.RemoveAll(waiting => waiting.connection == connection) > 0)
                Match();
        }

        /// <summary>A game server registers when it is free to host a game, again after each one.</summary>
        void OnRegisterGameServer(NetworkMessage netMsg)
        {
            RegisterGameServerMessage msg = netMsg.ReadMessage<RegisterGameServerMessage>();
            gameServers.RemoveAll(server => server.connection == netMsg.conn);
            gameServers.Add(new RegisteredGameServer { connection = netMsg.conn, ip = msg.ip, port = msg.port, name = msg.name, maxPlayers = msg.maxPlayers });
            Debug.Log("Game server " + msg.name + " registered at " + msg.ip + ":" + msg.port);
            Match();
        }

        /// <summary>When the last game server goes, the master cancels the queue.</summary>
        void DropGameServer(NetworkConnection connection)
        {
            if (gameServers.RemoveAll(server => server.connection == connection) == 0 || gameServers.Count > 0)
                return;
            foreach (Waiting waiting in queue)
                waiting.connection.Send(ProtocolsBall.CancelQueue, new CancelQueueMessage { cancelResult = 1 });
            queue.Clear();
        }

        protected override void OnDisconnected(NetworkConnection connection)
        {
            Leave(connection);
            DropGameServer(connection);
        }
    }

    public class GameServer : BaseServer
    {
        public string masterServerIp;
        public int masterServerPort;
        public string ip;
        public int maxPlayers = 4;
        internal NetworkClient master;

        protected override void RegisterHandlers()
        {
            NetworkServer.RegisterHandler(BaseServerNetworkProtocol.SendPlayerData, netMsg =>
            {
                SendPlayerDataMessage msg = netMsg.ReadMessage<SendPlayerDataMessage>();
                players.Add(new Player { connection = netMsg.conn, name = msg.username });
            });
            master = NetworkSettings.CreateNetworkClient();
            master.RegisterHandler(MsgType.Connect, netMsg => RegisterWithMaster());
            master.RegisterHandler(MsgType.Disconnect, netMsg => Debug.Log("The master server at " + masterServerIp + ":" + masterServerPort + " is not there"));
            master.Connect(masterServerIp, masterServerPort);
        }

        /// <summary>Tells the master that this server is free to host a game.</summary>
        public void RegisterWithMaster()
        {
            RegisterGameServerMessage message = new RegisterGameServerMessage();
            message.ip = ip;
            message.port = port;
            message.name = name;
            message.maxPlayers = maxPlayers;
            message.properties = new Property[0];
            master.Send(MatchmakingNetworkProtocol.RegisterGameServer, message);
        }

    }
}
