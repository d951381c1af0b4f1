/*
 * Declares chat message ids and payloads. A public text goes to a channel with its sender, and a
 * private one also names a recipient. Each class reads its strings in the order it writes them.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{
    public class ChatNetworkProtocol
    {
        /// <summary>
        /// These are const, unlike the static readonly ids of the other protocol classes, so they
        /// can serve as switch case labels.
        /// </summary>
        public const short SendPublicChatText = 160;
        public const short SendPrivateChatText = 161;
    }

    public class SendPublicChatTextMessage : MessageBase
    {
        public string channel;
        public string sender;
        public string text;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(channel);
            writer.Write(sender);
            writer.Write(text);
        }

        public override void Deserialize(NetworkReader reader)
        {
            channel = reader.ReadString();
            sender = reader.ReadString();
            text = reader.ReadString();
        }
    }

    public class SendPrivateChatTextMessage : MessageBase
    {
        public string channel;
        public string sender;
        public string recipient;
        public string text;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(channel);
            writer.Write(sender);
            // Recipient sits between sender and text. A field added anywhere needs the same change
            // in Deserialize, or every later string shifts.
            writer.Write(recipient);
            writer.Write(text);
        }

        public override void Deserialize(NetworkReader reader)
        {
            channel = reader.ReadString();
            sender = reader.ReadString();
            recipient = reader.ReadString();
            text = reader.ReadString();
        }
    }
}
