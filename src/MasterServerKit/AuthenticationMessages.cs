/*
 * Defines the message type ids and payloads for login and registration, built on UNET's
 * MessageBase. Each request or response class writes its fields to a NetworkWriter in one fixed
 * order and reads them back from a NetworkReader in that same order. The two methods of a class
 * must therefore change together. Error enums travel as four-byte ints and are cast back on
 * reading.
 */
using UnityEngine;
using UnityEngine.Networking;

namespace MasterServerKit
{
    public class AuthenticationNetworkProtocol
    {
        /// <summary>
        /// These ids are static readonly rather than const, so unlike the const chat ids they
        /// cannot be used as case labels in a switch.
        /// </summary>
        public static readonly short RequestPlayerLogin = 100;
        public static readonly short ResponsePlayerLogin = 101;

        public static readonly short RequestPlayerRegistration = 102;
        public static readonly short ResponsePlayerRegistration = 103;
    }

    public class RequestPlayerLoginMessage : MessageBase
    {
        /// <summary>
        /// Username and password are written even when isAnonymous is set, so the order the reader
        /// expects never changes.
        /// </summary>
        public bool isAnonymous;
        public string username;
        public string password;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(isAnonymous);
            writer.Write(username);
            writer.Write(password);
        }

        public override void Deserialize(NetworkReader reader)
        {
            isAnonymous = reader.ReadBoolean();
            username = reader.ReadString();
            password = reader.ReadString();
        }
    }

    public class ResponsePlayerLoginMessage : MessageBase
    {
        public bool success;
        public LoginError error;
        public string username;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(success);
            // The enum is widened to int for the wire. Reading casts any int back, so a number
            // with no named LoginError member arrives as it is instead of failing.
            writer.Write((int) error);
            writer.Write(username);
        }

        public override void Deserialize(NetworkReader reader)
        {
            success = reader.ReadBoolean();
            // This must read the same type that Serialize wrote, an Int32, not a packed value.
            error = (LoginError) reader.ReadInt32();
            username = reader.ReadString();
        }
    }

    public class RequestPlayerRegistrationMessage : MessageBase
    {
        public string email;
        public string username;
        public string password;

        public override void Serialize(NetworkWriter writer)
        {
            // The order is email, username, password, and Deserialize reads the strings in this
            // same order.
            writer.Write(email);
            writer.Write(username);
            writer.Write(password);
        }

        public override void Deserialize(NetworkReader reader)
        {
            email = reader.ReadString();
            username = reader.ReadString();
            password = reader.ReadString();
        }
    }

    public class ResponsePlayerRegistrationMessage : MessageBase
    {
        public bool success;
        public RegistrationError error;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(success);
            // Registration replies carry no username, only the outcome and the error as a
            // four-byte int.
            writer.Write((int) error);
        }

        public override void Deserialize(NetworkReader reader)
        {
            success = reader.ReadBoolean();
            error = (RegistrationError) reader.ReadInt32();
        }
    }

}
