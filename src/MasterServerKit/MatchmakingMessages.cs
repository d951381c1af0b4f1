/*
 * Declares messages for pinging, registering zone and game servers, and finding, creating,
 * destroying and joining game rooms. Classes holding only ints, strings and bools serialize by
 * hand: ints are packed after a uint cast and enums go as four-byte ints. The empty classes, and
 * those holding Property or SpawnedGameNetwork arrays, declare no Serialize and rely on
 * MessageBase. This file declares no type ids.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{
    /// <summary>
    /// This class is empty: the message's arrival alone is the request.
    /// </summary>
    public class RequestPingMessage : MessageBase
    {
    }

    public class ResponsePingMessage : MessageBase
    {
        public int numConnectedPlayers;

        public override void Serialize(NetworkWriter writer)
        {
            // The count is packed, so a small number of players takes few bytes.
            writer.WritePackedUInt32((uint) numConnectedPlayers);
        }

        public override void Deserialize(NetworkReader reader)
        {
            numConnectedPlayers = (int) reader.ReadPackedUInt32();
        }
    }

    public class RegisterZoneServerMessage : MessageBase
    {
        public string ip;
        public int port;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(ip);
            // Port is packed after a uint cast. Any port up to 65535 fits and comes back
            // unchanged.
            writer.WritePackedUInt32((uint) port);
        }

        public override void Deserialize(NetworkReader reader)
        {
            ip = reader.ReadString();
            port = (int) reader.ReadPackedUInt32();
        }
    }

    /// <summary>
    /// There is no Serialize override, so these eight fields, including the Property array, have no
    /// hand-written order and are left to MessageBase.
    /// </summary>
    public class RegisterGameServerMessage : MessageBase
    {
        public string ip;
        public int port;
        public string name;
        public int maxPlayers;
        public string password;
        public bool hideWhenFull;
        public string registrationId;
        public Property[] properties;
    }

    public class UnregisterGameServerMessage : MessageBase
    {
    }

    public class UnregisterGameServerResponseMessage : MessageBase
    {
    }

    public class RequestFindGameRoomsMessage : MessageBase
    {
        /// <summary>
        /// Both filter arrays are left to MessageBase's serialization.
        /// </summary>
        public Property[] includeProperties;
        public Property[] excludeProperties;
    }

    public class ResponseFindGameRoomsMessage : MessageBase
    {
        public SpawnedGameNetwork[] games;
    }

    public class RequestCreateGameRoomMessage : MessageBase
    {
        /// <summary>
        /// Carries a player connection id alongside the room settings.
        /// ResponseCreateGameRoomMessage has a field with the same name and type.
        /// </summary>
        public int playerConnectionId;
        public string name;
        public int maxPlayers;
        public string password;
        public Property[] properties;
    }

    public class ResponseCreateGameRoomMessage : MessageBase
    {
        public int playerConnectionId;
        public bool success;
        public CreateGameRoomError error;
        public string ip;
        public int port;

        public override void Serialize(NetworkWriter writer)
        {
            // The order is connection id, success, error, ip, port, and Deserialize must read
            // exactly this sequence.
            writer.WritePackedUInt32((uint) playerConnectionId);
            writer.Write(success);
            writer.Write((int) error);
            // Ip and port are written even when success is false, so a failed reply keeps the same
            // layout.
            writer.Write(ip);
            writer.WritePackedUInt32((uint) port);
        }

        public override void Deserialize(NetworkReader reader)
        {
            playerConnectionId = (int) reader.ReadPackedUInt32();
            success = reader.ReadBoolean();
            error = (CreateGameRoomError) reader.ReadInt32();
            ip = reader.ReadString();
            port = (int) reader.ReadPackedUInt32();
        }
    }

    public class RequestDestroyGameRoomMessage : MessageBase
    {
        /// <summary>
        /// The room is named by its port alone.
        /// </summary>
        public int port;

        public override void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32((uint) port);
        }

        public override void Deserialize(NetworkReader reader)
        {
            port = (int) reader.ReadPackedUInt32();
        }
    }

    public class ResponseDestroyGameRoomMessage : MessageBase
    {
    }

    public class RequestJoinGameRoomMessage : MessageBase
    {
        public int id;
        public string password;

        public override void Serialize(NetworkWriter writer)
        {
            // The id is packed like the ports, and the password follows as a string.
            writer.WritePackedUInt32((uint) id);
            writer.Write(password);
        }

        public override void Deserialize(NetworkReader reader)
        {
            id = (int) reader.ReadPackedUInt32();
            password = reader.ReadString();
        }
    }

    public class ResponseJoinGameRoomMessage : MessageBase
    {
        public bool success;
        public JoinGameRoomError error;
        public string ip;
        public int port;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(success);
            // As in ResponseCreateGameRoomMessage, the error is a fixed four-byte int between the
            // bool and the address.
            writer.Write((int) error);
            writer.Write(ip);
            writer.WritePackedUInt32((uint) port);
        }

        public override void Deserialize(NetworkReader reader)
        {
            success = reader.ReadBoolean();
            error = (JoinGameRoomError) reader.ReadInt32();
            ip = reader.ReadString();
            port = (int) reader.ReadPackedUInt32();
        }
    }
}
