/*
 * Runs the play button as a toggle. A first press shows the queue panel and calls the ClientAPI's
 * PlayNow with the master-server username; a press while queued cancels instead. Either success
 * callback joins the returned server address. Without the network manager, the join callback also
 * sends the local player's item ids, name and ball pass through ClientAddonBall. CancelQueue and
 * CancelQueueReceived reset the same UI, but only CancelQueue also tells the ClientAPI to leave
 * the queue.
 */
using System.Collections.Generic;
using UnityEngine;
using MasterServerKit;
using UnityEngine.UI;
using UnityEngine.Networking;

public class PlayGame : MonoBehaviour {

    private ClientAPI clientApi;
    public static PlayGame instance;
    private BaseNetworkClient client;
    /// <summary>
    /// This is static, so the queued state is shared across every PlayGame instance and survives
    /// the instance being replaced; CancelQueue and CancelQueueReceived (also run when the master
    /// cannot make a room) are the only places that clear it.
    /// </summary>
    public static bool buttonClicked = false;
    public Text playersCountText;
    public GameObject playText;
    public GameObject queuePanel;

    public void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        // Looked up once here; PlayNow, JoinGameServer and CancelQueue all go through this
        // reference.
        clientApi = FindObjectOfType<ClientAPI>();
    }

    public void PlayNow() {
        if (!buttonClicked) {
            // JoinQueue runs before the request is sent, so buttonClicked is already true when a
            // callback fires, and a quick second press takes the cancel branch.
            JoinQueue();
            AudioManager.Instance.PlayClickButtonAll();
            
            try{
                 client = clientApi.masterServerClient;
            }catch(System.Exception e){
                CancelQueue();
                // Calling this again after CancelQueue cleared buttonClicked makes it take the
                // join branch once more; that call sends the request, so this one stops here.
                PlayNow();
                return;
            }
            
            // The first two callbacks both receive an ip and port and join them the same way. The
            // error callback only resets the UI through CancelQueueReceived and does not call
            // clientApi.CancelQueue.
            clientApi.PlayNow(client.username, 4, new List<Property>(),
            (string ip, int port) => {
                JoinGameServer(ip, port);
             },
            (string ip, int port) => {
                JoinGameServer(ip, port);
            },
            (CreateGameRoomError error) => {
                Debug.Log("error");
                CancelQueueReceived();
            });
        } else {
            CancelQueue();
        }
    }

    void JoinGameServer(string ip, int port) {
        // With the network manager the plain join is used and no item request is sent; otherwise
        // the request goes out from the callback passed to JoinGameServer.
        if(clientApi.useNetworkManager) {
            clientApi.JoinGameServer(ip,port);
        }else{
            clientApi.JoinGameServer(ip, port, () =>
            {
                ClientAddonBall clientAddonBall = clientApi.GetGameClientAddon<ClientAddonBall>();

                int itemSkin = SkinsInventory.idInstancedSkin;
                // A stored id equal to 10000 is swapped for a random id from the same inventory;
                // the weapon, complement and trail checks below repeat this rule.
                if(itemSkin == 10000) {
                    itemSkin = SkinsInventory.RandomSkin();
                }


                int itemWeapon = WeaponsInventory.idInstancedWeapon;
                if(itemWeapon == 10000) {
                    itemWeapon = WeaponsInventory.RandomWeapon();
                }

                int itemComplement = ComplementsInventory.idInstancedComplement;
                if(itemComplement == 10000) {
                    itemComplement = ComplementsInventory.RandomComplement();
                }

                int itemTrail = TrailsInventory.idInstancedTrail;

                if(itemTrail == 10000) {
                    itemTrail = TrailsInventory.RandomTrail();
                }

                clientAddonBall.RequestId(itemSkin, itemWeapon, itemComplement, itemTrail,ItemsDb.username,ItemsDb.GetBallPass());
            });
        }
        
    }

    public void HowManyPlayersInQueue(int players) {
        playersCountText.text = (players).ToString();
    }

    /// <summary>
    /// Restores the idle UI, clears the toggle and tells the ClientAPI to leave the queue;
    /// CancelQueueReceived does the same except for that call.
    /// </summary>
    public void CancelQueue() {
        playersCountText.text = "1";
        queuePanel.SetActive(false);
        playText.SetActive(true);
        buttonClicked = false;
        clientApi.CancelQueue();
        AudioManager.audioSourceSfx.Stop();

    }

    public void JoinQueue() {
        playText.SetActive(false);
        queuePanel.SetActive(true);
        buttonClicked = true;
    }

    public void CancelQueueReceived() {

        playersCountText.text = "1";
        queuePanel.SetActive(false);
        playText.SetActive(true);
        buttonClicked = false;
        AudioManager.audioSourceSfx.Stop();
    }
}
