// Stand-in for the ball game's server logic, which is not in the sources: a script in the game
// server's scene that lets the client's code run. It plays a plain game, not the original one:
// slots and loadouts, StartGame, PlayerReady; then each round the balls move by the players'
// inputs as the clients predict them, a ball beyond the arena's radius is out, items are relayed,
// a great gift, the map's mechanic and the balls' knocks are sent; three rounds score by the order
// the balls went out, and at the end the master gets each player's xp and achievements.
using System.Collections;
using System.Collections.Generic;
using MasterServerKit;
using UnityEngine;
using UnityEngine.Networking;

public class BallGameServer : MonoBehaviour
{
    /// <summary>The map of every game (1-7); 0 picks one at random for each game.</summary>
    public int mapId;
    public int roomSize = 4;
    public float arenaRadius = 8;
    public float roundSeconds = 90;

    public const int Rounds = 3;
    public const int XpPerPoint = 10;
    /// <summary>Bomb.cs: the bomb explodes 10.6 s after it is used.</summary>
    public const float BombFuse = 10.6f;
    const float ReadyDelay = 2, RoundBreak = 10, GiftAfter = 5, MechanicEvery = 8, BallRadius = 0.5f;
    const uint MechanicTicksAhead = 50;

    /// <summary>Where the four balls start each round; the map scenes put client_player1..4 there.</summary>
    public static readonly Vector3[] spawnPoints =
    {
        new Vector3(-3, 0.5f, -3), new Vector3(3, 0.5f, -3), new Vector3(-3, 0.5f, 3), new Vector3(3, 0.5f, 3)
    };
    static readonly Vector3 emptySlot = new Vector3(0, 0.5f, 100);

    class Slot
    {
        public NetworkConnection connection;
        public PlayerNumMessage loadout;
        public bool ready;
        public Rigidbody ball;
        public InputMessage input;
        public bool live;
        public int roundPoints;
        public int total;
    }

    readonly List<Slot> slots = new List<Slot>();
    readonly HashSet<(Slot, Slot)> touching = new HashSet<(Slot, Slot)>();
    int map;
    bool roundLive;
    uint tick;
    int roundsEnded;
    int wentOut;
    float roundClock;
    float nextMechanic;
    bool giftSent;

    void Start()
    {
        NetworkServer.RegisterHandler(ProtocolsBall.PlayerNum, OnPlayerNum);
        NetworkServer.RegisterHandler(ProtocolsBall.PlayerReady, OnPlayerReady);
        NetworkServer.RegisterHandler(ProtocolsBall.Input, OnInput);
        NetworkServer.RegisterHandler(ProtocolsBall.ObjectUsed, OnObjectUsed);
    }

    /// <summary>Sets a message's numbered field (position1, PlayerName3, ...).</summary>
    static void Set(MessageBase msg, string field, object value)
    {
        msg.GetType().GetField(field).SetValue(msg, value);
    }

    void SendToAll(short msgType, MessageBase msg)
    {
        foreach (Slot slot in slots)
            slot.connection.Send(msgType, msg);
    }

    Slot SlotOf(NetworkConnection connection)
    {
        return slots.Find(s => s.connection == connection);
    }

    /// <summary>Gives the next slot, 1 to roomSize; when the room is full, StartGame goes to all.</summary>
    void OnPlayerNum(NetworkMessage netMsg)
    {
        PlayerNumMessage loadout = netMsg.ReadMessage<PlayerNumMessage>();
        if (slots.Count >= roomSize)
            return;
        Rigidbody ball = new GameObject("ball" + (slots.Count + 1)).AddComponent<Rigidbody>();
        ball.transform.SetParent(transform);
        slots.Add(new Slot { connection = netMsg.conn, loadout = loadout, ball = ball });
        netMsg.conn.Send(ProtocolsBall.PlayerNum, new PlayerNumMessage { playerNum = slots.Count });
        if (slots.Count < roomSize)
            return;
        map = mapId > 0 ? mapId : Random.Range(1, 8);
        StartGameMessage start = new StartGameMessage { mapId = map, numPlayers = slots.Count };
        for (int i = 0; i < 4; i++)
        {
            PlayerNumMessage player = i < slots.Count ? slots[i].loadout : new PlayerNumMessage { playerSkin = 1, playerWeapon = 1000, PlayerComplement = 2000, PlayerTrail = 3000, PlayerName = "" };
            foreach ((string field, object value) in new (string, object)[] { ("playerSkin", player.playerSkin), ("playerWeapon", player.playerWeapon), ("playerComplement", player.PlayerComplement), ("playerTrail", player.PlayerTrail), ("PlayerName", player.PlayerName) })
                Set(start, field + (i + 1), value);
        }
        SendToAll(ProtocolsBall.StartGame, start);
        Debug.Log("Game on map " + map + " for " + slots.Count + " players");
    }

