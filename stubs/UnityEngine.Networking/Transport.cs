// Stand-in for the engine's old networking (UnityEngine.Networking): connections over TCP on
// loopback, non-blocking and pumped on the main thread by the engine's frame loop, so handlers run
// where the engine runs them. A frame is a ushort payload length, a short message type, the payload.
// MsgType.Connect and MsgType.Disconnect reach the handlers registered for them, as in the engine.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public enum QosType
    {
        Reliable = 0,
        Unreliable = 1,
        ReliableSequenced = 3
    }

    public class ConnectionConfig
    {
        readonly List<QosType> channels = new List<QosType>();

        public byte AddChannel(QosType value)
        {
            channels.Add(value);
            return (byte)(channels.Count - 1);
        }
    }

    public class MsgType
    {
        public const short Connect = 32;
        public const short Disconnect = 33;
    }

    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            TMsg msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }

    public class NetworkConnection
    {
        static int lastId;
        readonly Socket socket;
        readonly List<byte> received = new List<byte>();
        readonly Dictionary<short, NetworkMessageDelegate> handlers;

        public readonly int connectionId = ++lastId;
        public readonly string address;
        public bool isConnected { get; private set; } = true;

        internal NetworkConnection(Socket socket, Dictionary<short, NetworkMessageDelegate> handlers)
        {
            this.socket = socket;
            this.handlers = handlers;
            socket.NoDelay = true;
            address = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
        }

        public virtual bool Send(short msgType, MessageBase msg)
        {
            if (!isConnected)
                return false;
            NetworkWriter payload = new NetworkWriter();
            msg.Serialize(payload);
            byte[] body = payload.ToArray();
            NetworkWriter frame = new NetworkWriter();
            frame.Write((ushort)body.Length);
            frame.Write(msgType);
            byte[] bytes = frame.ToArray();
            try
            {
                socket.Send(bytes);
                socket.Send(body);
                return true;
            }
            catch (SocketException)
            {
                Close();
                return false;
            }
        }

        public void Disconnect()
        {
            Close();
        }

        void Close()
        {
            if (Drop())
                Dispatch(MsgType.Disconnect, new byte[0]);
        }

        /// <summary>Closes the socket without telling anyone; false if it was closed already.</summary>
        internal bool Drop()
        {
            if (!isConnected)
                return false;
            isConnected = false;
            socket.Close();
            return true;
        }

        /// <summary>Reads what has arrived and hands on each whole message; false once closed.</summary>
        internal bool Pump()
        {
            try
            {
                while (isConnected && socket.Poll(0, SelectMode.SelectRead))
                {
                    byte[] buffer = new byte[Math.Max(socket.Available, 1)];
                    int count = socket.Receive(buffer);
                    if (count == 0)
                        throw new SocketException();
                    received.AddRange(new ArraySegment<byte>(buffer, 0, count));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                while (Next()) { }
                Close();
                return false;
            }
            while (isConnected && Next()) { }
            return isConnected;
        }

        bool Next()
        {
            if (received.Count < 4)
                return false;
            int length = received[0] | received[1] << 8;
            if (received.Count < 4 + length)
                return false;
            short msgType = (short)(received[2] | received[3] << 8);
            byte[] payload = received.GetRange(4, length).ToArray();
            received.RemoveRange(0, 4 + length);
            Dispatch(msgType, payload);
            return true;
        }

        internal void Dispatch(short msgType, byte[] payload)
        {
            if (handlers.TryGetValue(msgType, out NetworkMessageDelegate handler))
                Handle(handler, new NetworkMessage { msgType = msgType, conn = this, reader = new NetworkReader(payload) });
            else if (msgType != MsgType.Connect && msgType != MsgType.Disconnect)
                Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
        }

        /// <summary>A handler that throws is logged and the frame goes on, as in the engine.</summary>
        internal static void Handle(NetworkMessageDelegate handler, NetworkMessage netMsg)
        {
            try
            {
                handler(netMsg);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class NetworkClient
    {
        static readonly List<NetworkClient> clients = new List<NetworkClient>();
        readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        Socket socket;
        Task connecting;

        public NetworkConnection connection { get; private set; }
        public bool isConnected { get { return connection != null && connection.isConnected; } }

        static NetworkClient()
        {
            Engine.networkPump += () =>
            {
                foreach (NetworkClient client in clients.ToArray())
                    client.Pump();
            };
        }

        /// <summary>
        /// Both arguments are ignored and true always comes back. In the engine this sets the
        /// channels and the connection limit the client connects with; here every message goes over
        /// one TCP stream.
        /// </summary>
        public bool Configure(ConnectionConfig config, int maxConnections)
        {
            return true;
        }

        /// <summary>Connects in the background; MsgType.Connect or, on failure, MsgType.Disconnect
        /// reaches the handlers in a later frame.</summary>
        public void Connect(string serverIp, int serverPort)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            connecting = socket.ConnectAsync(serverIp, serverPort);
            clients.Add(this);
        }

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public void UnregisterHandler(short msgType)
        {
            handlers.Remove(msgType);
        }

        public bool Send(short msgType, MessageBase msg)
        {
            return isConnected && connection.Send(msgType, msg);
        }

        public virtual void Disconnect()
        {
            clients.Remove(this);
            connecting = null;
            if (connection != null)
                connection.Disconnect();
            else
                socket?.Close();
        }

        /// <summary>Drops every client's connection; their handlers hear nothing more.</summary>
        public static void ShutdownAll()
        {
            foreach (NetworkClient client in clients)
            {
                client.connection?.Drop();
                client.socket?.Close();
            }
            clients.Clear();
        }

        void Pump()
        {
            if (connecting != null)
            {
                if (!connecting.IsCompleted)
                    return;
                bool failed = connecting.IsFaulted;
                connecting = null;
                if (failed)
                {
                    clients.Remove(this);
                    socket.Close();
                    if (handlers.TryGetValue(MsgType.Disconnect, out NetworkMessageDelegate handler))
                        NetworkConnection.Handle(handler, new NetworkMessage { msgType = MsgType.Disconnect, reader = new NetworkReader(new byte[0]) });
                    return;
                }
                connection = new NetworkConnection(socket, handlers);
                connection.Dispatch(MsgType.Connect, new byte[0]);
            }
            if (connection != null && !connection.Pump())
                clients.Remove(this);
        }
    }

    public static class NetworkServer
    {
        static readonly Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        static readonly List<NetworkConnection> live = new List<NetworkConnection>();
        static Socket listener;

        public static ReadOnlyCollection<NetworkConnection> connections { get { return live.AsReadOnly(); } }

        static NetworkServer()
        {
            Engine.networkPump += Pump;
        }

        /// <summary>
        /// As with the client, the config and the limit are ignored and true always comes back. The
        /// engine applies them to the server's host; here no connection is refused for count.
        /// </summary>
        public static bool Configure(ConnectionConfig config, int maxConnections)
        {
            return true;
        }

        /// <summary>Listens on the loopback address.</summary>
        public static bool Listen(int serverPort)
        {
            // Only clients on the same machine can reach this listener, whereas the engine's
            // Listen takes connections on every network interface.
            try
            {
                listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                listener.Bind(new IPEndPoint(IPAddress.Loopback, serverPort));
                listener.Listen(64);
                return true;
            }
            catch (SocketException e)
            {
                Debug.LogError("Cannot listen on port " + serverPort + ": " + e.Message);
                listener = null;
                return false;
            }
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public static void UnregisterHandler(short msgType)
        {
            handlers.Remove(msgType);
        }

        /// <summary>Stops listening, closes every connection and forgets the handlers.</summary>
        public static void Shutdown()
        {
            listener?.Close();
            listener = null;
            handlers.Clear();
            foreach (NetworkConnection connection in live.ToArray())
                connection.Disconnect();
            live.Clear();
        }

        static void Pump()
        {
            while (listener != null && listener.Poll(0, SelectMode.SelectRead))
            {
                NetworkConnection connection = new NetworkConnection(listener.Accept(), handlers);
                live.Add(connection);
                connection.Dispatch(MsgType.Connect, new byte[0]);
            }
            foreach (NetworkConnection connection in live.ToArray())
                if (!connection.Pump())
                    live.Remove(connection);
        }
    }
}
