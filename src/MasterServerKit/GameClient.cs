using UnityEngine;
using UnityEngine.Networking;

//////////////////////////////////////////
namespace MasterServerKit
{
    public class GameClient : BaseNetworkClient
    {
        /// <summary>
        /// The default constructor.
        /// </summary>
        /// <param name="client"></param>
        public GameClient(NetworkClient client, string username) : base(client, username)
        {
            
        }

        /// <summary>
        /// Sends the username given to the constructor as soon as the connection is up, so the
        /// server can tie this connection to a player.
        /// </summary>
        protected override void OnConnected()
        {
            SendPlayerDataMessage message = new SendPlayerDataMessage();
            message.username = username;

            client.Send(BaseServerNetworkProtocol.SendPlayerData, message);
        }

        /// <summary>
        /// Called when this client gets disconnected.
        /// </summary>
        protected override void OnDisconnected()
        {
            // Cleaning the ClientAPI reference.
            ClientAPI mgr = GameObject.FindObjectOfType<ClientAPI>();
            // Nulling the reference keeps later calls from going through a client that is no
            // longer connected. There is none to clean while the scene unloads or the game quits.
            if (mgr != null)
            {
                mgr.gameClient = null;
            }
        }
    }
}