    /// <summary>When every player's map is loaded, PlayerReady goes to all; 2 s later the first
    /// round is live, from tick 0.</summary>
    void OnPlayerReady(NetworkMessage netMsg)
    {
        Slot slot = SlotOf(netMsg.conn);
        if (slot == null)
            return;
        slot.ready = true;
        if (!slots.TrueForAll(s => s.ready))
            return;
        SendToAll(ProtocolsBall.PlayerReady, new PlayerReadyMessage());
        tick = 0;
        StartCoroutine(StartRound(ReadyDelay));
    }

    IEnumerator StartRound(float after)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].ball.gameObject.SetActive(true);
            slots[i].ball.position = spawnPoints[i];
            slots[i].ball.rotation = Quaternion.identity;
            slots[i].ball.Sleep();
            slots[i].live = true;
            slots[i].input = null;
        }
        touching.Clear();
        wentOut = 0;
        roundClock = 0;
        nextMechanic = MechanicEvery;
        giftSent = false;
        yield return new WaitForSeconds(after);
        roundLive = true;
    }

    void OnInput(NetworkMessage netMsg)
    {
        Slot slot = SlotOf(netMsg.conn);
        if (slot != null)
            slot.input = netMsg.ReadMessage<InputMessage>();
    }

    /// <summary>Relays an item to every player, the user included, at the user's ball; the bomb and
    /// the thunder clap also tell who holds them, and the bomb's holder is out when it explodes.</summary>
    void OnObjectUsed(NetworkMessage netMsg)
    {
        ObjectUsedMessage used = netMsg.ReadMessage<ObjectUsedMessage>();
        Slot slot = SlotOf(netMsg.conn);
        if (slot == null || !roundLive)
            return;
        int player = slots.IndexOf(slot) + 1;
        SendToAll(ProtocolsBall.ObjectUsed, new ObjectUsedMessage { objectId = used.objectId, playerNum = player, position = slot.ball.position });
        if (used.objectId == BallController.BOMB || used.objectId == BallController.THUNDERCLAP)
            SendToAll(ProtocolsBall.PlayerWithObject, new PlayerWithObjectMessage { objectId = used.objectId, player = player });
        if (used.objectId == BallController.BOMB)
            StartCoroutine(BombExplodes(slot, roundsEnded));
    }

    IEnumerator BombExplodes(Slot holder, int round)
    {
        yield return new WaitForSeconds(BombFuse);
        if (roundLive && round == roundsEnded && holder.live)
            Out(holder);
    }

    void Out(Slot slot)
    {
        slot.live = false;
        slot.roundPoints = wentOut++;
        slot.ball.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (!roundLive)
            return;
        float dt = Time.fixedDeltaTime;
        roundClock += dt;
        foreach (Slot slot in slots)
            slot.ball.velocity = new Vector3(slot.ball.velocity.x * 0.96f, slot.ball.velocity.y, slot.ball.velocity.z * 0.96f);
        foreach (Slot slot in slots)
            if (slot.input != null && slot.live)
                slot.ball.AddForce((Vector3.right * slot.input.horizontal + Vector3.forward * slot.input.vertical) * 0.5f, ForceMode.Impulse);
        Physics.Simulate(dt);
        foreach (Slot slot in slots)
            if (slot.live && new Vector3(slot.ball.position.x, 0, slot.ball.position.z).magnitude > arenaRadius)
                Out(slot);
        Knocks();
        if (!giftSent && roundClock >= GiftAfter)
        {
            giftSent = true;
            SendToAll(ProtocolsBall.GreatGift, new GreatGiftMessage { giftPosition = ArenaPoint() });
        }
        if (roundClock >= nextMechanic)
        {
            nextMechanic += MechanicEvery;
            Mechanic();
        }
        SendState();
        tick++;
        if (slots.FindAll(s => s.live).Count <= 1 || roundClock >= roundSeconds)
            EndRound();
    }

    Vector3 ArenaPoint()
    {
        float angle = Random.Range(0, 360) * Mathf.Deg2Rad, distance = arenaRadius * Random.Range(0, 70) / 100f;
        return new Vector3(Mathf.Cos(angle) * distance, 0, Mathf.Sin(angle) * distance);
    }

    /// <summary>A knock is sent once when two live balls come to touch.</summary>
    void Knocks()
    {
        for (int i = 0; i < slots.Count; i++)
            for (int j = i + 1; j < slots.Count; j++)
            {
                bool touch = slots[i].live && slots[j].live && (slots[i].ball.position - slots[j].ball.position).magnitude < 2 * BallRadius;
                if (touch && touching.Add((slots[i], slots[j])))
                    SendToAll(ProtocolsBall.Choque, new ChoqueMessage());
                else if (!touch)
                    touching.Remove((slots[i], slots[j]));
            }
    }

    /// <summary>The map's mechanic, with the values its controller reads, for a tick ahead.</summary>
    void Mechanic()
    {
        MapMechanicsMessage mechanic = new MapMechanicsMessage { tickInWhichShouldMakeMechanic = tick + MechanicTicksAhead };
        switch (map)
        {
            case BallController.CAT:
            case BallController.STUMP:
            case BallController.ARABIC:
                mechanic.mapMechanic = Random.Range(1, 4);
                break;
            case BallController.ICE:
                bool floor = Random.Range(0, 2) == 0;
                mechanic.mapMechanicVector = floor ? Vector3.right : Vector3.zero;
                mechanic.mapMechanic = Random.Range(0, floor ? 6 : 4);
                break;
            case BallController.CHESS:
            case BallController.DART:
                mechanic.mapMechanicVector = ArenaPoint();
                break;
            default:
                return;
        }
        SendToAll(ProtocolsBall.MapMechanics, mechanic);
    }

    void SendState()
    {
        StateMessage state = new StateMessage { tick_number = tick, ronda = (byte)roundsEnded };
        for (int i = 0; i < 4; i++)
        {
            Slot slot = i < slots.Count ? slots[i] : null;
            string n = (i + 1).ToString();
            Vector3 position = slot == null ? emptySlot : slot.live ? slot.ball.position : Vector3.zero;
            Set(state, "position" + n, position);
            Set(state, "rotation" + n, slot != null ? slot.ball.rotation : Quaternion.identity);
            Set(state, "velocity" + n, slot != null && slot.live ? slot.ball.velocity : Vector3.zero);
            Set(state, "angular_velocity" + n, slot != null && slot.live ? slot.ball.angularVelocity : Vector3.zero);
        }
        SendToAll(ProtocolsBall.State, state);
    }

    /// <summary>The balls still in score as many points as went out before them; the third round
    /// ends the game.</summary>
    void EndRound()
    {
        roundLive = false;
        int points = wentOut;
        foreach (Slot slot in slots)
        {
            if (slot.live)
                slot.roundPoints = points;
            slot.total += slot.roundPoints;
        }
        roundsEnded++;
        int[] round = Points(s => s.roundPoints), totals = Points(s => s.total);
        if (roundsEnded < Rounds)
        {
            SendToAll(ProtocolsBall.RondaAcabada, new RondaAcabadaMessage
            {
                syncTick = tick,
                rankingRondaPlayer1 = round[0], rankingRondaPlayer2 = round[1], rankingRondaPlayer3 = round[2], rankingRondaPlayer4 = round[3],
                rankingPlayer1 = totals[0], rankingPlayer2 = totals[1], rankingPlayer3 = totals[2], rankingPlayer4 = totals[3],
                position1 = spawnPoints[0], position2 = spawnPoints[1], position3 = spawnPoints[2], position4 = spawnPoints[3]
            });
            StartCoroutine(StartRound(RoundBreak));
            return;
        }
        SendToAll(ProtocolsBall.GameOver, new GameOverMessage
        {
            rankingRondaPlayer1 = round[0], rankingRondaPlayer2 = round[1], rankingRondaPlayer3 = round[2], rankingRondaPlayer4 = round[3],
            rankingPlayer1 = totals[0], rankingPlayer2 = totals[1], rankingPlayer3 = totals[2], rankingPlayer4 = totals[3]
        });
        ReportToMaster();
        foreach (Slot slot in slots)
            Destroy(slot.ball.gameObject);
        slots.Clear();
        roundsEnded = 0;
        GetComponent<GameServer>().RegisterWithMaster();
    }

    int[] Points(System.Func<Slot, int> points)
    {
        int[] all = new int[4];
        for (int i = 0; i < slots.Count; i++)
            all[i] = points(slots[i]);
        return all;
    }

    /// <summary>Each player's xp (XpPerPoint a point) and achievements to the master; the only
    /// achievement this stand-in counts is the first, a game played.</summary>
    void ReportToMaster()
    {
        AchievementsAndExperienceMessage report = new AchievementsAndExperienceMessage();
        for (int i = 0; i < 4; i++)
        {
            Slot slot = i < slots.Count ? slots[i] : null;
            Player player = slot == null ? null : BaseServer.players.Find(p => p.connection == slot.connection);
            string n = (i + 1).ToString();
            Set(report, "player" + n + "Name", player != null ? player.name : "");
            Set(report, "player" + n + "BallPass", slot != null ? (float)slot.loadout.ballPass : 0f);
            Set(report, "expPlayer" + n, slot != null ? slot.total * XpPerPoint : 0);
            Set(report, "achievementsPlayer" + n, new[] { slot != null ? 1 : 0, 0, 0, 0, 0, 0, 0 });
        }
        GetComponent<GameServer>().master.Send(ProtocolsBall.AchievementsAndExperienceMessage, report);
    }
}
