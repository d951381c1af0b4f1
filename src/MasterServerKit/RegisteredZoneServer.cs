/*
 * Plain data holders the master server uses to track connected zone and game servers and to carry
 * an ip and port pair; none of them checks its fields.
 */
using UnityEngine.Networking;
using System.Collections.Generic;

namespace MasterServerKit
{
    public class RegisteredZoneServer
    {
        public NetworkConnection connection;
        public string ip;
        public int port;

        public RegisteredZoneServer(NetworkConnection connection, string ip, int port)
        {
            this.connection = connection;
            this.ip = ip;
            this.port = port;
        }
    }

    public class RegisteredGameServer
    {
        /// <summary>
        /// Live link to the game server; OnAchievementsReceived matches an incoming message's
        /// connection against this field.
        /// </summary>
        public NetworkConnection connection;

        public int id;
        public string ip;
        public int port;
        public string name;

        public int numPlayers;
        public int maxPlayers;

        public string password;

        public bool hideWhenFull;

        public List<Property> properties = new List<Property>();
    }

    public class ServerConnectionInfo
    {
        public string ip;
        public int port;
    }
}
