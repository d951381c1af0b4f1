/*
 * Builds a running four-player match for tests by starting the master as a child dotnet process,
 * the game server and one signed-in client in this process, and three peers that speak the client
 * protocol. The constructor runs in a fixed order: master ready, settings written, scenes started,
 * peers queued on the master, the client's own play-now, then each peer reconnected to the game
 * server with its player data. After that it waits for StartGame and sends ready. The helpers then
 * read the newest state, send input or use items on behalf of a peer, and Dispose stops the master
 * process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>A game of four on one map: the master as its own process (as `master` starts it),
/// the game server and one client in this process as their scenes join them, and the three other
/// players as plain connections that send what a client sends. Time in this process is simulated.</summary>
public sealed class Match : IDisposable
{
    /// <summary>
    /// The master child process, owned by this match and killed in Dispose.
    /// </summary>
    readonly Process master;
    public readonly string user = World.NewUser();
    /// <summary>The other players on the game server, and their player numbers.</summary>
    public readonly List<Peer> others = new List<Peer>();
    public readonly List<int> numbers = new List<int>();

    public BallController Game { get { return BallController.instance; } }
    public int Me { get { return Game.GetPlayerNum(); } }

    public Match(int map, float roundSeconds = 90)
    {
        int masterPort = World.FreePort(), gamePort = World.FreePort();
        // Runs the test assembly itself with the "master" argument, and redirects standard output
        // so the readiness line can be read.
        master = Process.Start(new ProcessStartInfo("dotnet", new[] { typeof(Program).Assembly.Location, "master", "--port", masterPort.ToString() }) { RedirectStandardOutput = true });
        // Blocks until the master prints a line containing "listening", so the game server and
        // client started below find it up.
        while (!master.StandardOutput.ReadLine().Contains("listening"))
        {
        }
        Program.settings["master"] = "127.0.0.1:" + masterPort;
        Program.settings["port"] = gamePort.ToString();
        Program.settings["map"] = map.ToString();
        // Invariant culture keeps the decimal point, so 90.5 is written as "90.5" whatever the
        // machine's culture.
        Program.settings["round"] = roundSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
        World.Start("Game");
        // Keeps the game server object alive across the scene loads the client goes on to cause.
        UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.FindObjectOfType<MyGameServer>());
        World.StartClient(user);
        World.Until(() => SceneManager.loadedScene == "MainMenu" && SkinsInventory.itemList != null);

        // A peer that gets a ResponsePlayNow before any queue count is left out of the list and a
        // fresh user is tried, until three peers are queued.
        while (others.Count < 3)
        {
            string name = World.NewUser();
            Peer peer = Peer.Player(masterPort, name);
            peer.client.Send(MatchmakingNetworkProtocol.RequestPlayNow, new RequestCreateGameRoomMessage { name = name, maxPlayers = 4, properties = new Property[0] });
            World.Until(() => peer.queueCount > 0 || peer.Count(MatchmakingNetworkProtocol.ResponsePlayNow) > 0);
            if (peer.queueCount > 0)
                others.Add(peer);
        }
        // The client's own play-now request is sent only after all three peers are waiting in the
        // queue.
        PlayGame.instance.PlayNow();
        for (int i = 0; i < others.Count; i++)
        {
            // The room answer is read only to take it off the queue; the game port is already
            // known.
            others[i].Next<ResponseCreateGameRoomMessage>(MatchmakingNetworkProtocol.ResponsePlayNow);
            // Replaces the master connection in the list with a connection to the game server that
            // collects the game's message types.
            others[i] = new Peer(gamePort, ProtocolsBall.PlayerNum, ProtocolsBall.StartGame, ProtocolsBall.State, ProtocolsBall.ObjectUsed,
                ProtocolsBall.PlayerWithObject, ProtocolsBall.RondaAcabada, ProtocolsBall.GameOver);
            others[i].client.Send(BaseServerNetworkProtocol.SendPlayerData, new SendPlayerDataMessage { username = "other" + i });
            others[i].client.Send(ProtocolsBall.PlayerNum, new PlayerNumMessage { playerSkin = 1, playerWeapon = 1000, PlayerComplement = 2000, PlayerTrail = 3000, PlayerName = "other" + i });
            // numbers[i] holds the player number of others[i]; Use depends on this pairing by
            // index.
            numbers.Add(others[i].Next<PlayerNumMessage>(ProtocolsBall.PlayerNum).playerNum);
        }
        foreach (Peer other in others)
        {
            other.Next<StartGameMessage>(ProtocolsBall.StartGame);
            other.client.Send(ProtocolsBall.PlayerReady, new PlayerReadyMessage());
        }
        // The constructor returns once the BallController exists and its animator's "Animando"
        // flag is set.
        World.Until(() => BallController.instance != null && Game.goAnimGame.GetBool("Animando"));
    }

    /// <summary>The latest state the other players were sent.</summary>
    public StateMessage LastState(Peer other)
    {
        // Waits for at least one state, then drains the queue so the newest is returned, and older
        // states are dropped for later calls.
        World.Until(() => other.Count(ProtocolsBall.State) > 0);
        StateMessage state = null;
        while (other.Count(ProtocolsBall.State) > 0)
            state = other.Next<StateMessage>(ProtocolsBall.State);
        return state;
    }

    public static Vector3 Position(StateMessage state, int player)
    {
        // Player numbers are 1-based: player 1 gives position1 and player 4 gives position4, while
        // 0 or 5 throw IndexOutOfRangeException.
        return new[] { state.position1, state.position2, state.position3, state.position4 }[player - 1];
    }

    public void Push(Peer other, float horizontal, float vertical)
    {
        other.client.Send(ProtocolsBall.Input, new InputMessage { horizontal = horizontal, vertical = vertical });
    }

    public void Use(Peer other, int item)
    {
        // The player number is found by the peer's index in others, so a peer not in that list
        // gives index -1 and the lookup throws.
        other.client.Send(ProtocolsBall.ObjectUsed, new ObjectUsedMessage { objectId = item, playerNum = numbers[others.IndexOf(other)] });
    }

    public void Dispose()
    {
        // Only the master process is stopped; the peers and the in-process scenes are left as they
        // are.
        master.Kill();
        master.WaitForExit();
    }
}
