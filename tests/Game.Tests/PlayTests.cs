/*
 * Tests matchmaking from the client's PlayGame through the master running in the test process. The
 * first test uses one fake game server and one other player to check queue counts, cancelling, and
 * what happens when the game server disconnects. The second test starts a real game server process
 * and queues three peers on the master. When the client plays now, all four are sent to that
 * server, and the test checks the StartGame message names the client with one of its owned skins.
 */
using System.Collections.Generic;
using System.Diagnostics;
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Matchmaking and joining a game: the client's PlayGame as the MainMenu scene joins it,
/// the master in the test process, the other players as plain connections.</summary>
public class PlayTests
{
    /// <summary>
    /// The master in this process listens on the port stored under "port".
    /// </summary>
    static int MasterPort { get { return int.Parse(Program.settings["port"]); } }

    static void PlayNow(Peer peer, string name)
    {
        peer.client.Send(MatchmakingNetworkProtocol.RequestPlayNow, new RequestCreateGameRoomMessage { name = name, maxPlayers = 4, properties = new Property[0] });
    }

    [Fact]
    public void TheQueueCountsItsPlayersAndBothCancelsEmptyIt()
    {
        World.Menu();
        PlayGame play = PlayGame.instance;

        // No game server yet: the master makes no room and the queue panel closes.
        play.PlayNow();
        World.Settle();
        Assert.False(play.queuePanel.activeSelf);
        Assert.False(PlayGame.buttonClicked);

        // This peer registers a game server at port 1; nothing connects there, since only the
        // master's queue is used.
        Peer gameServer = new Peer(MasterPort);
        gameServer.client.Send(MatchmakingNetworkProtocol.RegisterGameServer, new RegisterGameServerMessage { ip = "127.0.0.1", port = 1, name = "test", maxPlayers = 4, properties = new Property[0] });
        string name = World.NewUser();
        Peer other = Peer.Player(MasterPort, name);
        PlayNow(other, name);
        World.Until(() => other.queueCount == 1);

        play.PlayNow();
        World.Until(() => play.playersCountText.text == "2");

        // A second PlayNow cancels: the other player's count drops back to 1, and the play text
        // returns.
        play.PlayNow();
        World.Until(() => other.queueCount == 1);
        Assert.False(play.queuePanel.activeSelf);
        Assert.True(play.playText.activeSelf);

        play.PlayNow();
        World.Until(() => play.playersCountText.text == "2");
        gameServer.client.Disconnect();
        // Losing the only game server empties the queue, and the client's panel closes.
        World.Until(() => !play.queuePanel.activeSelf);
        Assert.False(PlayGame.buttonClicked);
    }

    [Fact]
    public void FourPlayersJoinTheGameServerAndStart()
    {
        string user = World.Menu();
        int gamePort = World.FreePort();
        // The game server process runs on map 5 and is killed in the finally block even if an
        // assertion fails.
        Process gameServer = Process.Start(new ProcessStartInfo("dotnet", new[] { typeof(Program).Assembly.Location, "game",
            "--master", "127.0.0.1:" + MasterPort, "--host", "127.0.0.1", "--port", gamePort.ToString(), "--map", "5" }) { RedirectStandardOutput = true });
        try
        {
            List<Peer> others = new List<Peer>();
            for (int i = 0; i < 3; i++)
            {
                string name = World.NewUser();
                Peer peer = Peer.Player(MasterPort, name);
                PlayNow(peer, name);
                // The game server process may not have registered yet: then the master says so,
                // and the player asks again.
                World.Until(() => peer.queueCount > 0 || peer.Count(MatchmakingNetworkProtocol.ResponsePlayNow) > 0);
                // A queue count still at -1 means the master answered with ResponsePlayNow; that
                // answer is consumed so the wait starts clean, and i-- repeats the same slot.
                if (peer.queueCount < 0)
                {
                    peer.Next<ResponseCreateGameRoomMessage>(MatchmakingNetworkProtocol.ResponsePlayNow);
                    World.Settle();
                    i--;
                    continue;
                }
                others.Add(peer);
            }
            // With 10000 equipped, the start message must still carry a different skin from the
            // client's list.
            SkinsInventory.idInstancedSkin = 10000;
            PlayGame.instance.PlayNow();

            StartGameMessage start = null;
            for (int i = 0; i < others.Count; i++)
            {
                ResponseCreateGameRoomMessage room = others[i].Next<ResponseCreateGameRoomMessage>(MatchmakingNetworkProtocol.ResponsePlayNow);
                Assert.Equal(gamePort, room.port);
                Peer inGame = new Peer(room.port, ProtocolsBall.PlayerNum, ProtocolsBall.StartGame);
                inGame.client.Send(BaseServerNetworkProtocol.SendPlayerData, new SendPlayerDataMessage { username = "other" + i });
                // The peers use skins 2, 3 and 4.
                inGame.client.Send(ProtocolsBall.PlayerNum, new PlayerNumMessage { playerSkin = 2 + i, playerWeapon = 1000, PlayerComplement = 2000, PlayerTrail = 3000, PlayerName = "other" + i });
                others[i] = inGame;
            }
            start = others[0].Next<StartGameMessage>(ProtocolsBall.StartGame);
            World.Until(() => SceneManager.loadedScene == "StumpMap");

            string[] names = { start.PlayerName1, start.PlayerName2, start.PlayerName3, start.PlayerName4 };
            int[] skins = { start.playerSkin1, start.playerSkin2, start.playerSkin3, start.playerSkin4 };
            // The client's slot is found by its username; -1 would fail InRange.
            int mine = System.Array.IndexOf(names, user);
            Assert.InRange(mine, 0, 3);
            Assert.Contains(skins[mine], SkinsInventory.itemList);
            Assert.NotEqual(10000, skins[mine]);
        }
        finally
        {
            gameServer.Kill();
        }
    }
}
