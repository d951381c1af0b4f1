// Stand-in for the server kit (MasterServerKit): addons. A client addon is tied to the master or
// the game connection (RegisterAddon) and registers its handlers while that connection is up; a
// server addon registers its handlers when it starts and drops them when it is destroyed.
using UnityEngine;

namespace MasterServerKit
{
    public class ClientAddon : MonoBehaviour
    {
        public BaseNetworkClient networkClient;

        public void RegisterAddon(ClientAddonType type)
        {
            GetComponent<ClientAPI>().AddAddon(this, type);
        }

        internal void Attach(BaseNetworkClient connection)
        {
            networkClient = connection;
            RegisterNetworkHandlers();
        }

        internal void Detach()
        {
            UnregisterNetworkHandlers();
        }

        protected virtual void RegisterNetworkHandlers()
        {
        }

        protected virtual void UnregisterNetworkHandlers()
        {
        }
    }

    public class ServerAddon : MonoBehaviour
    {
        void Start()
        {
            RegisterNetworkHandlers();
        }

        void OnDestroy()
        {
            UnregisterNetworkHandlers();
        }

        protected virtual void RegisterNetworkHandlers()
        {
        }

        protected virtual void UnregisterNetworkHandlers()
        {
        }
    }
}
