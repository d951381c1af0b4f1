// Stand-in for the server kit (MasterServerKit): a client connection with the login name it
// speaks for; the engine's connect and disconnect messages reach OnConnected/OnDisconnected.
using System;
using UnityEngine.Networking;

namespace MasterServerKit
{
    public class BaseNetworkClient
    {
        public NetworkClient client;
        public string username;
        /// <summary>Told after OnConnected/OnDisconnected: ClientAPI ties its addons to the connection.</summary>
        internal Action connected, disconnected;

        public BaseNetworkClient(NetworkClient client, string username)
        {
            this.client = client;
            this.username = username;
            client.RegisterHandler(MsgType.Connect, netMsg =>
            {
                OnConnected();
                connected?.Invoke();
            });
            client.RegisterHandler(MsgType.Disconnect, netMsg =>
            {
                OnDisconnected();
                disconnected?.Invoke();
            });
        }

        protected virtual void OnConnected()
        {
        }

        protected virtual void OnDisconnected()
        {
        }
    }
}
