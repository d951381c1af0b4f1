/*
 * Runs the client side of a match of up to four balls: it spawns each ball's visible model and
 * gear from item data stored before the scene loads, then on every fixed step reads the local
 * joystick, sends the input to the game addon and steps physics locally. The local ball is
 * predicted from its own input, while the other balls are pinned to the latest server snapshot
 * before each step. When a fresh snapshot arrives, all four rigidbodies are snapped to it and the
 * gap is kept as an error offset that shrinks each step, so the drawn ball does not jump.
 * SetPlayerNum and SetItems must run before Start. GameReady starts the first round, and public
 * methods such as ObjectUsed, MapMechanicReceived, NewRonda and GameOver apply items, map events,
 * round changes and final scores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using I2.Loc;
using MasterServerKit;

/// <summary>
/// Keeps one scene instance reachable through the static instance field. Much of its setup state is
/// static, so SetPlayerNum, SetItems and SetNames can fill it before this object exists and Start
/// can read it.
/// </summary>
public class BallController : MonoBehaviour
{
    /// <summary>
    /// Prefab for the marker drawn under the local ball. When useCircleBall is true, Start replaces
    /// this field with the spawned instance, so after Start it no longer refers to the prefab.
    /// </summary>
    public GameObject ballCircle;
    /// <summary>
    /// Set by SetItems for the local slot only. It is true when the local skin id equals the skin
    /// id of any other slot, and in that case Start adds the marker beneath the local ball.
    /// </summary>
    private static bool useCircleBall;

    //Speed
    float player_movement_impulse = 0.5f;

    /// <summary>
    /// Physics bodies for slots 1 to 4. The simulation moves only their rigidbodies. The visible
    /// models are separate smoothed objects that follow them.
    /// </summary>
    public GameObject client_player1;
    public GameObject client_player2;
    public GameObject client_player3;
    public GameObject client_player4;

    public static string playerUsername="Player";
    /// <summary>
    /// Names shown on the ranking panel and in the winner line. Both SetItems and SetNames write
    /// them, and whichever ran last wins.
    /// </summary>
    private static string player1Username = "Player1";
    private static string player2Username = "Player2";
    private static string player3Username = "Player3";
    private static string player4Username = "Player4";

    /// <summary>
    /// Complement ids saved by SetItems so that GetIdForSize can return them by slot.
    /// </summary>
    private static int complementId1;
    private static int complementId2;
    private static int complementId3;
    private static int complementId4;
    
    /// <summary>
    /// Visible models spawned from the skin prefabs in Start. They carry the weapon, complement and
    /// trail as children. They are never simulated: each fixed step moves them toward their
    /// rigidbody.
    /// </summary>
    [HideInInspector] public GameObject smoothed_client_player1;
    [HideInInspector] public GameObject smoothed_client_player2;
    [HideInInspector] public GameObject smoothed_client_player3;
    [HideInInspector] public GameObject smoothed_client_player4;

    /// <summary>
    /// Cached in Start from client_playerN. Every simulation step, reconciliation and getter works
    /// through these references.
    /// </summary>
    [HideInInspector] public Rigidbody client_rigidbody1;
    [HideInInspector] public Rigidbody client_rigidbody2;
    [HideInInspector] public Rigidbody client_rigidbody3;
    [HideInInspector] public Rigidbody client_rigidbody4;

    /// <summary>
    /// Accumulates elapsed time so the inner loop of FixedUpdate runs one simulation step for each
    /// whole dt collected.
    /// </summary>
    float client_timer;
    /// <summary>
    /// Local tick counter. It goes up once per live FixedUpdate, is sent with each input and is
    /// compared to the scheduled map event tick. NewRonda replaces it with the server's sync tick.
    /// </summary>
    uint client_tick_number;
    /// <summary>
    /// Ring size of the three per-tick buffers. A tick maps to slot tick % 1024, so tick 1030
    /// reuses slot 6, and any entry older than 1024 ticks has been overwritten.
    /// </summary>
    const int buffer_size = 1024;

    /// <summary>
    /// Joystick axes for one tick after the banana and reversed-control rules have been applied.
    /// </summary>
    struct Inputs
    {
        public float horizontal;
        public float vertical;
    }
    /// <summary>
    /// Per-tick input ring, indexed by tick % buffer_size.
    /// </summary>
    Inputs[] client_input_buffer;
    /// <summary>
    /// Pose of the local ball captured just before a simulation step.
    /// </summary>
    struct ClientState
    {
        public Vector3 position;
        public Quaternion rotation;
    }
    /// <summary>
    /// Pose ring: each slot holds the local ball's pose from before the step simulated at that
    /// tick.
    /// </summary>
    ClientState[] client_state_buffer;
    /// <summary>
    /// Latest server snapshot of all four balls. While used is false, it is a new snapshot not yet
    /// applied; the reconciliation block in FixedUpdate sets it back to true after snapping the
    /// rigidbodies. It is public; in this class only Start and InitializeServerStates write to it.
    /// </summary>
    public InputsStructs.StateMessage server_state_msgs;
    /// <summary>
    /// Copy of server_state_msgs taken at each tick, stored at the same ring index as the input.
    /// </summary>
    InputsStructs.StateMessage[] server_state_buffer;
    /// <summary>
    /// Offset between where a ball was drawn and where its rigidbody was snapped at the last
    /// reconciliation. It is added to the rigidbody position for drawing and shrinks by 10% each
    /// step, so a correction shows up gradually.
    /// </summary>
    Vector3 client_pos_error1;
    Vector3 client_pos_error2;
    Vector3 client_pos_error3;
    Vector3 client_pos_error4;
    /// <summary>
    /// Rotation counterpart of client_pos_error. Identity means there is no correction left to
    /// show.
    /// </summary>
    Quaternion client_rot_error1 = Quaternion.identity;
    Quaternion client_rot_error2 = Quaternion.identity;
    Quaternion client_rot_error3 = Quaternion.identity;
    Quaternion client_rot_error4 = Quaternion.identity;
    /// <summary>
    /// Filled by MapMechanicReceived for the ice, chess and dart maps. MapMechanics reads it when
    /// the scheduled tick comes.
    /// </summary>
    Vector3 mapMechanicPosition;
    /// <summary>
    /// Per-slot offsets and rotations from ItemsDb, used when Start spawns each weapon, complement
    /// and trail under its ball. They are static so SetItems can fill them before the scene object
    /// exists.
    /// </summary>
    private static Vector3 weaponPosition1;
    private static Vector3 weaponPosition2;
    private static Vector3 weaponPosition3;
    private static Vector3 weaponPosition4;
    private static Vector3 complementPosition1;
    private static Vector3 complementPosition2;
    private static Vector3 complementPosition3;
    private static Vector3 complementPosition4;
    private static Vector3 trailPosition1;
    private static Vector3 trailPosition2;
    private static Vector3 trailPosition3;
    private static Vector3 trailPosition4;
    private static Quaternion weaponRotation1;
    private static Quaternion weaponRotation2;
    private static Quaternion weaponRotation3;
    private static Quaternion weaponRotation4;
    private static Quaternion complementRotation1;
    private static Quaternion complementRotation2;
    private static Quaternion complementRotation3;
    private static Quaternion complementRotation4;
    /// <summary>
    /// Found by type in Start. Every outgoing message fetches the game addon through it.
    /// </summary>
    MasterServerKit.ClientAPI clientApi;
    /// <summary>
    /// Assigned in Awake so other scripts can reach the controller of the current scene.
    /// </summary>
    public static BallController instance;

    /// <summary>
    /// Prefabs chosen by SetItems. Start overwrites the weapon, complement and trail fields with
    /// the spawned instances, so those fields hold prefabs only until Start runs and SetItems must
    /// refill them before another Start.
    /// </summary>
    private static GameObject skinPlayer1;
    private static GameObject skinPlayer2;
    private static GameObject skinPlayer3;
    private static GameObject skinPlayer4;
    private static GameObject weaponPlayer1;
    private static GameObject weaponPlayer2;
    private static GameObject weaponPlayer3;
    private static GameObject weaponPlayer4;
    private static GameObject complementPlayer1;
    private static GameObject complementPlayer2;
    private static GameObject complementPlayer3;
    private static GameObject complementPlayer4;
    private static GameObject trailPlayer1;
    private static GameObject trailPlayer2;
    private static GameObject trailPlayer3;
    private static GameObject trailPlayer4;

    /// <summary>
    /// Per-slot values from ItemsDb.GetWeaponRadius, handed to the weapon rotation components in
    /// Start.
    /// </summary>
    private static float radiusWeapon1;
    private static float radiusWeapon2;
    private static float radiusWeapon3;
    private static float radiusWeapon4;

    /// <summary>
    /// Item objects paired with their numeric ids, which are sent to and received from the addon.
    /// The ids also serve as values of activeObject, where 0 means no item.
    /// </summary>
    public GameObject bomb;
    public const int BOMB = 1;
    public GameObject thunderClap;
    public const int THUNDERCLAP = 2;
	public GameObject changeControlls2000;
    public const int CHANGERCONTROLLS2000 = 3;
    public GameObject ghost;
    public const int GHOST = 4;
    public GameObject banana;
    public const int BANANA = 5;
    public GameObject cake;
    public const int CAKE = 6;
    public GameObject ultraSweetCandy;
    public const int ULTRASWEETCANDY = 7;
    public GameObject star;
    public const int STAR = 8;
    /// <summary>
    /// A single object serves both size items. CHANGESIZESMALL and CHANGESIZEBIG decide which
    /// ChangeSize method ObjectUsed calls.
    /// </summary>
    public GameObject changeSize;
    public const int CHANGESIZESMALL = 9;
    public const int CHANGESIZEBIG = 10;

    /// <summary>
    /// Source of the local player's axes, read once per simulated tick unless a banana has zeroed
    /// them.
    /// </summary>
    public Joystick joystick;
    private ClientAddonBall clientAddonBall;
    public static int playerId;
    /// <summary>
    /// Slot of the local player, 1 to 4, set by SetPlayerNum. It decides which ball the joystick
    /// drives and predicts, which weapon component each model gets, and who wins at GameOver.
    /// </summary>
    private static int playerNum;
    /// <summary>
    /// Number of joined players. With 2 or 3, Start and NewRonda hide the visible models of the
    /// unused slots.
    /// </summary>
    private static int playersCount;
    /// <summary>
    /// Map id from SetItems, compared against the map constants below.
    /// </summary>
    private static int mapId;
    /// <summary>
    /// Value passed to the map controller when the scheduled event fires.
    /// </summary>
    private static int mapMechanic;
    public Text name1Text;
    public Text name2Text;
    public Text name3Text;
    public Text name4Text;
    public Text ranking1Text;
    public Text ranking2Text;
    public Text ranking3Text;
    public Text ranking4Text;
    /// <summary>
    /// Its Animando bool goes true when a round starts and false in NewRonda.
    /// </summary>
    public Animator goAnimGame;
    public Text winnerText;
    public GameObject rankingPanel;

    /// <summary>
    /// Tick on which MapMechanics fires; uint.MaxValue means nothing is scheduled. FixedUpdate
    /// tests for exact equality, so an event whose tick has already passed never fires.
    /// </summary>
    private uint tickInWhichShouldDoMechanic=uint.MaxValue;
    /// <summary>
    /// Map ids for mapId. FUTURE and CEMETERY have no branch in MapMechanicReceived or
    /// MapMechanics, so they schedule nothing.
    /// </summary>
    public const int CAT = 1;
    public const int ICE = 2;
    public const int CHESS = 3;
    public const int DART = 4;
    public const int STUMP = 5;
    public const int ARABIC = 6;
    public const int STADIUM = 7;
    public const int FUTURE = 8;
    public const int CEMETERY = 9;

    /// <summary>
    /// While true, each tick's axes are negated before they are sent and simulated.
    /// </summary>
    public bool changeControlls2000Used;

    /// <summary>
    /// True only while a round is being played. When it is false, FixedUpdate, SendObjectUsed and
    /// BolaFuera do nothing.
    /// </summary>
    private bool rondaEmpezada=false;
    /// <summary>
    /// Number of rounds started by NewRonda, counting from 0.
    /// </summary>
    private int ronda=0;
    /// <summary>
    /// FixedUpdate runs only while this byte equals ronda. After NewRonda increments ronda, the
    /// simulation waits until this is set to the same count.
    /// </summary>
    public byte rondaRecibida=0;

    /// <summary>
    /// Item currently in play. SendObjectUsed refuses a bomb or thunderclap while this is not 0.
    /// NewRonda and SetActiveObject reset it.
    /// </summary>
    private int activeObject = 0;
    private bool playerAlive = true;

    /// <summary>
    /// Set to true on each accepted item use and each round reset, always together with
    /// Reel.instance.ResetPosition.
    /// </summary>
    public bool SpinAllowed=true;
    /// <summary>
    /// Seconds left in the round. FixedUpdate counts it down, and Start and ResetTimeRound set it
    /// back to 90.
    /// </summary>
    float timeRound = 90f;
    public Text timeRoundText;
    public Text roundText;

    /// <summary>
    /// Particle systems of the spawned trails. FixedUpdate plays or stops them according to ball
    /// speed.
    /// </summary>
    ParticleSystem particleSystemTrailPlayer1;
    ParticleSystem particleSystemTrailPlayer2;
    ParticleSystem particleSystemTrailPlayer3;
    ParticleSystem particleSystemTrailPlayer4;

    public bool disableControllerCollider = false;

    /// <summary>
    /// True until the ready message is sent. Update clears it so PlayerReady goes out once.
    /// </summary>
    private bool leido = true;

    /// <summary>
    /// Unity runs every Awake in a scene before any Start, so instance is set before other scripts'
    /// Start methods look it up.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        AudioManager.audioSourceMusicMenu.Stop();

        // Each visible ball is spawned from its skin prefab at its physics body's position.
        // Weapon, complement and trail are then spawned as children at the stored offsets. This
        // needs SetItems to have run first, and afterwards each static field holds the new
        // instance in place of its prefab.
        smoothed_client_player1 = Instantiate(skinPlayer1, client_player1.transform.position, Quaternion.identity);
        weaponPlayer1 = Instantiate(weaponPlayer1, client_player1.transform.position + weaponPosition1, weaponRotation1, smoothed_client_player1.transform);
        complementPlayer1 = Instantiate(complementPlayer1, client_player1.transform.position + complementPosition1, complementRotation1, smoothed_client_player1.transform);
        trailPlayer1 = Instantiate(trailPlayer1, client_player1.transform.position + trailPosition1, Quaternion.identity, smoothed_client_player1.transform);

        smoothed_client_player2 = Instantiate(skinPlayer2, client_player2.transform.position, Quaternion.identity);
        weaponPlayer2 = Instantiate(weaponPlayer2, client_player2.transform.position + weaponPosition2, weaponRotation2, smoothed_client_player2.transform);
        complementPlayer2 = Instantiate(complementPlayer2, client_player2.transform.position + complementPosition2, complementRotation2, smoothed_client_player2.transform);
        trailPlayer2 = Instantiate(trailPlayer2, client_player2.transform.position + trailPosition2, Quaternion.identity, smoothed_client_player2.transform);

        smoothed_client_player3 = Instantiate(skinPlayer3, client_player3.transform.position, Quaternion.identity);
        weaponPlayer3 = Instantiate(weaponPlayer3, client_player3.transform.position + weaponPosition3, weaponRotation3, smoothed_client_player3.transform);
        complementPlayer3 = Instantiate(complementPlayer3, client_player3.transform.position + complementPosition3, complementRotation3, smoothed_client_player3.transform);
        trailPlayer3 = Instantiate(trailPlayer3, client_player3.transform.position + trailPosition3, Quaternion.identity, smoothed_client_player3.transform);

        smoothed_client_player4 = Instantiate(skinPlayer4, client_player4.transform.position, Quaternion.identity);
        weaponPlayer4 = Instantiate(weaponPlayer4, client_player4.transform.position + weaponPosition4, weaponRotation4, smoothed_client_player4.transform);
        complementPlayer4 = Instantiate(complementPlayer4, client_player4.transform.position + complementPosition4, complementRotation4, smoothed_client_player4.transform);
        trailPlayer4 = Instantiate(trailPlayer4, client_player4.transform.position + trailPosition4, Quaternion.identity, smoothed_client_player4.transform);

        // Rigidbodies are cached only after the models exist. InitializeServerStates and every
        // fixed step rely on these references.
        client_rigidbody1 = client_player1.GetComponent<Rigidbody>();
        client_rigidbody2 = client_player2.GetComponent<Rigidbody>();
        client_rigidbody3 = client_player3.GetComponent<Rigidbody>();
        client_rigidbody4 = client_player4.GetComponent<Rigidbody>();

        Debug.Log(useCircleBall);
        // The local slot gets RotateWeaponComplementPlayer without a rigidbody; each other slot
        // gets RotateWeaponComplementOthers with its rigidbody and slot number. The last value per
        // slot is the same in all four branches (225, 315, 495, 405), and ResetWeaponsAngle
        // restores those same values each round.
        if (playerNum == 1)
        {
            Debug.Log("1");
            smoothed_client_player1.AddComponent<RotateWeaponComplementPlayer>().SetWeaponComplement(
                weaponPlayer1, complementPlayer1,
                weaponPosition1, complementPosition1,
                weaponRotation1, complementRotation1, radiusWeapon1, 225f);
            smoothed_client_player2.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer2, complementPlayer2,
                weaponPosition2, complementPosition2,
                weaponRotation2, complementRotation2,
                client_rigidbody2, 2, radiusWeapon2, 315f);
            smoothed_client_player3.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer3, complementPlayer3,
                weaponPosition3, complementPosition3,
                weaponRotation3, complementRotation3,
                client_rigidbody3, 3, radiusWeapon3,495f);
            smoothed_client_player4.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer4, complementPlayer4,
                weaponPosition4, complementPosition4,
                weaponRotation4, complementRotation4,
                client_rigidbody4, 4, radiusWeapon4, 405f);

            // The marker is placed 0.4 below the ball's centre, turned -90 degrees about X and
            // parented to the local visible model. BallCircle receives the same rotation and the
            // value 0.3.
            if (useCircleBall)
			{
                ballCircle = Instantiate(ballCircle, new Vector3(client_player1.transform.position.x, client_player1.transform.position.y-0.4f, client_player1.transform.position.z), Quaternion.Euler(-90f, 0f, 0f), smoothed_client_player1.transform);
                smoothed_client_player1.AddComponent<BallCircle>().SetCircle(ballCircle, Quaternion.Euler(-90f, 0f, 0f), 0.3f);
            }
        }
        else if (playerNum == 2)
        {
            Debug.Log("2");
            smoothed_client_player1.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer1, complementPlayer1,
                weaponPosition1, complementPosition1,
                weaponRotation1, complementRotation1,
                client_rigidbody1, 1, radiusWeapon1, 225f);
            smoothed_client_player2.AddComponent<RotateWeaponComplementPlayer>().SetWeaponComplement(
                weaponPlayer2, complementPlayer2,
                weaponPosition2, complementPosition2,
                weaponRotation2, complementRotation2, radiusWeapon2, 315f);
            smoothed_client_player3.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer3, complementPlayer3,
                weaponPosition3, complementPosition3,
                weaponRotation3, complementRotation3,
                client_rigidbody3, 3, radiusWeapon3, 495f);
            smoothed_client_player4.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer4, complementPlayer4,
                weaponPosition4, complementPosition4,
                weaponRotation4, complementRotation4,
                client_rigidbody4, 4, radiusWeapon4, 405f);

            if (useCircleBall)
			{
                ballCircle = Instantiate(ballCircle, new Vector3(client_player2.transform.position.x, client_player2.transform.position.y - 0.4f, client_player2.transform.position.z), Quaternion.Euler(-90f, 0f, 0f), smoothed_client_player2.transform);
                smoothed_client_player2.AddComponent<BallCircle>().SetCircle(ballCircle, Quaternion.Euler(-90f, 0f, 0f), 0.3f);
            }
        }
		else if (playerNum == 3)
		{
            Debug.Log("3");
            smoothed_client_player1.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer1, complementPlayer1,
                weaponPosition1, complementPosition1,
                weaponRotation1, complementRotation1,
                client_rigidbody1, 1, radiusWeapon1, 225f);
            smoothed_client_player2.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer2, complementPlayer2,
                weaponPosition2, complementPosition2,
                weaponRotation2, complementRotation2,
                client_rigidbody2, 2, radiusWeapon2, 315f);
            smoothed_client_player3.AddComponent<RotateWeaponComplementPlayer>().SetWeaponComplement(
                weaponPlayer3, complementPlayer3,
                weaponPosition3, complementPosition3,
                weaponRotation3, complementRotation3,
                radiusWeapon3, 495f);
            smoothed_client_player4.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer4, complementPlayer4,
                weaponPosition4, complementPosition4,
                weaponRotation4, complementRotation4,
                client_rigidbody4, 4, radiusWeapon4, 405f);

            if (useCircleBall)
			{
                ballCircle = Instantiate(ballCircle, new Vector3(client_player3.transform.position.x, client_player3.transform.position.y - 0.4f, client_player3.transform.position.z), Quaternion.Euler(-90f, 0f, 0f), smoothed_client_player3.transform);
                smoothed_client_player3.AddComponent<BallCircle>().SetCircle(ballCircle, Quaternion.Euler(-90f, 0f, 0f), 0.3f);
            }
        }
		else if (playerNum == 4)
		{
            Debug.Log("4");
            smoothed_client_player1.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer1, complementPlayer1,
                weaponPosition1, complementPosition1,
                weaponRotation1, complementRotation1,
                client_rigidbody1, 1, radiusWeapon1, 225f);
            smoothed_client_player2.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer2, complementPlayer2,
                weaponPosition2, complementPosition2,
                weaponRotation2, complementRotation2,
                client_rigidbody2, 2, radiusWeapon2, 315f);
            smoothed_client_player3.AddComponent<RotateWeaponComplementOthers>().SetWeaponComplement(
                weaponPlayer3, complementPlayer3,
                weaponPosition3, complementPosition3,
                weaponRotation3, complementRotation3,
                client_rigidbody3, 3, radiusWeapon3, 495f);
            smoothed_client_player4.AddComponent<RotateWeaponComplementPlayer>().SetWeaponComplement(
                weaponPlayer4, complementPlayer4,
                weaponPosition4, complementPosition4,
                weaponRotation4, complementRotation4,
                radiusWeapon4, 405f);

            if (useCircleBall)
			{
                ballCircle = Instantiate(ballCircle, new Vector3(client_player4.transform.position.x, client_player4.transform.position.y - 0.4f, client_player4.transform.position.z), Quaternion.Euler(-90f, 0f, 0f), smoothed_client_player4.transform);
                smoothed_client_player4.AddComponent<BallCircle>().SetCircle(ballCircle, Quaternion.Euler(-90f, 0f, 0f), 0.3f);
            }
        }

        // Only the visible models of the unused slots are hidden here; their physics bodies stay
        // active.
        if (playersCount == 2)
        {
            smoothed_client_player3.SetActive(false);
            smoothed_client_player4.SetActive(false);
        }
        else if (playersCount == 3)
        {
            smoothed_client_player4.SetActive(false);
        }

        // FixedUpdate plays and stops these every step, so each spawned trail needs a
        // ParticleSystem component.
        particleSystemTrailPlayer1 = trailPlayer1.GetComponent<ParticleSystem>();
        particleSystemTrailPlayer2 = trailPlayer2.GetComponent<ParticleSystem>();
        particleSystemTrailPlayer3 = trailPlayer3.GetComponent<ParticleSystem>();
        particleSystemTrailPlayer4 = trailPlayer4.GetComponent<ParticleSystem>();

        // A trail may lack a SigueBola component. When one is present, it is given the matching
        // slot's rigidbody.
        SigueBola aux = trailPlayer1.GetComponent<SigueBola>();
        if (aux)
        {
            aux.rigid = client_rigidbody1;
        }
        aux = trailPlayer2.GetComponent<SigueBola>();
        if (aux)
        {
            aux.rigid = client_rigidbody2;
        }
        aux = trailPlayer3.GetComponent<SigueBola>();
        if (aux)
        {
            aux.rigid = client_rigidbody3;
        }
        aux = trailPlayer4.GetComponent<SigueBola>();
        if (aux)
        {
            aux.rigid = client_rigidbody4;
        }

        //For local simulation
        client_timer = 0.0f;
        // Ticks start at 0 for the first round. NewRonda later replaces the count with the
        // server's sync tick.
        client_tick_number = 0;

        // The three rings are allocated once with buffer_size slots and reused for the whole
        // match.
        client_state_buffer = new ClientState[buffer_size];
        client_input_buffer = new Inputs[buffer_size];
        server_state_buffer = new InputsStructs.StateMessage[buffer_size];
        server_state_msgs = new InputsStructs.StateMessage();

        // Must come after the rigidbody caching above, since it reads their positions.
        InitializeServerStates();

        // Clock and round label for the first round. Later rounds are reset by ResetTimeRound.
        timeRound = 90f;
        timeRoundText.text = "01:30";
        roundText.text = "1/3";
        
        // Found by type. GetGameClientAddon on it is called for each message to the addon.
        clientApi = FindObjectOfType <ClientAPI> ();

        // On the ice map every ball gets a sorting group at order 1 in Default, so each ball and its
        // children sort as one unit.
        if (mapId == ICE)
        {
            smoothed_client_player1.AddComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Default";
            smoothed_client_player1.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 1;
            smoothed_client_player2.AddComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Default";
            smoothed_client_player2.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 1;
            smoothed_client_player3.AddComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Default";
            smoothed_client_player3.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 1;
            smoothed_client_player4.AddComponent<UnityEngine.Rendering.SortingGroup>().sortingLayerName = "Default";
            smoothed_client_player4.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder = 1;
        }

        // Trails start stopped and only play once FixedUpdate sees a ball moving.
        particleSystemTrailPlayer1.Stop();
        particleSystemTrailPlayer2.Stop();
        particleSystemTrailPlayer3.Stop();
        particleSystemTrailPlayer4.Stop();
    }

    // Update is called once per frame
    void Update()
    {
		// Polls every frame until the async operation exposed by ClientAddonBall has finished,
		// then reports this player as ready once; clearing leido stops it from repeating.
		if (ClientAddonBall.async.isDone && leido == true)
        {
            leido = false;
            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
            addon.PlayerReady();
        }
    }

    /// <summary>
    /// Starts the first round through StartTheGame, which waits 2 seconds.
    /// </summary>
    public void GameReady()
    {
        StartCoroutine(StartTheGame());
    }

    /// <summary>
    /// After 2 seconds, sets the flag that lets FixedUpdate and item use run, and starts the
    /// Animando animation.
    /// </summary>
    IEnumerator StartTheGame()
    {
        yield return new WaitForSeconds(2f);
        rondaEmpezada = true;
        goAnimGame.SetBool("Animando", true);
    }

    /// <summary>
    /// Seeds the first snapshot from each body's scene position, with identity rotation and zero
    /// motion. used is set to true, so the first steps treat the snapshot as already applied and do
    /// not snap the bodies to it.
    /// </summary>
    void InitializeServerStates()
    {
        //Register the server state (overriding client state if it was present)
        server_state_msgs.tick_number = 0;
        server_state_msgs.used = true;

        server_state_msgs.position1 = client_rigidbody1.transform.position;
        server_state_msgs.rotation1 = Quaternion.identity;
        server_state_msgs.velocity1 = Vector3.zero;
        server_state_msgs.angular_velocity1 = Vector3.zero;

        server_state_msgs.position2 = client_rigidbody2.transform.position;
        server_state_msgs.rotation2 = Quaternion.identity;
        server_state_msgs.velocity2 = Vector3.zero;
        server_state_msgs.angular_velocity2 = Vector3.zero;

        server_state_msgs.position3 = client_rigidbody3.transform.position;
        server_state_msgs.rotation3 = Quaternion.identity;
        server_state_msgs.velocity3 = Vector3.zero;
        server_state_msgs.angular_velocity3 = Vector3.zero;

        server_state_msgs.position4 = client_rigidbody4.transform.position;
        server_state_msgs.rotation4 = Quaternion.identity;
        server_state_msgs.velocity4 = Vector3.zero;
        server_state_msgs.angular_velocity4 = Vector3.zero;
    }

    /// <summary>
    /// Runs only while a round is live and ronda matches rondaRecibida. In order, it updates the
    /// clock, fires a due map event, hides balls the snapshot places at zero, switches trails, and
    /// then, for the local slot, records and sends input, steps physics, reconciles a new snapshot
    /// and moves the visible models.
    /// </summary>
    void FixedUpdate()
	{
        if (rondaEmpezada && ronda == rondaRecibida)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the clock drops by one
            // step per call.
            timeRound -= Time.deltaTime;

            // The cast applies to timeRound before the division. For example, 75.4 becomes 75,
            // giving 1 minute and 15 seconds, shown as 1:15; 9.9 is shown as 0:09. Minutes are not
            // padded, seconds are padded to two digits.
            int minutos = (int)timeRound / 60;
            int segundos = (int)timeRound % 60;
            timeRoundText.text = minutos + ":" + segundos.ToString().PadLeft(2, '0');

            // Fires the stored map event only on the tick whose number equals the scheduled one.
            if (tickInWhichShouldDoMechanic == client_tick_number)
            {
                MapMechanics();
            }

            // comprobar SM
            if (server_state_msgs.position1 == Vector3.zero && smoothed_client_player1.activeSelf)
            {
                // A snapshot position of exactly (0,0,0) for a slot that is still shown hides both
                // that slot's model and its physics body, and sets Bomb.instance.exploded if a
                // bomb exists. The activeSelf test makes this happen once per round, because only
                // NewRonda reactivates the objects.
                Debug.Log("teMato");
                smoothed_client_player1.SetActive(false);
                client_player1.SetActive(false);
                if (Bomb.instance)
                    Bomb.instance.exploded = true;
            }
            if (server_state_msgs.position2 == Vector3.zero && smoothed_client_player2.activeSelf)
            {
                Debug.Log("teMato");
                smoothed_client_player2.SetActive(false);
                client_player2.SetActive(false);
                if (Bomb.instance)
                    Bomb.instance.exploded = true;
            }
            if (server_state_msgs.position3 == Vector3.zero && smoothed_client_player3.activeSelf)
            {
                Debug.Log("teMato");
                smoothed_client_player3.SetActive(false);
                client_player3.SetActive(false);
                if (Bomb.instance)
                    Bomb.instance.exploded = true;
            }
            if (server_state_msgs.position4 == Vector3.zero && smoothed_client_player4.activeSelf)
            {
                Debug.Log("teMato");
                smoothed_client_player4.SetActive(false);
                client_player4.SetActive(false);
                if (Bomb.instance)
                    Bomb.instance.exploded = true;
            }

            // The trail plays while the ball moves at 0.4 or more along x or z, and stops once
            // both are below 0.4; vertical speed alone does not count. Checking isPlaying avoids
            // restarting a system that is already running.
            if (!(System.Math.Abs(client_rigidbody1.velocity.x) < 0.4f && System.Math.Abs(client_rigidbody1.velocity.z) < 0.4f))
            {
                if (!particleSystemTrailPlayer1.isPlaying)
                    particleSystemTrailPlayer1.Play();
            }
            else
                particleSystemTrailPlayer1.Stop();

            if (!(System.Math.Abs(client_rigidbody2.velocity.x) < 0.4f && System.Math.Abs(client_rigidbody2.velocity.z) < 0.4f))
            {
                if (!particleSystemTrailPlayer2.isPlaying)
                    particleSystemTrailPlayer2.Play();
            }
            else
                particleSystemTrailPlayer2.Stop();

            if (!(System.Math.Abs(client_rigidbody3.velocity.x) < 0.4f && System.Math.Abs(client_rigidbody3.velocity.z) < 0.4f))
            {
                if (!particleSystemTrailPlayer3.isPlaying)
                    particleSystemTrailPlayer3.Play();
            }
            else
                particleSystemTrailPlayer3.Stop();

            if (!(System.Math.Abs(client_rigidbody4.velocity.x) < 0.4f && System.Math.Abs(client_rigidbody4.velocity.z) < 0.4f))
            {
                if (!particleSystemTrailPlayer4.isPlaying)
                    particleSystemTrailPlayer4.Play();
            }
            else
                particleSystemTrailPlayer4.Stop();

            // The four branches below differ only in which slot is local: that slot's Step method
            // is called, its model is drawn at rigidbody plus error, and the other models are
            // lerped. Any playerNum other than 1, 2 or 3 takes the last branch as slot 4.
            if (playerNum == 1)
            {
                // dt is the fixed step. Because client_timer also grows by that step on each call,
                // the loop normally runs once per FixedUpdate.
                float dt =Time.fixedDeltaTime;

                client_timer += Time.deltaTime;

                while (client_timer >= dt)
                {
                    client_timer -= dt;

                    // Ring index for this tick. For example, tick 2050 uses slot 2 (2050 % 1024).
                    uint buffer_slot = client_tick_number % buffer_size;

                    Inputs inputs;
                    // While Banana.bananaPisada is set, the local input is zero both for sending
                    // and for simulating.
                    if (Banana.bananaPisada)
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }
                    else
                    {
                        inputs.horizontal = joystick.Horizontal;
                        inputs.vertical = joystick.Vertical;
                    }
                    // Reversal is applied after the banana check, so it covers both input sources,
                    // and the addon receives the reversed axes.
                    if (changeControlls2000Used)
                    {
                        inputs.horizontal *= -1;
                        inputs.vertical *= -1;
                    }
                    
                    if (client_tick_number % 1 == 0)
                    {
                        // The addon is fetched anew each tick. Note the argument order: vertical
                        // is passed before horizontal.
                        ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>();
                        addon.SendInputs(Time.timeSinceLevelLoad, client_tick_number, inputs.vertical, inputs.horizontal);
                    }
                    else
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }

                    // The input and the current snapshot are both stored under this tick's slot
                    // before the step runs.
                    client_input_buffer[buffer_slot] = inputs;
                    server_state_buffer[buffer_slot] = server_state_msgs;

                    //Store current state
                    if (!server_state_msgs.used)
                    {
                        // If a snapshot is still unapplied, the other three bodies are first
                        // forced to it and then stepped. Otherwise only the local pose is
                        // recorded, and the step continues from the bodies as they are. The
                        // snapshot argument is the copy just stored in the ring, so it equals
                        // server_state_msgs.
                        ClientStoreCurrentStateAndStep1(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                    else
                    {
                        UsedClientStoreCurrentStateAndStep1(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                }

                // Reconciles a new snapshot: it captures where each ball is drawn (rigidbody plus
                // error), snaps all four rigidbodies to the server's pose and motion, and stores
                // the difference as the new error so the drawn pose does not jump. Example: drawn
                // x 5.0, server x 4.6 gives an error of 0.4, so the next step draws 4.6 + 0.36 =
                // 4.96, plus any movement.
                if (!server_state_msgs.used)
				{
                    // Set first, so this snapshot is applied only once; the next snapshot has to
                    // arrive with used false.
                    server_state_msgs.used = true;

                    Vector3 cur_pos1 = client_rigidbody1.position + client_pos_error1;
                    Quaternion cur_rot1 = client_rigidbody1.rotation * client_rot_error1;

                    //**player2**
                    Vector3 cur_pos2 = client_rigidbody2.position + client_pos_error2;
                    Quaternion cur_rot2 = client_rigidbody2.rotation * client_rot_error2;
                    //**player3**
                    Vector3 cur_pos3 = client_rigidbody3.position + client_pos_error3;
                    Quaternion cur_rot3 = client_rigidbody3.rotation * client_rot_error3;
                    //**player4**
                    Vector3 cur_pos4 = client_rigidbody4.position + client_pos_error4;
                    Quaternion cur_rot4 = client_rigidbody4.rotation * client_rot_error4;

			        uint buffer_slot = server_state_msgs.tick_number % buffer_size;

                    // Position, rotation, velocity and angular velocity are all overwritten, so
                    // the following step starts from the server's state for every ball, the local
                    // one included.
                    client_rigidbody1.position = server_state_msgs.position1;
                    client_rigidbody1.rotation = server_state_msgs.rotation1;
                    client_rigidbody1.velocity = server_state_msgs.velocity1;
                    client_rigidbody1.angularVelocity = server_state_msgs.angular_velocity1;

                    client_rigidbody2.position = server_state_msgs.position2;
                    client_rigidbody2.rotation = server_state_msgs.rotation2;
                    client_rigidbody2.velocity = server_state_msgs.velocity2;
                    client_rigidbody2.angularVelocity = server_state_msgs.angular_velocity2;

                    client_rigidbody3.position = server_state_msgs.position3;
                    client_rigidbody3.rotation = server_state_msgs.rotation3;
                    client_rigidbody3.velocity = server_state_msgs.velocity3;
                    client_rigidbody3.angularVelocity = server_state_msgs.angular_velocity3;

                    client_rigidbody4.position = server_state_msgs.position4;
                    client_rigidbody4.rotation = server_state_msgs.rotation4;
                    client_rigidbody4.velocity = server_state_msgs.velocity4;
                    client_rigidbody4.angularVelocity = server_state_msgs.angular_velocity4;

                    // Quaternion.Inverse(new) * old is the rotation that carries the snapped
                    // rotation back to the drawn one, so new * error equals the rotation that was
                    // on screen.
                    client_pos_error1 = cur_pos1 - client_rigidbody1.position;
                    client_rot_error1 = Quaternion.Inverse(client_rigidbody1.rotation) * cur_rot1;

                    client_pos_error2 = cur_pos2 - client_rigidbody2.position;
                    client_rot_error2 = Quaternion.Inverse(client_rigidbody2.rotation) * cur_rot2;

                    client_pos_error3 = cur_pos3 - client_rigidbody3.position;
                    client_rot_error3 = Quaternion.Inverse(client_rigidbody3.rotation) * cur_rot3;

                    client_pos_error4 = cur_pos4 - client_rigidbody4.position;
                    client_rot_error4 = Quaternion.Inverse(client_rigidbody4.rotation) * cur_rot4;
                }

                // Advanced once per FixedUpdate, after the inner loop, not once per loop pass.
                client_tick_number++;

                // The position error decays by 10% per step: an offset of 1.0 falls to about 0.35
                // after 10 steps (0.9^10). The rotation error moves a tenth of the way toward
                // identity each step.
                client_pos_error1 *= 0.9f;
                client_rot_error1 = Quaternion.Slerp(client_rot_error1, Quaternion.identity, 0.1f);

                client_pos_error2 *= 0.9f;
                client_rot_error2 = Quaternion.Slerp(client_rot_error2, Quaternion.identity, 0.1f);

                client_pos_error3 *= 0.9f;
                client_rot_error3 = Quaternion.Slerp(client_rot_error3, Quaternion.identity, 0.1f);

                client_pos_error4 *= 0.9f;
                client_rot_error4 = Quaternion.Slerp(client_rot_error4, Quaternion.identity, 0.1f);

                // Only the local model is drawn at rigidbody plus error; the others ignore
                // client_pos_error and are lerped with t = Time.deltaTime * 30. With a 0.02 s
                // step, t is 0.6 and closes 60% of the gap per step. Vector3.Lerp clamps t, so a
                // step of 1/30 s or longer snaps them.
                smoothed_client_player1.transform.position = client_rigidbody1.position + client_pos_error1;
                smoothed_client_player1.transform.rotation = client_rigidbody1.rotation * client_rot_error1;
                
                smoothed_client_player2.transform.position = Vector3.Lerp(smoothed_client_player2.transform.position, client_rigidbody2.transform.position, Time.deltaTime * 30);
                smoothed_client_player2.transform.rotation = client_rigidbody2.rotation * client_rot_error2;
                
                smoothed_client_player3.transform.position = Vector3.Lerp(smoothed_client_player3.transform.position, client_rigidbody3.transform.position, Time.deltaTime * 30);
                smoothed_client_player3.transform.rotation = client_rigidbody3.rotation * client_rot_error3;

                smoothed_client_player4.transform.position = Vector3.Lerp(smoothed_client_player4.transform.position, client_rigidbody4.transform.position, Time.deltaTime * 30);
                smoothed_client_player4.transform.rotation = client_rigidbody4.rotation * client_rot_error4;
            }
            else
            if (playerNum == 2)
            {
                // Same flow as the slot 1 branch, with slot 2 as the local ball.
                float dt = Time.fixedDeltaTime;

                client_timer += Time.deltaTime;

                while (client_timer >= dt)
                {
                    client_timer -= dt;

                    uint buffer_slot = client_tick_number % buffer_size;

                    Inputs inputs;
                    if (Banana.bananaPisada)
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }
                    else
                    {
                        inputs.horizontal = joystick.Horizontal;
                        inputs.vertical = joystick.Vertical;
                    }

                    if (changeControlls2000Used)
                    {
                        inputs.horizontal *= -1;
                        inputs.vertical *= -1;
                    }

                    if (client_tick_number % 1 == 0)
                    {
                        ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>();
                        addon.SendInputs(Time.timeSinceLevelLoad, client_tick_number, inputs.vertical, inputs.horizontal);
                    }
                    else
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }

                    client_input_buffer[buffer_slot] = inputs;
                    server_state_buffer[buffer_slot] = server_state_msgs;

                    //Store current state
                    if (!server_state_msgs.used)
                    {
                        // Slot 2's variant of the step, chosen the same way by the snapshot's used
                        // flag.
                        ClientStoreCurrentStateAndStep2(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                    else
                    {
                        UsedClientStoreCurrentStateAndStep2(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                }

                if (!server_state_msgs.used)
                {
                    server_state_msgs.used = true;

                    //**player1**
                    Vector3 cur_pos1 = client_rigidbody1.position + client_pos_error1;
                    Quaternion cur_rot1 = client_rigidbody1.rotation * client_rot_error1;
                    //**player2**
                    Vector3 cur_pos2 = client_rigidbody2.position + client_pos_error2;
                    Quaternion cur_rot2 = client_rigidbody2.rotation * client_rot_error2;
                    //**player3**
                    Vector3 cur_pos3 = client_rigidbody3.position + client_pos_error3;
                    Quaternion cur_rot3 = client_rigidbody3.rotation * client_rot_error3;
                    //**player4**
                    Vector3 cur_pos4 = client_rigidbody4.position + client_pos_error4;
                    Quaternion cur_rot4 = client_rigidbody4.rotation * client_rot_error4;

                    uint buffer_slot = server_state_msgs.tick_number % buffer_size;

                    client_rigidbody1.position = server_state_msgs.position1;
                    client_rigidbody1.rotation = server_state_msgs.rotation1;
                    client_rigidbody1.velocity = server_state_msgs.velocity1;
                    client_rigidbody1.angularVelocity = server_state_msgs.angular_velocity1;

                    client_rigidbody2.position = server_state_msgs.position2;
                    client_rigidbody2.rotation = server_state_msgs.rotation2;
                    client_rigidbody2.velocity = server_state_msgs.velocity2;
                    client_rigidbody2.angularVelocity = server_state_msgs.angular_velocity2;
                    
                    client_rigidbody3.position = server_state_msgs.position3;
                    client_rigidbody3.rotation = server_state_msgs.rotation3;
                    client_rigidbody3.velocity = server_state_msgs.velocity3;
                    client_rigidbody3.angularVelocity = server_state_msgs.angular_velocity3;

                    client_rigidbody4.position = server_state_msgs.position4;
                    client_rigidbody4.rotation = server_state_msgs.rotation4;
                    client_rigidbody4.velocity = server_state_msgs.velocity4;
                    client_rigidbody4.angularVelocity = server_state_msgs.angular_velocity4;
                    
                    client_pos_error1 = cur_pos1 - client_rigidbody1.position;
                    client_rot_error1 = Quaternion.Inverse(client_rigidbody1.rotation) * cur_rot1;

                    client_pos_error2 = cur_pos2 - client_rigidbody2.position;
                    client_rot_error2 = Quaternion.Inverse(client_rigidbody2.rotation) * cur_rot2;

                    client_pos_error3 = cur_pos3 - client_rigidbody3.position;
                    client_rot_error3 = Quaternion.Inverse(client_rigidbody3.rotation) * cur_rot3;

                    client_pos_error4 = cur_pos4 - client_rigidbody4.position;
                    client_rot_error4 = Quaternion.Inverse(client_rigidbody4.rotation) * cur_rot4;
                }

                client_tick_number++;

                client_pos_error1 *= 0.9f;
                client_rot_error1 = Quaternion.Slerp(client_rot_error1, Quaternion.identity, 0.1f);

                client_pos_error2 *= 0.9f;
                client_rot_error2 = Quaternion.Slerp(client_rot_error2, Quaternion.identity, 0.1f);

                client_pos_error3 *= 0.9f;
                client_rot_error3 = Quaternion.Slerp(client_rot_error3, Quaternion.identity, 0.1f);

                client_pos_error4 *= 0.9f;
                client_rot_error4 = Quaternion.Slerp(client_rot_error4, Quaternion.identity, 0.1f);

                // Slot 2 is drawn with its error offset; slots 1, 3 and 4 are lerped toward their
                // rigidbodies.
                smoothed_client_player2.transform.position = client_rigidbody2.position + client_pos_error2;
                smoothed_client_player2.transform.rotation = client_rigidbody2.rotation * client_rot_error2;

                smoothed_client_player1.transform.position = Vector3.Lerp(smoothed_client_player1.transform.position, client_rigidbody1.transform.position, Time.deltaTime * 30);
                smoothed_client_player1.transform.rotation = client_rigidbody1.rotation * client_rot_error1;

                
                smoothed_client_player3.transform.position = Vector3.Lerp(smoothed_client_player3.transform.position, client_rigidbody3.transform.position, Time.deltaTime * 30);
                smoothed_client_player3.transform.rotation = client_rigidbody3.rotation * client_rot_error3;

                smoothed_client_player4.transform.position = Vector3.Lerp(smoothed_client_player4.transform.position, client_rigidbody4.transform.position, Time.deltaTime * 30);
                smoothed_client_player4.transform.rotation = client_rigidbody4.rotation * client_rot_error4;
            }
            else
            if (playerNum == 3)
            {
                // Same flow again, with slot 3 as the local ball.
                float dt = Time.fixedDeltaTime;

                client_timer += Time.deltaTime;

                while (client_timer >= dt)
                {
                    client_timer -= dt;

                    uint buffer_slot = client_tick_number % buffer_size;

                    Inputs inputs;
                    if (Banana.bananaPisada)
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }
                    else
                    {
                        inputs.horizontal = joystick.Horizontal;
                        inputs.vertical = joystick.Vertical;
                    }

                    if (changeControlls2000Used)
                    {
                        inputs.horizontal *= -1;
                        inputs.vertical *= -1;
                    }

                    if (client_tick_number % 1 == 0)
                    {
                        ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>();
                        addon.SendInputs(Time.timeSinceLevelLoad, client_tick_number, inputs.vertical, inputs.horizontal);
                    }
                    else
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }

                    client_input_buffer[buffer_slot] = inputs;
                    server_state_buffer[buffer_slot] = server_state_msgs;

                    //Store current state
                    if (!server_state_msgs.used)
                    {
                        ClientStoreCurrentStateAndStep3(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                    else
                    {
                        UsedClientStoreCurrentStateAndStep3(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                }

                if (!server_state_msgs.used)
                {
                    server_state_msgs.used = true;

                    //**player1**
                    Vector3 cur_pos1 = client_rigidbody1.position + client_pos_error1;
                    Quaternion cur_rot1 = client_rigidbody1.rotation * client_rot_error1;
                    //**player2**
                    Vector3 cur_pos2 = client_rigidbody2.position + client_pos_error2;
                    Quaternion cur_rot2 = client_rigidbody2.rotation * client_rot_error2;
                    //**player3**
                    Vector3 cur_pos3 = client_rigidbody3.position + client_pos_error3;
                    Quaternion cur_rot3 = client_rigidbody3.rotation * client_rot_error3;
                    //**player4**
                    Vector3 cur_pos4 = client_rigidbody4.position + client_pos_error4;
                    Quaternion cur_rot4 = client_rigidbody4.rotation * client_rot_error4;

                    uint buffer_slot = server_state_msgs.tick_number % buffer_size;

                    client_rigidbody1.position = server_state_msgs.position1;
                    client_rigidbody1.rotation = server_state_msgs.rotation1;
                    client_rigidbody1.velocity = server_state_msgs.velocity1;
                    client_rigidbody1.angularVelocity = server_state_msgs.angular_velocity1;

                    client_rigidbody2.position = server_state_msgs.position2;
                    client_rigidbody2.rotation = server_state_msgs.rotation2;
                    client_rigidbody2.velocity = server_state_msgs.velocity2;
                    client_rigidbody2.angularVelocity = server_state_msgs.angular_velocity2;

                    client_rigidbody3.position = server_state_msgs.position3;
                    client_rigidbody3.rotation = server_state_msgs.rotation3;
                    client_rigidbody3.velocity = server_state_msgs.velocity3;
                    client_rigidbody3.angularVelocity = server_state_msgs.angular_velocity3;

                    client_rigidbody4.position = server_state_msgs.position4;
                    client_rigidbody4.rotation = server_state_msgs.rotation4;
                    client_rigidbody4.velocity = server_state_msgs.velocity4;
                    client_rigidbody4.angularVelocity = server_state_msgs.angular_velocity4;

                    client_pos_error1 = cur_pos1 - client_rigidbody1.position;
                    client_rot_error1 = Quaternion.Inverse(client_rigidbody1.rotation) * cur_rot1;

                    client_pos_error2 = cur_pos2 - client_rigidbody2.position;
                    client_rot_error2 = Quaternion.Inverse(client_rigidbody2.rotation) * cur_rot2;

                    client_pos_error3 = cur_pos3 - client_rigidbody3.position;
                    client_rot_error3 = Quaternion.Inverse(client_rigidbody3.rotation) * cur_rot3;

                    client_pos_error4 = cur_pos4 - client_rigidbody4.position;
                    client_rot_error4 = Quaternion.Inverse(client_rigidbody4.rotation) * cur_rot4;
                }

                client_tick_number++;

                client_pos_error1 *= 0.9f;
                client_rot_error1 = Quaternion.Slerp(client_rot_error1, Quaternion.identity, 0.1f);

                client_pos_error2 *= 0.9f;
                client_rot_error2 = Quaternion.Slerp(client_rot_error2, Quaternion.identity, 0.1f);

                client_pos_error3 *= 0.9f;
                client_rot_error3 = Quaternion.Slerp(client_rot_error3, Quaternion.identity, 0.1f);

                client_pos_error4 *= 0.9f;
                client_rot_error4 = Quaternion.Slerp(client_rot_error4, Quaternion.identity, 0.1f);

                // Slot 3 is drawn with its error offset; the other three are lerped.
                smoothed_client_player3.transform.position = client_rigidbody3.position + client_pos_error3;
                smoothed_client_player3.transform.rotation = client_rigidbody3.rotation * client_rot_error3;

                smoothed_client_player1.transform.position = Vector3.Lerp(smoothed_client_player1.transform.position, client_rigidbody1.transform.position, Time.deltaTime * 30);
                smoothed_client_player1.transform.rotation = client_rigidbody1.rotation * client_rot_error1;
                smoothed_client_player2.transform.position = Vector3.Lerp(smoothed_client_player2.transform.position, client_rigidbody2.transform.position, Time.deltaTime * 30);
                smoothed_client_player2.transform.rotation = client_rigidbody2.rotation * client_rot_error2;
                
                smoothed_client_player4.transform.position = Vector3.Lerp(smoothed_client_player4.transform.position, client_rigidbody4.transform.position, Time.deltaTime * 30);
                smoothed_client_player4.transform.rotation = client_rigidbody4.rotation * client_rot_error4;
            }
            else
            {
                // Covers playerNum 4 and any other value not handled above, treating slot 4 as
                // local.
                float dt = Time.fixedDeltaTime;

                client_timer += Time.deltaTime;

                while (client_timer >= dt)
                {
                    client_timer -= dt;

                    uint buffer_slot = client_tick_number % buffer_size;

                    Inputs inputs;
                    if (Banana.bananaPisada)
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }
                    else
                    {
                        inputs.horizontal = joystick.Horizontal;
                        inputs.vertical = joystick.Vertical;
                    }

                    if (changeControlls2000Used)
                    {
                        inputs.horizontal *= -1;
                        inputs.vertical *= -1;
                    }

                    if (client_tick_number % 1 == 0)
                    {
                        ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>();
                        addon.SendInputs(Time.timeSinceLevelLoad, client_tick_number, inputs.vertical, inputs.horizontal);
                    }
                    else
                    {
                        inputs.horizontal = 0f;
                        inputs.vertical = 0f;
                    }

                    client_input_buffer[buffer_slot] = inputs;
                    server_state_buffer[buffer_slot] = server_state_msgs;

                    //Store current state
                    if (!server_state_msgs.used)
                    {
                        ClientStoreCurrentStateAndStep4(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                    else
                    {
                        UsedClientStoreCurrentStateAndStep4(ref client_state_buffer[buffer_slot], inputs, server_state_buffer[buffer_slot], dt);
                    }
                }

                if (!server_state_msgs.used)
                {
                    server_state_msgs.used = true;

                    //**player1**
                    Vector3 cur_pos1 = client_rigidbody1.position + client_pos_error1;
                    Quaternion cur_rot1 = client_rigidbody1.rotation * client_rot_error1;
                    //**player2**
                    Vector3 cur_pos2 = client_rigidbody2.position + client_pos_error2;
                    Quaternion cur_rot2 = client_rigidbody2.rotation * client_rot_error2;
                    //**player3**
                    Vector3 cur_pos3 = client_rigidbody3.position + client_pos_error3;
                    Quaternion cur_rot3 = client_rigidbody3.rotation * client_rot_error3;
                    //**player4**
                    Vector3 cur_pos4 = client_rigidbody4.position + client_pos_error4;
                    Quaternion cur_rot4 = client_rigidbody4.rotation * client_rot_error4;

                    uint buffer_slot = server_state_msgs.tick_number % buffer_size;

                    client_rigidbody1.position = server_state_msgs.position1;
                    client_rigidbody1.rotation = server_state_msgs.rotation1;
                    client_rigidbody1.velocity = server_state_msgs.velocity1;
                    client_rigidbody1.angularVelocity = server_state_msgs.angular_velocity1;

                    client_rigidbody2.position = server_state_msgs.position2;
                    client_rigidbody2.rotation = server_state_msgs.rotation2;
                    client_rigidbody2.velocity = server_state_msgs.velocity2;
                    client_rigidbody2.angularVelocity = server_state_msgs.angular_velocity2;

                    client_rigidbody3.position = server_state_msgs.position3;
                    client_rigidbody3.rotation = server_state_msgs.rotation3;
                    client_rigidbody3.velocity = server_state_msgs.velocity3;
                    client_rigidbody3.angularVelocity = server_state_msgs.angular_velocity3;

                    client_rigidbody4.position = server_state_msgs.position4;
                    client_rigidbody4.rotation = server_state_msgs.rotation4;
                    client_rigidbody4.velocity = server_state_msgs.velocity4;
                    client_rigidbody4.angularVelocity = server_state_msgs.angular_velocity4;

                    client_pos_error1 = cur_pos1 - client_rigidbody1.position;
                    client_rot_error1 = Quaternion.Inverse(client_rigidbody1.rotation) * cur_rot1;

                    client_pos_error2 = cur_pos2 - client_rigidbody2.position;
                    client_rot_error2 = Quaternion.Inverse(client_rigidbody2.rotation) * cur_rot2;

                    client_pos_error3 = cur_pos3 - client_rigidbody3.position;
                    client_rot_error3 = Quaternion.Inverse(client_rigidbody3.rotation) * cur_rot3;

                    client_pos_error4 = cur_pos4 - client_rigidbody4.position;
                    client_rot_error4 = Quaternion.Inverse(client_rigidbody4.rotation) * cur_rot4;
                }

                client_tick_number++;

                client_pos_error1 *= 0.9f;
                client_rot_error1 = Quaternion.Slerp(client_rot_error1, Quaternion.identity, 0.1f);

                client_pos_error2 *= 0.9f;
                client_rot_error2 = Quaternion.Slerp(client_rot_error2, Quaternion.identity, 0.1f);

                client_pos_error3 *= 0.9f;
                client_rot_error3 = Quaternion.Slerp(client_rot_error3, Quaternion.identity, 0.1f);

                client_pos_error4 *= 0.9f;
                client_rot_error4 = Quaternion.Slerp(client_rot_error4, Quaternion.identity, 0.1f);

                // Slot 4 is drawn with its error offset; slots 1 to 3 are lerped.
                smoothed_client_player4.transform.position = client_rigidbody4.position + client_pos_error4;
                smoothed_client_player4.transform.rotation = client_rigidbody4.rotation * client_rot_error4;

                smoothed_client_player1.transform.position = Vector3.Lerp(smoothed_client_player1.transform.position, client_rigidbody1.transform.position, Time.deltaTime * 30);
                smoothed_client_player1.transform.rotation = client_rigidbody1.rotation * client_rot_error1;
                smoothed_client_player2.transform.position = Vector3.Lerp(smoothed_client_player2.transform.position, client_rigidbody2.transform.position, Time.deltaTime * 30);
                smoothed_client_player2.transform.rotation = client_rigidbody2.rotation * client_rot_error2;
                smoothed_client_player3.transform.position = Vector3.Lerp(smoothed_client_player3.transform.position, client_rigidbody3.transform.position, Time.deltaTime * 30);
                smoothed_client_player3.transform.rotation = client_rigidbody3.rotation * client_rot_error3;
            }
        }
    }

    //Store current state and move player from the provided input
    void ClientStoreCurrentStateAndStep1(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.
        
        //**player1**
        current_state.position = client_rigidbody1.position;
        // Only ball 1's pose from before the step goes into the ring slot. The lines below pin
        // balls 2 to 4 to the snapshot's position, velocity, angular velocity and rotation, so the
        // step moves them from the server's state while ball 1 continues from its own predicted
        // state.
        current_state.rotation = client_rigidbody1.rotation;


        //**player2**
        client_rigidbody2.transform.position = state_msgs.position2;
        //**player3**
        client_rigidbody3.transform.position = state_msgs.position3;
        //**player4**
        client_rigidbody4.transform.position = state_msgs.position4;

        //**player2**
        client_rigidbody2.velocity = state_msgs.velocity2;
        //**player3**
        client_rigidbody3.velocity = state_msgs.velocity3;
        //**player4**
        client_rigidbody4.velocity = state_msgs.velocity4;

        //**player2**
        client_rigidbody2.angularVelocity = state_msgs.angular_velocity2;
        //**player3**
        client_rigidbody3.angularVelocity = state_msgs.angular_velocity3;
        //**player4**
        client_rigidbody4.angularVelocity = state_msgs.angular_velocity4;

        //**player2**
        client_rigidbody2.rotation = state_msgs.rotation2;
        //**player3**
        client_rigidbody3.rotation = state_msgs.rotation3;
        //**player4**
        client_rigidbody4.rotation = state_msgs.rotation4;

        //The physics prestep handles player1 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep1(inputs);
        
        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.
        
        Physics.Simulate(dt);
    }
    //Store current state and move player from the provided input
    void UsedClientStoreCurrentStateAndStep1(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.
        //**player1**
        current_state.position = client_rigidbody1.position;
        // Used variant: no snapshot is pending, so no body is repositioned, and the step continues
        // from wherever all four bodies already are.
        current_state.rotation = client_rigidbody1.rotation;
        
        //The physics prestep handles player1 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep1(inputs);
        
        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.
        
        Physics.Simulate(dt);
    }

    //**player2**
	//Store current state and move player from the provided input
	void ClientStoreCurrentStateAndStep2(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.

        //**player2**
        current_state.position = client_rigidbody2.position;
        // Slot 2 version: ball 2's pose is recorded, and balls 1, 3 and 4 are pinned to the
        // snapshot before the step.
        current_state.rotation = client_rigidbody2.rotation;

        //**player1**
        client_rigidbody1.transform.position = state_msgs.position1;
        //**player3**
        client_rigidbody3.transform.position = state_msgs.position3;
        //**player4**
        client_rigidbody4.transform.position = state_msgs.position4;

        //**player1**
        client_rigidbody1.velocity = state_msgs.velocity1;
        //**player3**
        client_rigidbody3.velocity = state_msgs.velocity3;
        //**player4**
        client_rigidbody4.velocity = state_msgs.velocity4;

        //**player1**
        client_rigidbody1.angularVelocity = state_msgs.angular_velocity1;
        //**player3**
        client_rigidbody3.angularVelocity = state_msgs.angular_velocity3;
        //**player4**
        client_rigidbody4.angularVelocity = state_msgs.angular_velocity4;

        //**player1**
        client_rigidbody1.rotation = state_msgs.rotation1;
        //**player3**
        client_rigidbody3.rotation = state_msgs.rotation3;
        //**player4**
        client_rigidbody4.rotation = state_msgs.rotation4;

        //The physics prestep handles player2 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep2(inputs);

        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.

        Physics.Simulate(dt);
    }
    //Store current state and move player from the provided input
    void UsedClientStoreCurrentStateAndStep2(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
	{
		//We keep track all of the rigidbodys of the scene.

		//**player2**
		current_state.position = client_rigidbody2.position;
		// Slot 2 used variant: records ball 2's pose and steps every body from its current state.
		current_state.rotation = client_rigidbody2.rotation;

		//The physics prestep handles player2 movement, we continue to handle the rest of elements depending on the player that control that object.
		PrePhysicsStep2(inputs);

		//Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.

		Physics.Simulate(dt);
	}

    //**player3**
    //Store current state and move player from the provided input
    void ClientStoreCurrentStateAndStep3(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.

        //**player3**
        current_state.position = client_rigidbody3.position;
        // Slot 3 version: ball 3's pose is recorded, and balls 1, 2 and 4 are pinned to the
        // snapshot's full state before the step.
        current_state.rotation = client_rigidbody3.rotation;

        //**player1**
        client_rigidbody1.transform.position = state_msgs.position1;
        //**player2**
        client_rigidbody2.transform.position = state_msgs.position2;
        //**player4**
        client_rigidbody4.transform.position = state_msgs.position4;

        //**player1**
        client_rigidbody1.velocity = state_msgs.velocity1;
        //**player2**
        client_rigidbody2.velocity = state_msgs.velocity2;
        //**player4**
        client_rigidbody4.velocity = state_msgs.velocity4;

        //**player1**
        client_rigidbody1.angularVelocity = state_msgs.angular_velocity1;
        //**player2**
        client_rigidbody2.angularVelocity = state_msgs.angular_velocity2;
        //**player4**
        client_rigidbody4.angularVelocity = state_msgs.angular_velocity4;

        //**player1**
        client_rigidbody1.rotation = state_msgs.rotation1;
        //**player2**
        client_rigidbody2.rotation = state_msgs.rotation2;
        //**player4**
        client_rigidbody4.rotation = state_msgs.rotation4;

        //The physics prestep handles player3 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep3(inputs);

        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.

        Physics.Simulate(dt);
    }
    //Store current state and move player from the provided input
    void UsedClientStoreCurrentStateAndStep3(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.

        //**player3**
        current_state.position = client_rigidbody3.position;
        // In this used variant, the other three bodies keep their positions and rotations but take
        // the snapshot's velocity and angular velocity before the step.
        current_state.rotation = client_rigidbody3.rotation;

        //**player1**
        client_rigidbody1.velocity = state_msgs.velocity1;
        //**player2**
        client_rigidbody2.velocity = state_msgs.velocity2;
        //**player4**
        client_rigidbody4.velocity = state_msgs.velocity4;

        //**player1**
        client_rigidbody1.angularVelocity = state_msgs.angular_velocity1;
        //**player2**
        client_rigidbody2.angularVelocity = state_msgs.angular_velocity2;
        //**player4**
        client_rigidbody4.angularVelocity = state_msgs.angular_velocity4;

        //The physics prestep handles player3 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep3(inputs);

        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.

        Physics.Simulate(dt);
    }

    //**player4**
    //Store current state and move player from the provided input
    void ClientStoreCurrentStateAndStep4(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.

        //**player4**
        current_state.position = client_rigidbody4.position;
        // Slot 4 version: ball 4's pose is recorded, and balls 1 to 3 are pinned to the snapshot's
        // full state before stepping.
        current_state.rotation = client_rigidbody4.rotation;

        //**player1**
        client_rigidbody1.transform.position = state_msgs.position1;
        //**player2**
        client_rigidbody2.transform.position = state_msgs.position2;
        //**player3**
        client_rigidbody3.transform.position = state_msgs.position3;

        //**player1**
        client_rigidbody1.velocity = state_msgs.velocity1;
        //**player2**
        client_rigidbody2.velocity = state_msgs.velocity2;
        //**player3**
        client_rigidbody3.velocity = state_msgs.velocity3;

        //**player1**
        client_rigidbody1.angularVelocity = state_msgs.angular_velocity1;
        //**player2**
        client_rigidbody2.angularVelocity = state_msgs.angular_velocity2;
        //**player3**
        client_rigidbody3.angularVelocity = state_msgs.angular_velocity3;

        //**player1**
        client_rigidbody1.rotation = state_msgs.rotation1;
        //**player2**
        client_rigidbody2.rotation = state_msgs.rotation2;
        //**player3**
        client_rigidbody3.rotation = state_msgs.rotation3;

        //The physics prestep handles player4 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep4(inputs);

        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.

        Physics.Simulate(dt);
    }
    //Store current state and move player from the provided input
    void UsedClientStoreCurrentStateAndStep4(ref ClientState current_state, Inputs inputs, InputsStructs.StateMessage state_msgs, float dt)
    {
        //We keep track all of the rigidbodys of the scene.

        //**player4**
        current_state.position = client_rigidbody4.position;
        // As in slot 3's used variant, balls 1 to 3 keep their pose but take the snapshot's linear
        // and angular velocity before the step.
        current_state.rotation = client_rigidbody4.rotation;

        //**player1**
        client_rigidbody1.velocity = state_msgs.velocity1;
        //**player2**
        client_rigidbody2.velocity = state_msgs.velocity2;
        //**player3**
        client_rigidbody3.velocity = state_msgs.velocity3;

        //**player1**
        client_rigidbody1.angularVelocity = state_msgs.angular_velocity1;
        //**player2**
        client_rigidbody2.angularVelocity = state_msgs.angular_velocity2;
        //**player3**
        client_rigidbody3.angularVelocity = state_msgs.angular_velocity3;

        //The physics prestep handles player4 movement, we continue to handle the rest of elements depending on the player that control that object.
        PrePhysicsStep4(inputs);

        //Move the rigidbodys with all of the needed forces. For perfomance only one player will applied this force, in this case the other players will call this method because we need to rollback if it result in unexpected collisions.

        Physics.Simulate(dt);
    }

    /// <summary>
    /// Damps the x and z velocity of all four balls by 4% (10 becomes 9.6) and leaves y alone, then
    /// adds an impulse of 0.5 × (horizontal, 0, vertical) to ball 1 only. With ForceMode.Impulse
    /// the velocity change is impulse divided by mass, so a full-right stick on a body of mass 1
    /// adds 0.5 to x each step.
    /// </summary>
    void PrePhysicsStep1(Inputs inputs)
    {
        //We decay the players momentum to avoid moving to much
        //**player1**
        client_rigidbody1.velocity = new Vector3(client_rigidbody1.velocity.x * 0.96f, client_rigidbody1.velocity.y, client_rigidbody1.velocity.z * 0.96f);
        //**player2**
        client_rigidbody2.velocity = new Vector3(client_rigidbody2.velocity.x * 0.96f, client_rigidbody2.velocity.y, client_rigidbody2.velocity.z * 0.96f);
        //**player3**
        client_rigidbody3.velocity = new Vector3(client_rigidbody3.velocity.x * 0.96f, client_rigidbody3.velocity.y, client_rigidbody3.velocity.z * 0.96f);
        //**player4**
        client_rigidbody4.velocity = new Vector3(client_rigidbody4.velocity.x * 0.96f, client_rigidbody4.velocity.y, client_rigidbody4.velocity.z * 0.96f);

        //Player1 movement.
        var auxForce = ((Vector3.right * inputs.horizontal) + (Vector3.forward * inputs.vertical));
        //**player1**
        client_rigidbody1.AddForce(auxForce * player_movement_impulse, ForceMode.Impulse);
    }
    /// <summary>
    /// Same damping of all four balls, with the input impulse applied to ball 2.
    /// </summary>
    void PrePhysicsStep2(Inputs inputs)
    {
        //We decay the players momentum to avoid moving to much
        //**player1**
        client_rigidbody1.velocity = new Vector3(client_rigidbody1.velocity.x * 0.96f, client_rigidbody1.velocity.y, client_rigidbody1.velocity.z * 0.96f);
        //**player2**
        client_rigidbody2.velocity = new Vector3(client_rigidbody2.velocity.x * 0.96f, client_rigidbody2.velocity.y, client_rigidbody2.velocity.z * 0.96f);
        //**player3**
        client_rigidbody3.velocity = new Vector3(client_rigidbody3.velocity.x * 0.96f, client_rigidbody3.velocity.y, client_rigidbody3.velocity.z * 0.96f);
        //**player4**
        client_rigidbody4.velocity = new Vector3(client_rigidbody4.velocity.x * 0.96f, client_rigidbody4.velocity.y, client_rigidbody4.velocity.z * 0.96f);

        //Player2 movement.
        var auxForce = ((Vector3.right * inputs.horizontal) + (Vector3.forward * inputs.vertical));
        //**player2**
        client_rigidbody2.AddForce(auxForce * player_movement_impulse, ForceMode.Impulse);
    }
    /// <summary>
    /// Same damping of all four balls, with the input impulse applied to ball 3.
    /// </summary>
    void PrePhysicsStep3(Inputs inputs)
    {
        //We decay the players momentum to avoid moving to much
        //**player1**
        client_rigidbody1.velocity = new Vector3(client_rigidbody1.velocity.x * 0.96f, client_rigidbody1.velocity.y, client_rigidbody1.velocity.z * 0.96f);
        //**player2**
        client_rigidbody2.velocity = new Vector3(client_rigidbody2.velocity.x * 0.96f, client_rigidbody2.velocity.y, client_rigidbody2.velocity.z * 0.96f);
        //**player3**
        client_rigidbody3.velocity = new Vector3(client_rigidbody3.velocity.x * 0.96f, client_rigidbody3.velocity.y, client_rigidbody3.velocity.z * 0.96f);
        //**player4**
        client_rigidbody4.velocity = new Vector3(client_rigidbody4.velocity.x * 0.96f, client_rigidbody4.velocity.y, client_rigidbody4.velocity.z * 0.96f);

        //Player3 movement.
        var auxForce = ((Vector3.right * inputs.horizontal) + (Vector3.forward * inputs.vertical));
        //**player3**
        client_rigidbody3.AddForce(auxForce * player_movement_impulse, ForceMode.Impulse);
    }

    /// <summary>
    /// Same damping of all four balls, with the input impulse applied to ball 4.
    /// </summary>
    void PrePhysicsStep4(Inputs inputs)
    {
        //We decay the players momentum to avoid moving to much
        //**player1**
        client_rigidbody1.velocity = new Vector3(client_rigidbody1.velocity.x * 0.96f, client_rigidbody1.velocity.y, client_rigidbody1.velocity.z * 0.96f);
        //**player2**
        client_rigidbody2.velocity = new Vector3(client_rigidbody2.velocity.x * 0.96f, client_rigidbody2.velocity.y, client_rigidbody2.velocity.z * 0.96f);
        //**player3**
        client_rigidbody3.velocity = new Vector3(client_rigidbody3.velocity.x * 0.96f, client_rigidbody3.velocity.y, client_rigidbody3.velocity.z * 0.96f);
        //**player4**
        client_rigidbody4.velocity = new Vector3(client_rigidbody4.velocity.x * 0.96f, client_rigidbody4.velocity.y, client_rigidbody4.velocity.z * 0.96f);

        //Player4 movement.
        var auxForce = ((Vector3.right * inputs.horizontal) + (Vector3.forward * inputs.vertical));
        //**player4**
        client_rigidbody4.AddForce(auxForce * player_movement_impulse, ForceMode.Impulse);
    }

    /// <summary>
    /// Handles a local item use and returns whether it was accepted. It returns false unless a
    /// round is live, the reel is not spinning and the local physics ball is active. On acceptance
    /// it sets SpinAllowed, resets the reel and, for every id except CHANGERCONTROLLS2000, tells
    /// the addon. An id with no branch returns false.
    /// </summary>
    public bool SendObjectUsed(int objectId)
    {
        if (rondaEmpezada)
        {
            // While Slots.instance.startSpin is true, no item is accepted.
            if (!Slots.instance.startSpin)
            {
                // Needs playerNum between 1 and 4, because GetPlayerObject returns null for any
                // other number.
                if (GetPlayerObject(playerNum).activeSelf)
                {
                    if (objectId == BOMB)
                    {
                        Debug.Log(Bomb.playerWithBomb);
                        Debug.Log(activeObject);
                        // Only one bomb or thunderclap at a time: the static holder must be 0 and
                        // no item may be active. activeObject is set here immediately, before
                        // ObjectUsed runs.
                        if (Bomb.playerWithBomb == 0 && activeObject == 0)
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            activeObject = BOMB;
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == THUNDERCLAP)
                    {
                        // Same rule as the bomb, checked against the thunderclap holder.
                        if (ThunderClap.playerWithThunderClap == 0 && activeObject == 0)
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            activeObject = THUNDERCLAP;
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == CHANGERCONTROLLS2000)
                    {
                        // Only activates the local changeControlls2000 object. Nothing is sent for
                        // this id, and ObjectUsed has an empty branch for it.
                        SpinAllowed = true;
                        Reel.instance.ResetPosition();
                        changeControlls2000.SetActive(true);
                        return true;
                    }
                    else
                    if (objectId == GHOST)
                    {
                        // Ghost.instance decides per player whether a ghost is allowed. The local
                        // ghost object is activated here at once, and ObjectUsed skips the ghost
                        // for the local player.
                        if (Ghost.instance.CanUseGhost(playerNum))
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            ghost.SetActive(true);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == BANANA)
                    {
                        // Banana has no precondition and is accepted whenever the general checks
                        // pass.
                        SpinAllowed = true;
                        Reel.instance.ResetPosition();
                        ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                        addon.SendObjectUsed(playerNum, objectId);
                        return true;
                    }
                    else
                    if (objectId == CAKE)
                    {
                        // Cake and the two items after it are refused while their static holder is
                        // not 0.
                        if (Cake.playerWithCake == 0)
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == ULTRASWEETCANDY)
                    {
                        if (UltraSweetCandy.playerWithUltraSweetCandy == 0)
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            // The candy object is activated locally at once, and the star object
                            // likewise below. ObjectUsed activates the star for any player, the
                            // local one included, but the candy only for the others.
                            ultraSweetCandy.SetActive(true);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == STAR)
                    {
                        if (Star.playerWithStar == 0)
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            star.SetActive(true);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == CHANGESIZESMALL)
                    {
                        // Both size items ask ChangeSize.instance.CanUseChangeSize, so either one
                        // is refused when it returns false.
                        if (ChangeSize.instance.CanUseChangeSize(playerNum))
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    if (objectId == CHANGESIZEBIG)
                    {
                        if (ChangeSize.instance.CanUseChangeSize(playerNum))
                        {
                            SpinAllowed = true;
                            Reel.instance.ResetPosition();
                            ClientAddonBall addon = clientApi.GetGameClientAddon<ClientAddonBall>(); //This is how the client will start a request for this Custom Game Client Addon
                            addon.SendObjectUsed(playerNum, objectId);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // Reached when the local ball is inactive or the id matches no branch.
                return false;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Applies one player's item use to this client; only the banana reads position. Ghost, cake
    /// and candy are skipped when player is the local slot; bomb, thunderclap, banana, star and
    /// both size items run for every player. An unknown id does nothing.
    /// </summary>
    public void ObjectUsed(int player, int objectId, Vector3 position)
    {
        Debug.Log("USADO" + player + " " + objectId);
        if (objectId == BOMB)
        {
            // Set here as well as in SendObjectUsed, so another player's bomb or thunderclap also
            // blocks local use until NewRonda or SetActiveObject clears it.
            activeObject = BOMB;
            bomb.SetActive(true);
            bomb.GetComponent<Bomb>().UseBomb(player);
        }
        else if(objectId == THUNDERCLAP)
        {
            activeObject = THUNDERCLAP;
            thunderClap.SetActive(true);
            thunderClap.GetComponent<ThunderClap>().UseThunderClap(player);
        }
		else if (objectId == CHANGERCONTROLLS2000)
		{
		}
        else if(objectId == GHOST)
        {
            // The local player's own ghost was already activated in SendObjectUsed.
            if (player != playerNum)
            {
                ghost.SetActive(true);
                ghost.GetComponent<Ghost>().UseGhost(player);
            }
        }
        else if (objectId == BANANA)
        {
            banana.SetActive(true);
            banana.GetComponent<Banana>().UseBanana(player, position);
        }
        else if (objectId == CAKE)
        {
            if (player != playerNum)
            {
                cake.SetActive(true);
                cake.GetComponent<Cake>().UseCake(player);
            }
        }
        else if(objectId == ULTRASWEETCANDY)
        {
            if (player != playerNum)
            {
                ultraSweetCandy.SetActive(true);
                ultraSweetCandy.GetComponent<UltraSweetCandy>().UseUltraSweetCandy(player);
            }
        }
        else if(objectId == STAR)
        {
            star.SetActive(true);
            star.GetComponent<Star>().UseStar(player);
        }
        else if(objectId == CHANGESIZESMALL)
        {
            changeSize.SetActive(true);
            changeSize.GetComponent<ChangeSize>().ChangeSizeSmall(player);
        }
        else if (objectId == CHANGESIZEBIG)
        {
            changeSize.SetActive(true);
            changeSize.GetComponent<ChangeSize>().ChangeSizeBig(player);
        }
    }

    /// <summary>
    /// Stores the server's event and the tick it should run on. Which values are kept depends on
    /// the map: cat, stump and arabic use only mapMechanic, chess and dart use only the position,
    /// and ice uses both. The stadium and unknown ids store nothing, so no event is scheduled.
    /// </summary>
    public void MapMechanicReceived(int mapMechanicP, Vector3 mechanicPositionP, uint tickP)
    {
        // Each call overwrites the scheduled tick, so only the latest event can fire. A tick lower
        // than the current client_tick_number never matches again.
        if(mapId == CAT)
        {
            tickInWhichShouldDoMechanic = tickP;
            mapMechanic = mapMechanicP;
        }
        else
        if (mapId == ICE)
        {
            tickInWhichShouldDoMechanic = tickP;
            mapMechanic = mapMechanicP;
            mapMechanicPosition = mechanicPositionP;
        }
        else
        if (mapId == CHESS)
        {
            tickInWhichShouldDoMechanic = tickP;
            mapMechanicPosition = mechanicPositionP;
        }
        else
        if (mapId == DART)
        {
            tickInWhichShouldDoMechanic = tickP;
            mapMechanicPosition = mechanicPositionP;
        }
        else
        if (mapId == STUMP)
        {
            tickInWhichShouldDoMechanic = tickP;
            mapMechanic = mapMechanicP;
        }
        else
        if (mapId == ARABIC)
        {
            tickInWhichShouldDoMechanic = tickP;
            mapMechanic = mapMechanicP;
        }
        else
        if (mapId == STADIUM)
        {
            //Stadium has no mechanic.
        }
    }

    /// <summary>
    /// Called from FixedUpdate on the scheduled tick. It passes mapMechanic or mapMechanicPosition,
    /// whichever MapMechanicReceived stored for this map, to that map's controller singleton, which
    /// must exist in the scene.
    /// </summary>
    private void MapMechanics()
    {
        if(mapId == CAT)
        {
            //Cat mechanic
            CatMapController.instance.PawAnimation(mapMechanic);
        }
        else
        if (mapId == ICE)
        {
            //Ice mechanic
            Debug.Log("hielo"+mapMechanic+"  "+mapMechanicPosition);
            // On the ice map, mapMechanicPosition also works as a selector: exactly Vector3.right
            // picks the floor mechanic, and any other value picks the penguin mechanic; both
            // receive mapMechanic.
            if(mapMechanicPosition == Vector3.right)
            {
                IceMapController.instance.FloorMechanic(mapMechanic);
            }
            else
            {
                IceMapController.instance.PenguinMechanic(mapMechanic);
            }
        }
        else
        if (mapId == CHESS)
        {
            //Chess mechanic
            ChessMap.instance.StartAnimation(mapMechanicPosition);
        }
        else
        if (mapId == DART)
        {
            //DartSpawnPositions
            DartMapController.instance.DartSpawnPositions(mapMechanicPosition);
        }
        else
        if (mapId == STUMP)
        {
            //Stump mechanic
            StumpMapController.instance.RandomAnimation(mapMechanic);
        }
        else
        if (mapId == ARABIC)
        {
            //Arabic mechanic
            ArabicMapController.instance.RandomAnimation(mapMechanic);
        }
        else
        if (mapId == STADIUM)
        {
            //Stadium has no mechanic.
        }
    }
    /// <summary>
    /// Static, so names can be set before the scene object exists. SetItems also writes these four
    /// fields, and the later call wins.
    /// </summary>
    public static void SetNames(string name1, string name2, string name3, string name4)
    {
        player1Username = name1;
        player2Username = name2;
        player3Username = name3;
        player4Username = name4;
    }

    /// <summary>
    /// While a round is live, hides only the physics ball of the given slot; its visible model is
    /// left as it is.
    /// </summary>
    public void BolaFuera(int playerNumAux)
    {
        if (rondaEmpezada)
        {
            GetPlayerObject(playerNumAux).SetActive(false);
        }
    }

    /// <summary>
    /// Fills the ranking panel from four scores and shows it. It sorts copies of the scores in
    /// descending order, chooses the winner line, then places each player in the first free row
    /// whose sorted value matches.
    /// </summary>
    public void MostrarPuntuacion(int ranking1, int ranking2, int ranking3, int ranking4)
    {
        int valorAux1 = ranking1;
        int valorAux2 = ranking2;
        int valorAux3 = ranking3;
        int valorAux4 = ranking4;

        int aux = 0;

        // Five compare-swaps sort the four values in descending order: (1,2), (3,4), (1,3), (2,4),
        // (2,3). Example 3,7,5,1: the first swap gives 7,3; the second leaves 5,1; the next two
        // change nothing; the last swaps 3 and 5, giving 7,5,3,1.
        if (valorAux1 < valorAux2)
        {
            aux = valorAux1;
            valorAux1 = valorAux2;
            valorAux2 = aux;
        }

        if (valorAux3 < valorAux4)
        {
            aux = valorAux3;
            valorAux3 = valorAux4;
            valorAux4 = aux;
        }

        if (valorAux1 < valorAux3)
        {
            aux = valorAux1;
            valorAux1 = valorAux3;
            valorAux3 = aux;
        }

        if (valorAux2 < valorAux4)
        {
            aux = valorAux2;
            valorAux2 = valorAux4;
            valorAux4 = aux;
        }

        if (valorAux2 < valorAux3)
        {
            aux = valorAux2;
            valorAux2 = valorAux3;
            valorAux3 = aux;
        }

        // When the top two sorted values are equal, the result is a draw. Otherwise the first of
        // players 1 to 4 whose score equals the top wins, with the localized Wins text after the
        // name.
        if (valorAux1 == valorAux2)
        {
            winnerText.text = LocalizationManager.GetTranslation("Draw");
        }
        else
        if (ranking1 == valorAux1)
        {
            winnerText.text = player1Username + " " + LocalizationManager.GetTranslation("Wins");
        }
        else
        if (ranking2 == valorAux1)
        {
            winnerText.text = player2Username + " " + LocalizationManager.GetTranslation("Wins");
        }
        else
        if (ranking3 == valorAux1)
        {
            winnerText.text = player3Username + " " + LocalizationManager.GetTranslation("Wins");
        }
        else
        {
            winnerText.text = player4Username + " " + LocalizationManager.GetTranslation("Wins");
        }


        // Each row is set to -1 once taken, so a later player with the same score drops to the
        // next row. With 5,5,2,1, player 1 takes row 1, and player 2, no longer matching row 1,
        // takes row 2. A player who matches no earlier row goes to row 4.
        if (ranking1 == valorAux1)
        {
            ranking1Text.text = ranking1.ToString();
            name1Text.text = player1Username;
            valorAux1 = -1;
        }
        else
        if (ranking1 == valorAux2)
        {
            ranking2Text.text = ranking1.ToString();
            name2Text.text = player1Username;
            valorAux2 = -1;
        }
        else
        if (ranking1 == valorAux3)
        {
            ranking3Text.text = ranking1.ToString();
            name3Text.text = player1Username;
            valorAux3 = -1;
        }
        else
        {
            ranking4Text.text = ranking1.ToString();
            name4Text.text = player1Username;
            valorAux4 = -1;
        }

        if (ranking2 == valorAux1)
        {
            ranking1Text.text = ranking2.ToString();
            name1Text.text = player2Username;
            valorAux1 = -1;
        }
        else
        if (ranking2 == valorAux2)
        {
            ranking2Text.text = ranking2.ToString();
            name2Text.text = player2Username;
            valorAux2 = -1;
        }
        else
        if (ranking2 == valorAux3)
        {
            ranking3Text.text = ranking2.ToString();
            name3Text.text = player2Username;
            valorAux3 = -1;
        }
        else
        {
            ranking4Text.text = ranking2.ToString();
            name4Text.text = player2Username;
            valorAux4 = -1;
        }

        if (ranking3 == valorAux1)
        {
            ranking1Text.text = ranking3.ToString();
            name1Text.text = player3Username;
            valorAux1 = -1;
        }
        else
        if (ranking3 == valorAux2)
        {
            ranking2Text.text = ranking3.ToString();
            name2Text.text = player3Username;
            valorAux2 = -1;
        }
        else
        if (ranking3 == valorAux3)
        {
            ranking3Text.text = ranking3.ToString();
            name3Text.text = player3Username;
            valorAux3 = -1;
        }
        else
        {
            ranking4Text.text = ranking3.ToString();
            name4Text.text = player3Username;
            valorAux4 = -1;
        }

        if (ranking4 == valorAux1)
        {
            ranking1Text.text = ranking4.ToString();
            name1Text.text = player4Username;
            valorAux1 = -1;
        }
        else
        if (ranking4 == valorAux2)
        {
            ranking2Text.text = ranking4.ToString();
            name2Text.text = player4Username;
            valorAux2 = -1;
        }
        else
        if (ranking4 == valorAux3)
        {
            ranking3Text.text = ranking4.ToString();
            name3Text.text = player4Username;
            valorAux3 = -1;
        }
        else
        {
            ranking4Text.text = ranking4.ToString();
            name4Text.text = player4Username;
            valorAux4 = -1;
        }
        // The panel stays visible until StartGame hides it.
        rankingPanel.SetActive(true);
    }

    /// <summary>
    /// Must run before SetItems, which reads playerNum to set useCircleBall, and before Start,
    /// which assigns the local and remote weapon components by slot.
    /// </summary>
    public static void SetPlayerNum(int playerNumero)
    {
        playerNum = playerNumero;
    }

    /// <summary>
    /// Ends the current round and prepares the next. It stops play, advances ronda, aligns the tick
    /// with syncTick, clears any scheduled map event, shows round scores now and totals after 4 s,
    /// resets every ball at rest to its given position, and clears items. Timeline: totals at 4 s,
    /// panel hidden at 8 s, play again at 10 s.
    /// </summary>
    public void NewRonda(uint syncTick, int ranking1, int ranking2, int ranking3, int ranking4, int ranking1Total, int ranking2Total, int ranking3Total, int ranking4Total, Vector3 position1, Vector3 position2, Vector3 position3, Vector3 position4)
    {
        rondaEmpezada = false;
        // After this, FixedUpdate also waits for rondaRecibida to reach the new count, not only
        // for rondaEmpezada.
        ronda += 1;

        tickInWhichShouldDoMechanic=uint.MaxValue;
        
        // Later tick comparisons and sent inputs continue from the server's numbering.
        client_tick_number=syncTick;

        MostrarPuntuacion(ranking1, ranking2, ranking3, ranking4);

        StartCoroutine(PuntuacionTotal(ranking1Total, ranking2Total, ranking3Total, ranking4Total));

        // Reactivates all bodies and models, undoing the zero-position check and BolaFuera; the
        // visible models of unused slots are then hidden again below.
        client_player1.SetActive(true);
        client_player2.SetActive(true);
        client_player3.SetActive(true);
        client_player4.SetActive(true);

        smoothed_client_player1.SetActive(true);
        smoothed_client_player2.SetActive(true);
        smoothed_client_player3.SetActive(true);
        smoothed_client_player4.SetActive(true);

        if (playersCount == 2)
        {
            smoothed_client_player3.SetActive(false);
            smoothed_client_player4.SetActive(false);
        }
        else if (playersCount == 3)
        {
            smoothed_client_player4.SetActive(false);
        }

        // Position is set on both the transform and the rigidbody, velocity is cleared and the
        // bodies are put to sleep, so every ball starts the round at rest.
        client_player1.transform.position = position1;
        client_player2.transform.position = position2;
        client_player3.transform.position = position3;
        client_player4.transform.position = position4;

        //**player1**
        client_rigidbody1.velocity = Vector3.zero;
        //**player2**
        client_rigidbody2.velocity = Vector3.zero;
        //**player3**
        client_rigidbody3.velocity = Vector3.zero;
        //**player4**
        client_rigidbody4.velocity = Vector3.zero;

        //**player1**
        client_rigidbody1.position = position1;
        //**player2**
        client_rigidbody2.position = position2;
        //**player3**
        client_rigidbody3.position = position3;
        //**player4**
        client_rigidbody4.position = position4;

        //**player1**
        client_rigidbody1.Sleep();
        //**player2**
        client_rigidbody2.Sleep();
        //**player3**
        client_rigidbody3.Sleep();
        //**player4**
        client_rigidbody4.Sleep();

        // Models are placed exactly and the errors are cleared, so the next draw shows the bodies
        // with no lerp or correction left over from the old round.
        smoothed_client_player1.transform.position = position1;
        smoothed_client_player2.transform.position = position2;
        smoothed_client_player3.transform.position = position3;
        smoothed_client_player4.transform.position = position4;

        client_pos_error1 = Vector3.zero;
        client_pos_error2 = Vector3.zero;
        client_pos_error3 = Vector3.zero;
        client_pos_error4 = Vector3.zero;

        client_rot_error1 = Quaternion.identity;
        client_rot_error2 = Quaternion.identity;
        client_rot_error3 = Quaternion.identity;
        client_rot_error4 = Quaternion.identity;

        activeObject = 0;

        goAnimGame.SetBool("Animando", false);

        // Bomb and thunderclap are cancelled only when their object exists and is active.
        if (Bomb.instance && Bomb.instance.gameObject.activeSelf)
            Bomb.instance.QuitBomb();

        if (ThunderClap.instance && ThunderClap.instance.gameObject.activeSelf)
            ThunderClap.instance.CancelThunder();

        // ChangeControlls2000.instance is called unconditionally here and must exist in the scene.
        ChangeControlls2000.instance.DisableChangeControls2000();
        
		if (mapId == ICE)
		{
            IceMapController.instance.ResetNewRonda();
        }
        else if (mapId == CHESS)
        {
            ChessMap.instance.ResetQueen();
        }
        else if (mapId == ARABIC)
        {
            ArabicMapController.instance.ResetTwister();
        }

        // Leftover objects tagged GreatGift and Banana are destroyed, not just deactivated.
        var gifts = GameObject.FindGameObjectsWithTag("GreatGift");
        foreach (var gift in gifts)
        {
            Destroy(gift);
        }

        var bananas = GameObject.FindGameObjectsWithTag("Banana");
        foreach (var banana in bananas)
        {
            Destroy(banana);
        }

        SpinAllowed = true;
        Reel.instance.ResetPosition();
        // StartGame waits 8 s and ResetTimeRound 2 s more before rondaEmpezada is true again;
        // ResetWeaponsAngle runs alongside them.
        StartCoroutine(StartGame(8f));
        StartCoroutine(ResetWeaponsAngle());
    }

    /// <summary>
    /// After 1 s, stops all trails; after 3 s more, sets each slot back to the angle Start gave it,
    /// using the same local and remote component split.
    /// </summary>
    private IEnumerator ResetWeaponsAngle()
    {
        yield return new WaitForSeconds(1f);
        particleSystemTrailPlayer1.Stop();
        particleSystemTrailPlayer2.Stop();
        particleSystemTrailPlayer3.Stop();
        particleSystemTrailPlayer4.Stop();
        yield return new WaitForSeconds(3f);
        if (playerNum == 1)
        {
            smoothed_client_player1.GetComponent<RotateWeaponComplementPlayer>().SetAngle(225);
            smoothed_client_player2.GetComponent<RotateWeaponComplementOthers>().SetAngle(315);
            smoothed_client_player3.GetComponent<RotateWeaponComplementOthers>().SetAngle(495);
            smoothed_client_player4.GetComponent<RotateWeaponComplementOthers>().SetAngle(405);
        }
        else if (playerNum == 2)
        {
            smoothed_client_player1.GetComponent<RotateWeaponComplementOthers>().SetAngle(225);
            smoothed_client_player2.GetComponent<RotateWeaponComplementPlayer>().SetAngle(315);
            smoothed_client_player3.GetComponent<RotateWeaponComplementOthers>().SetAngle(495);
            smoothed_client_player4.GetComponent<RotateWeaponComplementOthers>().SetAngle(405);
        }
        else if (playerNum == 3)
        {
            smoothed_client_player1.GetComponent<RotateWeaponComplementOthers>().SetAngle(225);
            smoothed_client_player2.GetComponent<RotateWeaponComplementOthers>().SetAngle(315);
            smoothed_client_player3.GetComponent<RotateWeaponComplementPlayer>().SetAngle(495);
            smoothed_client_player4.GetComponent<RotateWeaponComplementOthers>().SetAngle(405);
        }
        else if (playerNum == 4)
        {
            smoothed_client_player1.GetComponent<RotateWeaponComplementOthers>().SetAngle(225);
            smoothed_client_player2.GetComponent<RotateWeaponComplementOthers>().SetAngle(315);
            smoothed_client_player3.GetComponent<RotateWeaponComplementOthers>().SetAngle(495);
            smoothed_client_player4.GetComponent<RotateWeaponComplementPlayer>().SetAngle(405);
        }
    }

    /// <summary>
    /// Replaces the round scores on the panel with the totals 4 s later.
    /// </summary>
    private IEnumerator PuntuacionTotal(int ranking1Total, int ranking2Total, int ranking3Total, int ranking4Total)
    {
        yield return new WaitForSeconds(4f);
        MostrarPuntuacion(ranking1Total, ranking2Total, ranking3Total, ranking4Total);
    }

    /// <summary>
    /// After the given delay, hides the ranking panel, resets the reel and hands over to
    /// ResetTimeRound.
    /// </summary>
    private IEnumerator StartGame(float time)
    {
        Debug.Log("StartGame");
        yield return new WaitForSeconds(time);
        rankingPanel.SetActive(false);
        Reel.instance.ResetPosition();
        StartCoroutine(ResetTimeRound());
    }

    /// <summary>
    /// Resets the clock to 90 s and the round label: ronda 1 shows 2/3, and any other value shows
    /// 3/3. Play resumes 2 s later, together with the Animando animation.
    /// </summary>
    private IEnumerator ResetTimeRound()
    {
        timeRoundText.text = "1:30";
        timeRound = 90f;
        if(ronda == 1)
        {
            roundText.text = "2/3";
        }
        else
        {
            roundText.text = "3/3";
        }
        yield return new WaitForSeconds(2f);
        goAnimGame.SetBool("Animando", true);
        rondaEmpezada = true;
    }

    /// <summary>
    /// Static setup that runs before the match scene starts. It stores the map, looks up every
    /// slot's prefabs, offsets and weapon radius in ItemsDb, and stores names and player count, all
    /// of which Start relies on. The circle flag is computed only for the local slot: for player 3
    /// with skins 4,7,4,2 it is true. If playerNum is not between 1 and 4, the flag keeps its old
    /// value.
    /// </summary>
    public static void SetItems(int mapIdP, int skin1, int arma1, int complemento1, int trail1, string player1Name, int skin2, int arma2, int complemento2, int trail2, string player2Name, int skin3, int arma3, int complemento3, int trail3, string player3Name, int skin4, int arma4, int complemento4, int trail4, string player4Name, int playersCountP)
    {
        Debug.Log(skin1);
        Debug.Log(skin2);
        Debug.Log(skin3);
        Debug.Log(skin4);
        Debug.Log("PlayerSetItems " + playerNum);
        mapId = mapIdP;
        if(playerNum == 1)
		{
            if (skin1 == skin2 || skin1 == skin3 || skin1 == skin4)
            {
                useCircleBall = true;
            }
            else
            {
                useCircleBall = false;
            }
        }
        if(playerNum == 2)
		{
            if (skin2 == skin1 || skin2 == skin3 || skin2 == skin4)
            {
                useCircleBall = true;
            }
            else
            {
                useCircleBall = false;
            }
        }
        if (playerNum == 3)
        {
            if (skin3 == skin1 || skin3 == skin2 || skin3 == skin4)
            {
                useCircleBall = true;
            }
            else
            {
                useCircleBall = false;
            }
        }
        if (playerNum == 4)
        {
            if (skin4 == skin1 || skin4 == skin2 || skin4 == skin3)
            {
                useCircleBall = true;
            }
            else
            {
                useCircleBall = false;
            }
        }

        Debug.Log(useCircleBall);

        // ItemsDb.instance must exist when this runs; every lookup below goes through it.
        skinPlayer1 = ItemsDb.instance.GetSkin(skin1);
        skinPlayer2 = ItemsDb.instance.GetSkin(skin2);
        skinPlayer3 = ItemsDb.instance.GetSkin(skin3);
        skinPlayer4 = ItemsDb.instance.GetSkin(skin4);

        weaponPlayer1 = ItemsDb.instance.GetWeapon(arma1);
        weaponPlayer2 = ItemsDb.instance.GetWeapon(arma2);
        weaponPlayer3 = ItemsDb.instance.GetWeapon(arma3);
        weaponPlayer4 = ItemsDb.instance.GetWeapon(arma4);

        radiusWeapon1 = ItemsDb.instance.GetWeaponRadius(arma1);
        radiusWeapon2 = ItemsDb.instance.GetWeaponRadius(arma2);
        radiusWeapon3 = ItemsDb.instance.GetWeaponRadius(arma3);
        radiusWeapon4 = ItemsDb.instance.GetWeaponRadius(arma4);

        weaponPosition1 = ItemsDb.instance.GetWeaponPosition(arma1);
        weaponPosition2 = ItemsDb.instance.GetWeaponPosition(arma2);
        weaponPosition3 = ItemsDb.instance.GetWeaponPosition(arma3);
        weaponPosition4 = ItemsDb.instance.GetWeaponPosition(arma4);

        weaponRotation1 = ItemsDb.instance.GetWeaponRotation(arma1);
        weaponRotation2 = ItemsDb.instance.GetWeaponRotation(arma2);
        weaponRotation3 = ItemsDb.instance.GetWeaponRotation(arma3);
        weaponRotation4 = ItemsDb.instance.GetWeaponRotation(arma4);

        complementId1 = complemento1;
        complementId2 = complemento2;
        complementId3 = complemento3;
        complementId4 = complemento4;

        complementPlayer1 = ItemsDb.instance.GetComplement(complemento1);
        complementPlayer2 = ItemsDb.instance.GetComplement(complemento2);
        complementPlayer3 = ItemsDb.instance.GetComplement(complemento3);
        complementPlayer4 = ItemsDb.instance.GetComplement(complemento4);

        complementPosition1 = ItemsDb.instance.GetComplementPosition(complemento1);
        complementPosition2 = ItemsDb.instance.GetComplementPosition(complemento2);
        complementPosition3 = ItemsDb.instance.GetComplementPosition(complemento3);
        complementPosition4 = ItemsDb.instance.GetComplementPosition(complemento4);

        complementRotation1 = ItemsDb.instance.GetComplementRotation(complemento1);
        complementRotation2 = ItemsDb.instance.GetComplementRotation(complemento2);
        complementRotation3 = ItemsDb.instance.GetComplementRotation(complemento3);
        complementRotation4 = ItemsDb.instance.GetComplementRotation(complemento4);

        trailPlayer1 = ItemsDb.instance.GetTrail(trail1);
        trailPlayer2 = ItemsDb.instance.GetTrail(trail2);
        trailPlayer3 = ItemsDb.instance.GetTrail(trail3);
        trailPlayer4 = ItemsDb.instance.GetTrail(trail4);

        trailPosition1 = ItemsDb.instance.GetTrailPosition(trail1);
        trailPosition2 = ItemsDb.instance.GetTrailPosition(trail2);
        trailPosition3 = ItemsDb.instance.GetTrailPosition(trail3);
        trailPosition4 = ItemsDb.instance.GetTrailPosition(trail4);


        player1Username = player1Name;
        player2Username = player2Name;
        player3Username = player3Name;
        player4Username = player4Name;

        playersCount = playersCountP;
    }
    /// <summary>
    /// Ends the match: stops play, shows round scores and then totals as NewRonda does, and decides
    /// whether the local player won from the totals. It then schedules the end sound at 4 s and the
    /// return to MainMenu at 13 s.
    /// </summary>
    public void GameOver(int ranking1, int ranking2, int ranking3, int ranking4, int ranking1Total, int ranking2Total, int ranking3Total, int ranking4Total)
    {
        Debug.Log("PlayerGameOver " + playerNum);
        rondaEmpezada = false;

        MostrarPuntuacion(ranking1, ranking2, ranking3, ranking4);

        StartCoroutine(PuntuacionTotal(ranking1Total, ranking2Total, ranking3Total, ranking4Total));


        int valorAux1 = ranking1Total;
        int valorAux2 = ranking2Total;
        int valorAux3 = ranking3Total;
        int valorAux4 = ranking4Total;

        int aux = 0;

        // Same descending five-swap sort as in MostrarPuntuacion, applied to the totals.
        if (valorAux1 < valorAux2)
        {
            aux = valorAux1;
            valorAux1 = valorAux2;
            valorAux2 = aux;
        }

        if (valorAux3 < valorAux4)
        {
            aux = valorAux3;
            valorAux3 = valorAux4;
            valorAux4 = aux;
        }

        if (valorAux1 < valorAux3)
        {
            aux = valorAux1;
            valorAux1 = valorAux3;
            valorAux3 = aux;
        }

        if (valorAux2 < valorAux4)
        {
            aux = valorAux2;
            valorAux2 = valorAux4;
            valorAux4 = aux;
        }

        if (valorAux2 < valorAux3)
        {
            aux = valorAux2;
            valorAux2 = valorAux3;
            valorAux3 = aux;
        }

        // The local player wins only if their total equals none of the second, third or fourth
        // sorted values, so a tie for first counts as a loss. With totals 9,6,6,2, player 1 wins;
        // with 9,9,4,2, neither player 1 nor player 2 does.
        bool win = false;
        if (playerNum == 1)
        {
            if (ranking1Total == valorAux4)
            {
                win = false;
            }
            else if (ranking1Total == valorAux3)
            {
                win = false;
            }
            else if (ranking1Total == valorAux2)
            {
                win = false;
            }
            else
            {
                win = true;
            }
        }
        else if (playerNum == 2)
        {
            if (ranking2Total == valorAux4)
            {
                win = false;
            }
            else if (ranking2Total == valorAux3)
            {
                win = false;
            }
            else if (ranking2Total == valorAux2)
            {
                win = false;
            }
            else
            {
                win = true;
            }
        }

        if (playerNum == 3)
        {
            if (ranking3Total == valorAux4)
            {
                win = false;
            }
            else if (ranking3Total == valorAux3)
            {
                win = false;
            }
            else if (ranking3Total == valorAux2)
            {
                win = false;
            }
            else
            {
                win = true;
            }
        }

        if (playerNum == 4)
        {
            if (ranking4Total == valorAux4)
            {
                win = false;
            }
            else if (ranking4Total == valorAux3)
            {
                win = false;
            }
            else if (ranking4Total == valorAux2)
            {
                win = false;
            }
            else
            {
                win = true;
            }
        }
        PlayGame.buttonClicked = false;
        StartCoroutine(ChangeScene());
        StartCoroutine(EndGameSound(win));
    }

    /// <summary>
    /// After 4 s, stops the game music and plays the win or lose clip once on the effects source.
    /// </summary>
    public IEnumerator EndGameSound(bool win)
    {
        yield return new WaitForSeconds(4f);
        AudioManager.audioSourceMusicGame.Stop();
        if (win)
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.winSound);
        else
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.loseSound);
    }

    /// <summary>
    /// Stops the given slot's ball dead and puts it to sleep. For a slot outside 1 to 4,
    /// GetPlayerRigidbody returns null and nothing happens.
    /// </summary>
    public void ThunderClapExploded(int playerWithThunderClap)
    {
        Rigidbody aux = GetPlayerRigidbody(playerWithThunderClap);

        if (aux)
        {
            aux.velocity = Vector3.zero;
            aux.angularVelocity = Vector3.zero;
            aux.Sleep();
        }
    }

    /// <summary>
    /// Stores the holder of a bomb or thunderclap in their static fields, which SendObjectUsed
    /// requires to be 0 before another of that item is used. Other ids are only logged.
    /// </summary>
    public void PlayerWithObject(int objectId, int player)
    {
        Debug.Log(objectId);
        if (objectId == BOMB)
        {
            Bomb.playerWithBomb = player;
        }
        else if(objectId == THUNDERCLAP)
        {
            ThunderClap.playerWithThunderClap = player;
        }
    }

    /// <summary>
    /// Passes the position straight to GreatGift.instance.
    /// </summary>
    public void GreatGiftSpawn(Vector3 circlePosition)
    {
        GreatGift.instance.GreatGiftSpawn(circlePosition);
    }

    /// <summary>
    /// 13 s after GameOver, stops all three audio sources and loads MainMenu, which unloads this
    /// scene's objects. The static fields keep their values across the load.
    /// </summary>
    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(13f);
        AudioManager.audioSourceMusicGame.Stop();
        AudioManager.audioSourceSfx.Stop();
        AudioManager.audioSourceSfxCanStop.Stop();
        SceneManager.LoadScene("MainMenu");
    }

    public int GetPlayerNum()
    {
        return playerNum;
    }

    public int GetActiveObject()
    {
        return activeObject;
    }

    /// <summary>
    /// Lets other scripts change the blocking item; setting it to 0 allows the next bomb or
    /// thunderclap.
    /// </summary>
    public void SetActiveObject(int newActiveObject)
    {
        activeObject = newActiveObject;
    }

    /// <summary>
    /// Plays the shock clip once at the audio manager's medium volume.
    /// </summary>
    public void ChoqueRecibido()
    {
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.shockSound, AudioManager.Instance.mediumVolume);
    }

    /// <summary>
    /// Slots 1 to 3 return their own complement id; any other number, including 0 or 5, returns
    /// slot 4's.
    /// </summary>
    public int GetIdForSize(int playerNum)
    {
        if(playerNum == 1)
            return complementId1;
        if (playerNum == 2)
            return complementId2;
        if (playerNum == 3)
            return complementId3;
        return complementId4;
    }

    /// <summary>
    /// Returns the physics body object for slots 1 to 4, and null for any other number.
    /// </summary>
    public GameObject GetPlayerObject(int num)
    {
        if (num == 1)
        {
            return client_player1;
        }
        else if (num == 2)
        {
            return client_player2;
        }
        else if (num == 3)
        {
            return client_player3;
        }
        else if (num == 4)
        {
            return client_player4;
        }
        return null;
    }
    
    /// <summary>
    /// Returns the visible model for slots 1 to 4, and null for any other number.
    /// </summary>
    public GameObject GetSmoothPlayerObject(int num)
    {
        if (num == 1)
        {
            return smoothed_client_player1;
        }
        else if (num == 2)
        {
            return smoothed_client_player2;
        }
        else if (num == 3)
        {
            return smoothed_client_player3;
        }
        else if (num == 4)
        {
            return smoothed_client_player4;
        }
        return null;
    }

    /// <summary>
    /// Returns the cached rigidbody for slots 1 to 4, and null for any other number.
    /// </summary>
    public Rigidbody GetPlayerRigidbody(int num)
    {
        if (num == 1)
        {
            return client_rigidbody1;
        }
        else if (num == 2)
        {
            return client_rigidbody2;
        }
        else if (num == 3)
        {
            return client_rigidbody3;
        }
        else if (num == 4)
        {
            return client_rigidbody4;
        }
        return null;
    }
}
