/*
 * Routes client and game-server messages on the master server to DatabaseService coroutines. Each
 * handler reads its message and checks who sent it. Player requests are matched against
 * BaseServer.players, and game results against the MasterServer's registered game servers. A
 * coroutine is then started, keyed by the server-side player name. For player requests, the
 * coroutine's callback sends a reply on the sender's connection: the database result on success,
 * or the defaultValue the client itself supplied on error. RegisterNetworkHandlers and
 * UnregisterNetworkHandlers must name the same message ids, because each id is bound on the shared
 * static NetworkServer.
 */
using UnityEngine.Networking;

namespace MasterServerKit
{
    /// <summary>
    /// Every handler is protected virtual, so a subclass can replace one message's behaviour while
    /// the ids stay bound by the registration methods below.
    /// </summary>
    public class DatabaseMasterServerAddon : ServerAddon
    {
        /// <summary>
        /// Binds fifteen message ids to handlers on the static NetworkServer. The ids come from
        /// DatabaseNetworkProtocol for player requests and from ProtocolsBall for game results and
        /// the ads check.
        /// </summary>
        protected override void RegisterNetworkHandlers()
        {
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.BuyCoins, OnBuyCoins);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.BuyItem, OnBuyItem);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.BuyItemPack1, OnBuyItemPack1);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.BuyItemPack2, OnBuyItemPack2);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.BuyItemPack3, OnBuyItemPack3);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.BuyBattlePass, OnBuyBattlePass);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.AddXp, OnAddXp);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.SetDefaultSkins, OnSetDefaultSkins);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.RequestAllIntProperty, OnRequestAllIntProperty);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.RequestOffersProperty, OnRequestOffersProperty);
            // Achievement results come from game servers rather than players, which is why
            // OnAchievementsReceived identifies its sender differently from the other handlers.
            NetworkServer.RegisterHandler(ProtocolsBall.AchievementsAndExperienceMessage, OnAchievementsReceived);
            NetworkServer.RegisterHandler(ProtocolsBall.CanShowAds, OnCanShowAdsReceived);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.RequestIntProperty, OnRequestIntProperty);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.SetIntProperty, OnSetIntProperty);
            NetworkServer.RegisterHandler(DatabaseNetworkProtocol.RequestStringProperty, OnRequestStringProperty);
        }

        /// <summary>
        /// Removes the same fifteen ids bound in RegisterNetworkHandlers, in a different order,
        /// which does not matter here. Any id added there must also be added here, or it stays
        /// bound after this method runs.
        /// </summary>
        protected override void UnregisterNetworkHandlers()
        {
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.BuyCoins);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.BuyItem);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.AddXp);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.BuyItemPack1);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.BuyItemPack2);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.BuyItemPack3);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.BuyBattlePass);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.SetDefaultSkins);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.RequestAllIntProperty);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.RequestOffersProperty);
            NetworkServer.UnregisterHandler(ProtocolsBall.AchievementsAndExperienceMessage);
            NetworkServer.UnregisterHandler(ProtocolsBall.CanShowAds);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.RequestIntProperty);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.SetIntProperty);
            NetworkServer.UnregisterHandler(DatabaseNetworkProtocol.RequestStringProperty);
        }

        /// <summary>
        /// Persists one finished game's results for up to four player slots. A MasterServer
        /// component must be on the same GameObject, because GetComponent's result is used without
        /// a check. Messages from connections not in gameServers are dropped without any reply.
        /// </summary>
        protected virtual void OnAchievementsReceived(NetworkMessage netMsg)
        {
            AchievementsAndExperienceMessage msg = netMsg.ReadMessage<AchievementsAndExperienceMessage>();

            // Only a game server registered with this master reports a game's results.
            if (msg != null && GetComponent<MasterServer>().gameServers.Exists(x => x.connection == netMsg.conn))
            {
                // A slot is skipped only when its name equals the empty string. Each remaining
                // slot starts its own coroutine, and the coroutines are not awaited one after
                // another. Example: names in slots 1 and 2 with slots 3 and 4 empty start two
                // writes.
                if (msg.player1Name != string.Empty)
                {
                    StartCoroutine(
                        DatabaseService.SetAchievementsAndExperience(msg.player1Name,
                            msg.player1BallPass, msg.expPlayer1, msg.achievementsPlayer1, (onSucess) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 1;
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 0;
                            }));
                }

                // Slot 2 must use only slot 2's name, pass flag, experience and achievements
                // fields; taking a field from another slot would credit it to the wrong player.
                if (msg.player2Name != string.Empty)
                {
                    StartCoroutine(
                        DatabaseService.SetAchievementsAndExperience(msg.player2Name,
                            msg.player2BallPass, msg.expPlayer2, msg.achievementsPlayer2, (onSucess) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 1;
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 0;
                            }));
                }

                // Same pattern as slot 2, drawing on slot 3's fields.
                if (msg.player3Name != string.Empty)
                {
                    StartCoroutine(
                        DatabaseService.SetAchievementsAndExperience(msg.player3Name,
                            msg.player3BallPass, msg.expPlayer3, msg.achievementsPlayer3, (onSucess) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 1;
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 0;
                            }));
                }

                // Slot 4 is the last slot this message carries; a fifth player would need new
                // message fields and another block like this one.
                if (msg.player4Name != string.Empty)
                {
                    StartCoroutine(
                        DatabaseService.SetAchievementsAndExperience(msg.player4Name,
                            msg.player4BallPass, msg.expPlayer4, msg.achievementsPlayer4, (onSucess) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 1;
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = 0;
                            }));
                }
            }
        }

        /// <summary>
        /// Reads one named integer for the sender. If the connection is not in BaseServer.players,
        /// no coroutine starts and the client gets no reply at all. The lookup uses the name the
        /// server holds for that connection, not a name taken from the message.
        /// </summary>
        protected virtual void OnRequestIntProperty(NetworkMessage netMsg)
        {
            RequestIntPropertyMessage msg = netMsg.ReadMessage<RequestIntPropertyMessage>();
            if (msg != null)
            {
                // Find compares connections and returns the first matching player, or null when
                // this connection has no player entry.
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    // The coroutine finishes later. The lambdas capture player and msg, so the
                    // reply is sent on player.connection as it stands when the callback runs.
                    StartCoroutine(
                            DatabaseService.GetIntProperty(player.name, msg.name, (value) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = value;
                                // Success replies carry the database value unchanged on
                                // ResponseIntProperty, the same id the write, purchase, experience
                                // and ads handlers reply on.
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Writes msg.newValue into the named integer for the sender and relays the integer
        /// DatabaseService returns. On failure the reply is msg.defaultValue rather than newValue,
        /// so a reply equal to newValue is not by itself proof that the write happened.
        /// </summary>
        protected virtual void OnSetIntProperty(NetworkMessage netMsg)
        {
            SetIntPropertyMessage msg = netMsg.ReadMessage<SetIntPropertyMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.SetIntProperty(player.name, msg.name, msg.newValue, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Passes msg.newValue to DatabaseService.BuyItem under the sender's name. The reply uses
        /// the shared ResponseIntProperty id, so nothing in the reply marks it as a purchase result
        /// rather than a property read.
        /// </summary>
        protected virtual void OnBuyItem(NetworkMessage netMsg)
        {
            BuyItemMessage msg = netMsg.ReadMessage<BuyItemMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.BuyItem(player.name, msg.newValue, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// The pack is chosen by which message id arrived, not by message content. The
        /// BuyItemPackMessage is read only for its defaultValue, which is returned if the database
        /// call fails.
        /// </summary>
        protected virtual void OnBuyItemPack1(NetworkMessage netMsg)
        {
            BuyItemPackMessage msg = netMsg.ReadMessage<BuyItemPackMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                        DatabaseService.BuyItemPack1(player.name,
                            (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Identical to OnBuyItemPack1 except that it calls DatabaseService.BuyItemPack2; the
        /// message again supplies only the fallback value.
        /// </summary>
        protected virtual void OnBuyItemPack2(NetworkMessage netMsg)
        {
            BuyItemPackMessage msg = netMsg.ReadMessage<BuyItemPackMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                        DatabaseService.BuyItemPack2(player.name,
                            (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Identical to OnBuyItemPack1 except that it calls DatabaseService.BuyItemPack3; the
        /// message again supplies only the fallback value.
        /// </summary>
        protected virtual void OnBuyItemPack3(NetworkMessage netMsg)
        {
            BuyItemPackMessage msg = netMsg.ReadMessage<BuyItemPackMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                        DatabaseService.BuyItemPack3(player.name,
                            (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Forwards msg.newValue to DatabaseService.BuyBattlePass for the sender and relays the
        /// integer result, or the client's defaultValue on error.
        /// </summary>
        protected virtual void OnBuyBattlePass(NetworkMessage netMsg)
        {
            BuyBattlePassMessage msg = netMsg.ReadMessage<BuyBattlePassMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.BuyBattlePass(player.name, msg.newValue, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Sends the four selections from the message (skin, weapon, complement, trail) in a single
        /// DatabaseService call under the sender's name. The reply is one integer, not the stored
        /// selections, so a client that needs them must read them back separately.
        /// </summary>
        protected virtual void OnSetDefaultSkins(NetworkMessage netMsg)
        {
            SetDefaultSkinsMessage msg = netMsg.ReadMessage<SetDefaultSkinsMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.SetDefaultSkins(player.name, msg.skin, msg.weapon, msg.complement, msg.trail, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Forwards the amount in msg.newValue to DatabaseService.BuyCoins for the sender. It
        /// replies with the integer the service returns, or with msg.defaultValue when the call
        /// fails.
        /// </summary>
        protected virtual void OnBuyCoins(NetworkMessage netMsg)
        {
            BuyCoinsMessage msg = netMsg.ReadMessage<BuyCoinsMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.BuyCoins(player.name, msg.newValue, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Registered under ProtocolsBall.CanShowAds but replies on
        /// DatabaseNetworkProtocol.ResponseIntProperty, so the client must listen for the
        /// int-property reply to get the answer. The message contributes only its defaultValue; the
        /// query is keyed by player name alone.
        /// </summary>
        protected virtual void OnCanShowAdsReceived(NetworkMessage netMsg)
        {
            CanShowAdsMessage msg = netMsg.ReadMessage<CanShowAdsMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.CanShowAds(player.name, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Adds msg.newValue experience for the sender and relays the integer DatabaseService
        /// returns. This path accepts any registered player connection, unlike
        /// OnAchievementsReceived, which accepts only registered game servers.
        /// </summary>
        protected virtual void OnAddXp(NetworkMessage netMsg)
        {
            AddXpMessage msg = netMsg.ReadMessage<AddXpMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.AddXp(player.name, msg.newValue, (result) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = result;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }, (error) =>
                            {
                                ResponseIntPropertyMessage response = new ResponseIntPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Fetches all integer properties for the sender in one call and replies on
        /// ResponseAllIntProperty. On error msg.defaultValue is assigned to values, so the
        /// message's default has to be assignable to the response's values field.
        /// </summary>
        protected virtual void OnRequestAllIntProperty(NetworkMessage netMsg)
        {
            RequestAllIntPropertyMessage msg = netMsg.ReadMessage<RequestAllIntPropertyMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.GetAllIntProperty(player.name, (values) =>
                            {
                                ResponseAllIntPropertyMessage response = new ResponseAllIntPropertyMessage();
                                response.values = values;
                                // This reply goes out on ResponseAllIntProperty, not
                                // ResponseIntProperty, so clients can tell a full fetch apart from
                                // single-value replies.
                                player.connection.Send(DatabaseNetworkProtocol.ResponseAllIntProperty, response);
                            }, (error) =>
                            {
                                ResponseAllIntPropertyMessage response = new ResponseAllIntPropertyMessage();
                                response.values = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseAllIntProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// Same shape as OnRequestAllIntProperty but for offers. It replies on
        /// ResponseOffersProperty with either the database values or the client's defaultValue.
        /// </summary>
        protected virtual void OnRequestOffersProperty(NetworkMessage netMsg)
        {
            RequestOffersPropertyMessage msg = netMsg.ReadMessage<RequestOffersPropertyMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.GetOffersProperty(player.name, (values) =>
                            {
                                ResponseOffersPropertyMessage response = new ResponseOffersPropertyMessage();
                                response.values = values;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseOffersProperty, response);
                            }, (error) =>
                            {
                                ResponseOffersPropertyMessage response = new ResponseOffersPropertyMessage();
                                response.values = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseOffersProperty, response);
                            }));
                }
            }
        }

        /// <summary>
        /// String counterpart of OnRequestIntProperty. It reads the named string for the sender and
        /// replies on ResponseStringProperty, falling back to the client's string defaultValue when
        /// the database call fails.
        /// </summary>
        protected virtual void OnRequestStringProperty(NetworkMessage netMsg)
        {
            RequestStringPropertyMessage msg = netMsg.ReadMessage<RequestStringPropertyMessage>();
            if (msg != null)
            {
                Player player = BaseServer.players.Find(x => x.connection == netMsg.conn);
                if (player != null)
                {
                    StartCoroutine(
                            DatabaseService.GetStringProperty(player.name, msg.name, (value) =>
                            {
                                ResponseStringPropertyMessage response = new ResponseStringPropertyMessage();
                                response.value = value;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseStringProperty, response);
                            }, (error) =>
                            {
                                ResponseStringPropertyMessage response = new ResponseStringPropertyMessage();
                                response.value = msg.defaultValue;
                                player.connection.Send(DatabaseNetworkProtocol.ResponseStringProperty, response);
                            }));
                }
            }
        }
    }
}
