/*
 * Bridges the MasterServerKit network client and the ball game for a match of up to four players.
 * It registers a handler for each incoming message id, reads each message and passes its fields to
 * the BallController singleton or to its static setters, and offers send methods for outgoing
 * requests. A match moves from RequestId, which the server answers with a player number, to
 * StartGame, which stores every player's items and loads the map scene. Then come PlayerReady,
 * repeated State, object, mechanic and round messages, and finally GameOver, which disconnects and
 * destroys this component. Most handlers use BallController.instance without a null check, so the
 * game scene's controller must exist when those messages arrive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using MasterServerKit;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClientAddonBall : ClientAddon
{
    /// <summary>
    /// Reassigned from BallController.instance inside OnObjectUsed and OnReceivedRondaAcabada just
    /// before use, so it always points to the controller that is current at that moment.
    /// </summary>
    private BallController ballController;
    /// <summary>
    /// Static handle to the map scene load that FoundGame starts, replaced on every StartGame
    /// message.
    /// </summary>
    public static AsyncOperation async;

    /// <summary>
    /// Every id registered here is unregistered in UnregisterNetworkHandlers, so a new message
    /// needs a line in both. ProtocolsBall.Input is only sent by SendInputs, so it has no handler.
    /// </summary>
    protected override void RegisterNetworkHandlers()
    {
        //Aqui registramos los mensajes y se llama al metodo deseado cada vez que llega 1 mensaje en concreto
        networkClient.client.RegisterHandler(ProtocolsBall.PlayerNum, OnReceivedGetPlayerNum);//1002
        networkClient.client.RegisterHandler(ProtocolsBall.StartGame, OnReceivedStartGame);//1003
        networkClient.client.RegisterHandler(ProtocolsBall.ObjectUsed, OnObjectUsed);//1005
        networkClient.client.RegisterHandler(ProtocolsBall.RondaAcabada, OnReceivedRondaAcabada);//1006
        networkClient.client.RegisterHandler(ProtocolsBall.GreatGift, OnReceivedGreatGift);//1008
        networkClient.client.RegisterHandler(ProtocolsBall.GameOver, OnReceivedGameOver);//1004
        networkClient.client.RegisterHandler(ProtocolsBall.State, OnReceivedState);//1001
        networkClient.client.RegisterHandler(ProtocolsBall.MapMechanics, OnReceivedMapMechanics);//1009
        networkClient.client.RegisterHandler(ProtocolsBall.PlayerWithObject, OnReceivedPlayerWithObject);//1010
        networkClient.client.RegisterHandler(ProtocolsBall.PlayerReady, OnReceivedPlayerReady);//1011
        networkClient.client.RegisterHandler(ProtocolsBall.Choque, OnChoqueReceived);//1015
    }

    protected override void UnregisterNetworkHandlers()
    {
        networkClient.client.UnregisterHandler(ProtocolsBall.PlayerNum);
        networkClient.client.UnregisterHandler(ProtocolsBall.StartGame);
        networkClient.client.UnregisterHandler(ProtocolsBall.ObjectUsed);
        networkClient.client.UnregisterHandler(ProtocolsBall.RondaAcabada);
        networkClient.client.UnregisterHandler(ProtocolsBall.GreatGift);
        networkClient.client.UnregisterHandler(ProtocolsBall.GameOver);
        networkClient.client.UnregisterHandler(ProtocolsBall.State);
        networkClient.client.UnregisterHandler(ProtocolsBall.MapMechanics);
        networkClient.client.UnregisterHandler(ProtocolsBall.PlayerWithObject);
        networkClient.client.UnregisterHandler(ProtocolsBall.PlayerReady);
        networkClient.client.UnregisterHandler(ProtocolsBall.Choque);
    }
    /// <summary>
    /// The same PlayerNum id carries RequestId's request out and the server's reply in. The number
    /// is stored through a static method on BallController, not through instance.
    /// </summary>
    protected virtual void OnReceivedGetPlayerNum(NetworkMessage netMsg)
    {
        Debug.Log("PlayerNum recived");
        PlayerNumMessage msg = netMsg.ReadMessage<PlayerNumMessage>();
        if (msg != null)
        {
            BallController.SetPlayerNum(msg.playerNum);
        }
    }
    /// <summary>
    /// The message body is never read; arrival alone triggers the collision handling.
    /// </summary>
    protected virtual void OnChoqueReceived(NetworkMessage netMsg)
    {
        BallController.instance.ChoqueRecibido();
    }
    /// <summary>
    /// Each State message overwrites the controller's previous snapshot, so only the latest server
    /// state is kept. The round number is stored alongside it.
    /// </summary>
    protected virtual void OnReceivedState(NetworkMessage netMsg)
    {
        StateMessage msg = netMsg.ReadMessage<StateMessage>();
        if (msg != null)
        {
            // The struct local is declared without new, so C# requires every field to be assigned
            // before it is stored. A field added to InputsStructs.StateMessage must also be
            // assigned here or the code will not compile. used is set to false so each new
            // snapshot starts out unconsumed.
            InputsStructs.StateMessage aux;
            aux.tick_number = msg.tick_number;
            aux.used = false;
            aux.position1 = msg.position1;
            aux.rotation1 = msg.rotation1;
            aux.velocity1 = msg.velocity1;
            aux.angular_velocity1 = msg.angular_velocity1;
            aux.position2 = msg.position2;
            aux.rotation2 = msg.rotation2;
            aux.velocity2 = msg.velocity2;
            aux.angular_velocity2 = msg.angular_velocity2;
            aux.position3 = msg.position3;
            aux.rotation3 = msg.rotation3;
            aux.velocity3 = msg.velocity3;
            aux.angular_velocity3 = msg.angular_velocity3;
            aux.position4 = msg.position4;
            aux.rotation4 = msg.rotation4;
            aux.velocity4 = msg.velocity4;
            aux.angular_velocity4 = msg.angular_velocity4;
            BallController.instance.server_state_msgs = aux;
            BallController.instance.rondaRecibida = msg.ronda;
        }
    }
    /// <summary>
    /// If the message or the controller is null, the event is dropped without error.
    /// </summary>
    protected virtual void OnObjectUsed(NetworkMessage netMsg)
    {
        ballController = BallController.instance;
        ObjectUsedMessage msg = netMsg.ReadMessage<ObjectUsedMessage>();
        if (msg != null)
        {
            if (ballController != null)
            {
                ballController.ObjectUsed(msg.playerNum, msg.objectId, msg.position);
            }
        }
    }
    /// <summary>
    /// Rankings for the last round and for the whole match are forwarded first. Destruir then
    /// disconnects the client and removes this component, so no further messages reach these
    /// handlers.
    /// </summary>
    public void OnReceivedGameOver(NetworkMessage netMsg){
        Debug.Log("GameOver");
        GameOverMessage msg = netMsg.ReadMessage<GameOverMessage>();
        BallController.instance.GameOver(msg.rankingRondaPlayer1, msg.rankingRondaPlayer2, msg.rankingRondaPlayer3, msg.rankingRondaPlayer4, msg.rankingPlayer1, msg.rankingPlayer2, msg.rankingPlayer3, msg.rankingPlayer4);
        Destruir();
    }
    /// <summary>
    /// Plays the found-game sound and suspends once before starting the scene load. Each known map
    /// id picks its scene; any other id falls back to CatMap. The loop only keeps the coroutine
    /// alive until the load completes.
    /// </summary>
    private IEnumerator FoundGame(int map)
    {
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.foundGameSound, 1f);
        yield return new WaitForSeconds(0);
        if (map == BallController.CAT)
            async = SceneManager.LoadSceneAsync("CatMap");
        else if (map == BallController.ICE)
            async = SceneManager.LoadSceneAsync("IceMap");
        else if (map == BallController.CHESS)
            async = SceneManager.LoadSceneAsync("ChessMap");
        else if (map == BallController.DART)
            async = SceneManager.LoadSceneAsync("DartMap");
        else if (map == BallController.STUMP)
            async = SceneManager.LoadSceneAsync("StumpMap");
        else if (map == BallController.ARABIC)
            async = SceneManager.LoadSceneAsync("ArabicMap");
        else if (map == BallController.STADIUM)
            async = SceneManager.LoadSceneAsync("StadiumMap");
        else
            async = SceneManager.LoadSceneAsync("CatMap");
        while (!async.isDone)
        {
            yield return null;
        }
    }
    /// <summary>
    /// Items and names for all four slots, plus the player count, are stored before the map load
    /// starts. For example, mapId equal to BallController.ICE loads IceMap.
    /// </summary>
    protected virtual void OnReceivedStartGame(NetworkMessage netMsg)
    {
        StartGameMessage msg = netMsg.ReadMessage<StartGameMessage>();
        Debug.Log("Skin Recibida" + msg.playerSkin1);
        BallController.SetItems(msg.mapId, msg.playerSkin1, msg.playerWeapon1, msg.playerComplement1, msg.playerTrail1, msg.PlayerName1, msg.playerSkin2, msg.playerWeapon2, msg.playerComplement2, msg.playerTrail2, msg.PlayerName2, msg.playerSkin3, msg.playerWeapon3, msg.playerComplement3, msg.playerTrail3, msg.PlayerName3, msg.playerSkin4, msg.playerWeapon4, msg.playerComplement4, msg.playerTrail4, msg.PlayerName4, msg.numPlayers);
        StartCoroutine(FoundGame(msg.mapId));
    }
    protected virtual void OnReceivedGreatGift(NetworkMessage netMsg)
    {
        GreatGiftMessage msg = netMsg.ReadMessage<GreatGiftMessage>();
        BallController.instance.GreatGiftSpawn(msg.giftPosition);
    }
    protected virtual void OnReceivedPlayerWithObject(NetworkMessage netMsg)
    {
        PlayerWithObjectMessage msg = netMsg.ReadMessage<PlayerWithObjectMessage>();
        BallController.instance.PlayerWithObject(msg.objectId, msg.player);
    }
    /// <summary>
    /// The tick field tells the controller when to apply the mechanic, rather than applying it on
    /// arrival.
    /// </summary>
    protected virtual void OnReceivedMapMechanics(NetworkMessage netMsg)
    {
        Debug.Log("Mechanic");
        MapMechanicsMessage msg = netMsg.ReadMessage<MapMechanicsMessage>();
        BallController.instance.MapMechanicReceived(msg.mapMechanic, msg.mapMechanicVector, msg.tickInWhichShouldMakeMechanic);
    }
    /// <summary>
    /// Passes the sync tick, the round and overall rankings, and a position for each of the four
    /// players, all in one call.
    /// </summary>
    protected virtual void OnReceivedRondaAcabada(NetworkMessage netMsg)
    {
        RondaAcabadaMessage msg = netMsg.ReadMessage<RondaAcabadaMessage>();
        ballController = BallController.instance;
        ballController.NewRonda(msg.syncTick,msg.rankingRondaPlayer1, msg.rankingRondaPlayer2, msg.rankingRondaPlayer3, msg.rankingRondaPlayer4, msg.rankingPlayer1, msg.rankingPlayer2, msg.rankingPlayer3, msg.rankingPlayer4, msg.position1, msg.position2, msg.position3, msg.position4);
    }
    /// <summary>
    /// Sends the local player's skin, weapon, complement, trail, name and ballPass. The server's
    /// reply arrives as PlayerNum and is handled by OnReceivedGetPlayerNum.
    /// </summary>
    public virtual void RequestId(int skin, int weapon, int complement, int trail, string playerName, int ballPass)
    {
        Debug.Log("pidiendo id");
        PlayerNumMessage msg = new PlayerNumMessage();
        msg.playerSkin = skin;
        msg.playerWeapon = weapon;
        msg.PlayerComplement = complement;
        msg.PlayerTrail = trail;
        msg.PlayerName = playerName;
        msg.ballPass = ballPass;

        networkClient.client.Send(ProtocolsBall.PlayerNum, msg);
    }
    /// <summary>
    /// The request carries no data. The server's PlayerReady message, handled by
    /// OnReceivedPlayerReady, starts the game through GameReady.
    /// </summary>
    public virtual void PlayerReady()
    {
        Debug.Log("PlayerReady");
        PlayerReadyMessage msg = new PlayerReadyMessage();

        networkClient.client.Send(ProtocolsBall.PlayerReady, msg);
    }
    protected virtual void OnReceivedPlayerReady(NetworkMessage netMsg)
    {
        Debug.Log("Todos listos empieza la partida");
        BallController.instance.GameReady();
    }
    /// <summary>
    /// Only the player number and object id are filled in; the position exists only on incoming
    /// ObjectUsed messages.
    /// </summary>
    public virtual void SendObjectUsed(int playerNum, int objectId)
    {
        ObjectUsedMessage msg = new ObjectUsedMessage();
        msg.playerNum = playerNum;
        msg.objectId = objectId;
        networkClient.client.Send(ProtocolsBall.ObjectUsed, msg);
    }
    /// <summary>
    /// The parameters come vertical before horizontal, and each is assigned to its field by name.
    /// </summary>
    public void SendInputs(float delivery_timeP,uint start_tick_numberP,float verticalP,float horizontalP)
    {
        InputMessage msg = new InputMessage();
        msg.delivery_time = delivery_timeP;
        msg.start_tick_number = start_tick_numberP;
        msg.horizontal = horizontalP;
        msg.vertical = verticalP;
        networkClient.client.Send(ProtocolsBall.Input, msg);
    }

    /// <summary>
    /// Destroy(this) removes only this component; its GameObject stays.
    /// </summary>
    public void Destruir()
    {
        networkClient.client.Disconnect();
        Destroy(this);
    }
}
/*TODOS LOS MENSAJES LOS GUARDO AQUI*/
public class InputsStructs : MonoBehaviour
{
    //Aqui la vuelta que da cada pelota
    public struct InputMessage
    {
        public uint start_tick_number; // Tick number from which these inputs are being applied
        public float horizontal; // Compressed horizontal movement (output of Unity Input System axis)
        public float vertical; // Compressed vertical movement (output of Unity Input System axis)
        public bool used;
    }
    /// <summary>
    /// Snapshot of all four balls, where suffixes 1 to 4 match player numbers. used starts false in
    /// OnReceivedState.
    /// </summary>
    public struct StateMessage
    {
        public uint tick_number;
        public bool used;
        public Vector3 position1;
        public Quaternion rotation1;
        public Vector3 velocity1;
        public Vector3 angular_velocity1;
        public Vector3 position2;
        public Quaternion rotation2;
        public Vector3 velocity2;
        public Vector3 angular_velocity2;
        public Vector3 position3;
        public Quaternion rotation3;
        public Vector3 velocity3;
        public Vector3 angular_velocity3;
        public Vector3 position4;
        public Quaternion rotation4;
        public Vector3 velocity4;
        public Vector3 angular_velocity4;
    }
}
