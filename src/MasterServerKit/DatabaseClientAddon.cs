/*
 * Turns database reads and writes, purchases, skin choices, XP gains and ad checks into network
 * requests, and routes the server's replies back to the callers. Each public request method stores
 * its callback first and then sends. Int-result requests push onto one shared FIFO queue, while
 * string, all-int and offers requests overwrite a single slot of their own. The four response
 * handlers are bound when the addon registers its network handlers. Each one reads the reply and
 * passes it to the oldest queued int callback or to the matching slot, which is then cleared.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections.Generic;

//////////////////////////////////////////
namespace MasterServerKit {
    /// <summary>
    /// Sends database requests to the server and hands each reply to the callback given with the
    /// request. The int replies come back in the order of their requests; the string and array
    /// replies have one callback slot each, so only the latest request of each kind gets the answer.
    /// </summary>
    public class DatabaseClientAddon : ClientAddon
    {
        /// <summary>
        /// Every int-returning request below queues its callback here; the master answers them in
        /// order, so each reply goes to the callback of its own request.
        /// </summary>
        public Queue<Action<int>> onReceivedIntProperty = new Queue<Action<int>>();
        /// <summary>
        /// Public, so callers may also assign it directly; GetStringProperty replaces whatever is
        /// stored here.
        /// </summary>
        public Action<string> onReceivedStringProperty;
        /// <summary>
        /// Filled by GetAllIntProperty; replies for it come under a different response id than
        /// offers replies, so one all-int request and one offers request can be pending at the same
        /// time without crossing.
        /// </summary>
        public Action<int[]> onReceivedAllIntProperty;
        public Action<int[]> onReceivedOffersProperty;

        /// <summary>
        /// The base handlers are registered first, then each of the four response ids is bound to
        /// its handler; without these bindings no queued or slotted callback would ever be called.
        /// </summary>
        protected override void RegisterNetworkHandlers()
        {
            base.RegisterNetworkHandlers();

            networkClient.client.RegisterHandler(DatabaseNetworkProtocol.ResponseIntProperty, OnResponseIntProperty);
            networkClient.client.RegisterHandler(DatabaseNetworkProtocol.ResponseStringProperty, OnResponseStringProperty);
            networkClient.client.RegisterHandler(DatabaseNetworkProtocol.ResponseAllIntProperty, OnResponseAllIntProperty);
            networkClient.client.RegisterHandler(DatabaseNetworkProtocol.ResponseOffersProperty, OnResponseOffersProperty);
        }

        /// <summary>
        /// Teardown runs in reverse of registration: this class's handlers are removed first and
        /// the base ones last.
        /// </summary>
        protected override void UnregisterNetworkHandlers()
        {
            networkClient.client.UnregisterHandler(DatabaseNetworkProtocol.ResponseStringProperty);
            networkClient.client.UnregisterHandler(DatabaseNetworkProtocol.ResponseIntProperty);
            networkClient.client.UnregisterHandler(DatabaseNetworkProtocol.ResponseAllIntProperty);
            networkClient.client.UnregisterHandler(DatabaseNetworkProtocol.ResponseOffersProperty);
            // Requests lost with the connection get no reply.
            onReceivedIntProperty.Clear();

            base.UnregisterNetworkHandlers();
        }

        /// <summary>
        /// Replies are matched to requests purely by arrival order: with A queued by GetIntProperty
        /// and then B by BuyItem, the first int reply goes to A and the second to B. A reply that
        /// arrives while the queue is empty, such as one after the disconnect clear, is read and
        /// ignored.
        /// </summary>
        protected virtual void OnResponseIntProperty(NetworkMessage netMsg)
        {
            ResponseIntPropertyMessage message = netMsg.ReadMessage<ResponseIntPropertyMessage>();
            if (message != null && onReceivedIntProperty.Count > 0)
            {
                // Taken off the queue, so each callback runs at most once.
                onReceivedIntProperty.Dequeue()(message.value);
            }
        }

        protected virtual void OnResponseStringProperty(NetworkMessage netMsg)
        {
            ResponseStringPropertyMessage message = netMsg.ReadMessage<ResponseStringPropertyMessage>();
            if (message != null && onReceivedStringProperty != null)
            {
                onReceivedStringProperty(message.value);
                // Cleared after the call, so a repeated reply with no new request finds a null
                // slot and is skipped.
                onReceivedStringProperty = null;
            }
        }

        public void GetIntProperty(string name, int defaultValue, Action<int> onSuccess)
        {
            // The callback is queued before sending so that queue order matches the order requests
            // leave the client, which the reply handler depends on; every int-returning method
            // below follows the same pattern.
            this.onReceivedIntProperty.Enqueue(onSuccess);
            RequestIntPropertyMessage message = new RequestIntPropertyMessage();
            message.name = name;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.RequestIntProperty, message);
        }

        public void GetAllIntProperty(int[] defaultValue, Action<int[]> onSuccess)
        {
            // Replaces any earlier all-int callback that has not been answered yet; that earlier
            // callback will never be called.
            this.onReceivedAllIntProperty = onSuccess;
            RequestAllIntPropertyMessage message = new RequestAllIntPropertyMessage();
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.RequestAllIntProperty, message);
        }

        public void GetOffersProperty(int[] defaultValue, Action<int[]> onSuccess)
        {
            this.onReceivedOffersProperty = onSuccess;
            RequestOffersPropertyMessage message = new RequestOffersPropertyMessage();
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.RequestOffersProperty, message);
        }

        /// <summary>
        /// This replies through the same int queue as GetIntProperty.
        /// </summary>
        public void SetIntProperty(string name, int newValue, int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            SetIntPropertyMessage message = new SetIntPropertyMessage();
            message.name = name;
            message.newValue = newValue;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.SetIntProperty, message);
        }

        /// <summary>
        /// Although this is a purchase, its result comes back as a single int through the shared
        /// queue, so mixing purchases with property reads keeps each reply paired with its own
        /// request.
        /// </summary>
        public void BuyItem(int newValue, int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            BuyItemMessage message = new BuyItemMessage();
            message.newValue = newValue;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.BuyItem, message);
        }

        public void BuyItemPack1(int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            // The three pack purchases send the same message type and differ only in the protocol
            // id passed to Send.
            BuyItemPackMessage message = new BuyItemPackMessage();
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.BuyItemPack1, message);
        }

        public void BuyItemPack2(int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            BuyItemPackMessage message = new BuyItemPackMessage();
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.BuyItemPack2, message);
        }

        public void BuyItemPack3(int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            BuyItemPackMessage message = new BuyItemPackMessage();
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.BuyItemPack3, message);
        }

        public void BuyBattlePass(int newValue, int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            BuyBattlePassMessage message = new BuyBattlePassMessage();
            message.newValue = newValue;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.BuyBattlePass, message);
        }

        /// <summary>
        /// All four choices travel in one message and are answered by one int reply, so onSuccess
        /// is called once for the whole set.
        /// </summary>
        public void SetDefaultSkins(int skin, int weapon, int complement, int trail, int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            SetDefaultSkinsMessage message = new SetDefaultSkinsMessage();
            message.skin = skin;
            message.weapon = weapon;
            message.complement = complement;
            message.trail = trail;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.SetDefaultSkins, message);
        }

        public void BuyCoins(int newValue, int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            BuyCoinsMessage message = new BuyCoinsMessage();
            message.newValue = newValue;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.BuyCoins, message);
        }

        public void CanShowAds(int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            CanShowAdsMessage message = new CanShowAdsMessage();
            message.defaultValue = defaultValue;
            // This is sent under a ProtocolsBall id rather than a DatabaseNetworkProtocol one, yet
            // the callback still sits in the int queue, so it runs only when a ResponseIntProperty
            // reply reaches it in turn.
            networkClient.client.Send(ProtocolsBall.CanShowAds, message);
        }

        public void AddXp(int newValue, int defaultValue, Action<int> onSuccess)
        {
            this.onReceivedIntProperty.Enqueue(onSuccess);
            AddXpMessage message = new AddXpMessage();
            message.newValue = newValue;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.AddXp, message);
        }

        /// <summary>
        /// Array replies have one slot each, cleared once it has been called.
        /// </summary>
        protected virtual void OnResponseAllIntProperty(NetworkMessage netMsg)
        {
            ResponseAllIntPropertyMessage message = netMsg.ReadMessage<ResponseAllIntPropertyMessage>();
            if (message != null && onReceivedAllIntProperty != null)
            {
                // values is passed on exactly as read from the message, with no check for null or
                // length.
                onReceivedAllIntProperty(message.values);
                onReceivedAllIntProperty = null;
            }
        }

        protected virtual void OnResponseOffersProperty(NetworkMessage netMsg)
        {
            ResponseOffersPropertyMessage message = netMsg.ReadMessage<ResponseOffersPropertyMessage>();
            if (message != null && onReceivedOffersProperty != null)
            {
                onReceivedOffersProperty(message.values);
                onReceivedOffersProperty = null;
            }
        }

        /// <summary>
        /// The string slot is separate from the int queue, so a string request leaves a pending int
        /// callback in place.
        /// </summary>
        public void GetStringProperty(string name, string defaultValue, Action<string> onSuccess)
        {
            // Overwrites any unanswered string callback, so only this request's callback remains
            // to receive a reply.
            this.onReceivedStringProperty = onSuccess;
            RequestStringPropertyMessage message = new RequestStringPropertyMessage();
            message.name = name;
            message.defaultValue = defaultValue;
            networkClient.client.Send(DatabaseNetworkProtocol.RequestStringProperty, message);
        }
    }
}
