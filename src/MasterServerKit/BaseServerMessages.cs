/*
 * Declares message id 150 and a payload holding a single username, written and read as one string.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{

    public class BaseServerNetworkProtocol
    {
        public static readonly short SendPlayerData = 150;
    }

    public class SendPlayerDataMessage : MessageBase
    {
        public string username;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(username);
        }

        public override void Deserialize(NetworkReader reader)
        {
            username = reader.ReadString();
        }
    }

}
