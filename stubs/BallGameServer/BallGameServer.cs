// Stand-in for the ball game's server logic, which is not in the sources: a script in the game
// server's scene that lets the client's code run (shared protocol: slots and loadouts, StartGame,
// PlayerReady). It plays a plain game, not the original one.
using System.Collections.Generic;
using MasterServerKit;
using UnityEngine;
using UnityEngine.Networking;

public class BallGameServer : MonoBehaviour
{
    /// <summary>The map of every game (1-7); 0 picks one at random for each game.</summary>
    public int mapId;
    public int roomSize = 4;

    class Slot
    {
        public NetworkConnection connection;
        public PlayerNumMessage loadout;
        public bool ready;
    }

    readonly List<Slot> slots = new List<Slot>();
    int map;

    void Start()
    {
        NetworkServer.RegisterHandler(ProtocolsBall.PlayerNum, OnPlayerNum);
        NetworkServer.RegisterHandler(ProtocolsBall.PlayerReady, OnPlayerReady);
    }

    void SendToAll(short msgType, MessageBase msg)
    {
        foreach (Slot slot in slots)
            slot.connection.Send(msgType, msg);
    }

    /// <summary>Gives the next slot, 1 to roomSize; when the room is full, StartGame goes to all.</summary>
    void OnPlayerNum(NetworkMessage netMsg)
    {
        PlayerNumMessage loadout = netMsg.ReadMessage<PlayerNumMessage>();
        if (slots.Count >= roomSize)
            return;
        slots.Add(new Slot { connection = netMsg.conn, loadout = loadout });
        netMsg.conn.Send(ProtocolsBall.PlayerNum, new PlayerNumMessage { playerNum = slots.Count });
        if (slots.Count < roomSize)
            return;
        map = mapId > 0 ? mapId : Random.Range(1, 8);
        StartGameMessage start = new StartGameMessage { mapId = map, numPlayers = slots.Count };
        for (int i = 0; i < 4; i++)
        {
            PlayerNumMessage player = i < slots.Count ? slots[i].loadout : new PlayerNumMessage { playerSkin = 1, playerWeapon = 1000, PlayerComplement = 2000, PlayerTrail = 3000, PlayerName = "" };
            foreach ((string field, object value) in new (string, object)[] { ("playerSkin", player.playerSkin), ("playerWeapon", player.playerWeapon), ("playerComplement", player.PlayerComplement), ("playerTrail", player.PlayerTrail), ("PlayerName", player.PlayerName) })
                typeof(StartGameMessage).GetField(field + (i + 1)).SetValue(start, value);
        }
        SendToAll(ProtocolsBall.StartGame, start);
        Debug.Log("Game on map " + map + " for " + slots.Count + " players");
    }

    /// <summary>When every player's map is loaded, PlayerReady goes to all.</summary>
    void OnPlayerReady(NetworkMessage netMsg)
    {
        Slot slot = slots.Find(s => s.connection == netMsg.conn);
        if (slot == null)
            return;
        slot.ready = true;
        if (slots.TrueForAll(s => s.ready))
            SendToAll(ProtocolsBall.PlayerReady, new PlayerReadyMessage());
    }
}
