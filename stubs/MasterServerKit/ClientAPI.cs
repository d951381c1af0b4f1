// Stand-in for the server kit (MasterServerKit): the client's entry point, a script on the first
// scene's object that is kept across scenes. It connects to the master server (address from its
// settings), signs in and registers, hands the database calls on to DatabaseClientAddon, queues
// for a game (PlayNow) and joins the game server that the master hands back.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{
    /// <summary>The stand-in's own message ids for matchmaking (src has none).</summary>
    public static class MatchmakingNetworkProtocol
    {
        public static readonly short RequestPlayNow = 120;
        public static readonly short ResponsePlayNow = 121;
        public static readonly short RegisterGameServer = 130;
    }

    public class ClientAPI : MonoBehaviour
    {
        public string masterServerIp;
        public int masterServerPort;
        public bool useNetworkManager;
        public BaseNetworkClient masterServerClient;
        public GameClient gameClient;

        readonly List<ClientAddon> masterAddons = new List<ClientAddon>();
        readonly List<ClientAddon> gameAddons = new List<ClientAddon>();
        DatabaseClientAddon database;
        bool masterConnecting;
        Action onMasterConnected, onMasterDisconnected, onLoggedIn, onRegistered;
        Action<LoginError> onLoginError;
        Action<RegistrationError> onRegistrationError;
        Action<string, int> onJoin;
        Action<CreateGameRoomError> onPlayNowError;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
            database = gameObject.AddComponent<DatabaseClientAddon>();
            database.RegisterAddon(ClientAddonType.MasterServer);
        }

        internal void AddAddon(ClientAddon addon, ClientAddonType type)
        {
            BaseNetworkClient connection = type == ClientAddonType.MasterServer ? masterServerClient : gameClient;
            (type == ClientAddonType.MasterServer ? masterAddons : gameAddons).Add(addon);
            if (connection != null && connection.client.isConnected)
                addon.Attach(connection);
        }

        /// <summary>Once connected, a second call answers onConnected at once.</summary>
        public void ConnectToMasterServer(Action onConnected, Action onDisconnected)
        {
            onMasterConnected = onConnected;
            onMasterDisconnected = onDisconnected;
            if (masterServerClient != null && masterServerClient.client.isConnected)
            {
                onConnected();
                return;
            }
            if (masterConnecting)
                return;
            masterConnecting = true;
            NetworkClient client = NetworkSettings.CreateNetworkClient();
            masterServerClient = new BaseNetworkClient(client, null);
            bool attached = false;
            masterServerClient.connected = () =>
            {
                masterConnecting = false;
                attached = true;
                masterAddons.ForEach(addon => addon.Attach(masterServerClient));
                onMasterConnected?.Invoke();
            };
            masterServerClient.disconnected = () =>
            {
                masterConnecting = false;
                if (attached)
                    masterAddons.ForEach(addon => addon.Detach());
                onMasterDisconnected?.Invoke();
            };
            client.RegisterHandler(AuthenticationNetworkProtocol.ResponsePlayerLogin, OnLoginResponse);
            client.RegisterHandler(AuthenticationNetworkProtocol.ResponsePlayerRegistration, OnRegistrationResponse);
            client.RegisterHandler(MatchmakingNetworkProtocol.ResponsePlayNow, OnPlayNowResponse);
            client.RegisterHandler(ProtocolsBall.PlayersInQueueCount, netMsg =>
                PlayGame.instance.HowManyPlayersInQueue(netMsg.ReadMessage<PlayersInQueueCountMessage>().playersCount));
            client.RegisterHandler(ProtocolsBall.CancelQueue, netMsg => PlayGame.instance.CancelQueueReceived());
            client.Connect(masterServerIp, masterServerPort);
        }

        public void Register(string email, string username, string password, Action onSuccess, Action<RegistrationError> onError)
        {
            onRegistered = onSuccess;
            onRegistrationError = onError;
            RequestPlayerRegistrationMessage message = new RequestPlayerRegistrationMessage();
            message.email = email;
            message.username = username;
            message.password = password;
            masterServerClient.client.Send(AuthenticationNetworkProtocol.RequestPlayerRegistration, message);
        }

        public void Login(string username, string password, Action onSuccess, Action<LoginError> onError)
        {
            onLoggedIn = onSuccess;
            onLoginError = onError;
            RequestPlayerLoginMessage message = new RequestPlayerLoginMessage();
            message.username = username;
            message.password = password;
            masterServerClient.client.Send(AuthenticationNetworkProtocol.RequestPlayerLogin, message);
        }

        /// <summary>One callback slot a reply type, as DatabaseClientAddon's array replies have: the
        /// latest call gets the next reply, and a reply with no call waiting is dropped.</summary>
        void OnLoginResponse(NetworkMessage netMsg)
        {
            ResponsePlayerLoginMessage message = netMsg.ReadMessage<ResponsePlayerLoginMessage>();
            Action success = onLoggedIn;
            Action<LoginError> error = onLoginError;
            onLoggedIn = null;
            onLoginError = null;
            if (message.success)
            {
                masterServerClient.username = message.username;
                success?.Invoke();
            }
            else
                error?.Invoke(message.error);
        }

        void OnRegistrationResponse(NetworkMessage netMsg)
        {
            ResponsePlayerRegistrationMessage message = netMsg.ReadMessage<ResponsePlayerRegistrationMessage>();
            Action success = onRegistered;
            Action<RegistrationError> error = onRegistrationError;
            onRegistered = null;
            onRegistrationError = null;
            if (message.success)
                success?.Invoke();
            else
                error?.Invoke(message.error);
        }

        public void ListAllItems(int[] defaultValue, Action<int[]> onSuccess) { database.GetAllIntProperty(defaultValue, onSuccess); }
        public void GetOffers(int[] defaultValue, Action<int[]> onSuccess) { database.GetOffersProperty(defaultValue, onSuccess); }
        public void BuyItem(int newValue, int defaultValue, Action<int> onSuccess) { database.BuyItem(newValue, defaultValue, onSuccess); }
        public void BuyItemsPack1(int defaultValue, Action<int> onSuccess) { database.BuyItemPack1(defaultValue, onSuccess); }
        public void BuyItemsPack2(int defaultValue, Action<int> onSuccess) { database.BuyItemPack2(defaultValue, onSuccess); }
        public void BuyItemsPack3(int defaultValue, Action<int> onSuccess) { database.BuyItemPack3(defaultValue, onSuccess); }
        public void BuyBattlePass(int newValue, int defaultValue, Action<int> onSuccess) { database.BuyBattlePass(newValue, defaultValue, onSuccess); }
        public void BuyCoins(int newValue, int defaultValue, Action<int> onSuccess) { database.BuyCoins(newValue, defaultValue, onSuccess); }
        public void AddXp(int newValue, int defaultValue, Action<int> onSuccess) { database.AddXp(newValue, defaultValue, onSuccess); }

        public void SetDefaultSkins(int skin, int weapon, int complement, int trail, int defaultValue, Action<int> onSuccess)
        {
            database.SetDefaultSkins(skin, weapon, complement, trail, defaultValue, onSuccess);
        }

        /// <summary>Waits in the master's queue for a room of maxPlayers; the master answers with a
        /// game server's address (joinCallback) or, with none registered, an error.</summary>
        public void PlayNow(string username, int maxPlayers, List<Property> properties, Action<string, int> joinCallback,
            Action<string, int> createSuccessCallback, Action<CreateGameRoomError> createErrorCallback)
        {
            onJoin = joinCallback;
            onPlayNowError = createErrorCallback;
            RequestCreateGameRoomMessage message = new RequestCreateGameRoomMessage();
            message.name = username;
            message.maxPlayers = maxPlayers;
            message.properties = properties.ToArray();
            masterServerClient.client.Send(MatchmakingNetworkProtocol.RequestPlayNow, message);
        }

        void OnPlayNowResponse(NetworkMessage netMsg)
        {
            ResponseCreateGameRoomMessage message = netMsg.ReadMessage<ResponseCreateGameRoomMessage>();
            if (message.success)
                onJoin?.Invoke(message.ip, message.port);
            else
                onPlayNowError?.Invoke(message.error);
        }

        public void CancelQueue()
        {
            masterServerClient.client.Send(ProtocolsBall.CancelQueue, new CancelQueueMessage());
        }

        public void JoinGameServer(string ip, int port)
        {
            JoinGameServer(ip, port, null);
        }

        /// <summary>Connects a GameClient with this player's login name; the game addons are set up
        /// anew for each game and tied to that connection.</summary>
        public void JoinGameServer(string ip, int port, Action onConnected)
        {
            gameAddons.ForEach(addon => Destroy(addon));
            gameAddons.Clear();
            SetupDefaultGameClientAddons();
            gameClient = new GameClient(NetworkSettings.CreateNetworkClient(), masterServerClient.username);
            GameClient joined = gameClient;
            joined.connected = () =>
            {
                gameAddons.ForEach(addon => addon.Attach(joined));
                onConnected?.Invoke();
            };
            joined.disconnected = () => gameAddons.ForEach(addon => addon.Detach());
            joined.client.Connect(ip, port);
        }

        public T GetGameClientAddon<T>() where T : ClientAddon
        {
            return (T)gameAddons.Find(addon => addon is T && addon);
        }

        protected virtual void SetupDefaultGameClientAddons()
        {
        }
    }
}
