/*
 * Gives one player a timed ghost form. Collisions between that player's layer and layers 9, 25 and
 * the other players' layers are switched off, and the player's smoothed object is swapped for a
 * new ghostPrefab instance while the original is hidden. After six seconds a coroutine turns
 * collisions back on, destroys the ghost instance and reactivates the stored original.
 * UseGhostButton sends the item through BallController first and applies it to the local player
 * only on success, while UseGhost applies it directly to a given player number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ghost : MonoBehaviour
{

    public static Ghost instance;

    public GameObject ghostPrefab;
    /// <summary>
    /// False from the start of a player's ghost until its restore, so the restore step reads these
    /// flags as "currently a ghost".
    /// </summary>
    public static bool player1CanUseGhost = true;
    public static bool player2CanUseGhost = true;
    public static bool player3CanUseGhost = true;
    public static bool player4CanUseGhost = true;

    /// <summary>
    /// Hold each player's original smoothed object while the ghost instance stands in for it; the
    /// restore coroutine puts it back and reactivates it.
    /// </summary>
    GameObject oldPrefab1;
    GameObject oldPrefab2;
    GameObject oldPrefab3;
    GameObject oldPrefab4;

    private void Awake()
    {
        instance = this;
       
    }
    /// <summary>
    /// Player n uses layer 10 + n here, so 11 to 14. Physics.IgnoreLayerCollision changes global
    /// layer settings, so every collider on those layers is affected, not only this player's
    /// object. The timer starts first but waits six seconds, so the changes below are in place when
    /// it resumes.
    /// </summary>
    public void IgoreCollisions(int playerNum)
    {
        StartCoroutine(TimeToGhostDisappears(playerNum));

        if (playerNum == 1)
        {
            Physics.IgnoreLayerCollision(11, 9);
            Physics.IgnoreLayerCollision(11, 25);
            Physics.IgnoreLayerCollision(11, 12);
            Physics.IgnoreLayerCollision(11, 13);
            Physics.IgnoreLayerCollision(11, 14);
            oldPrefab1 = BallController.instance.smoothed_client_player1;
            // The ghost is spawned at the old object's position and rotation and written into
            // BallController's field, so readers of smoothed_client_player1 now get the ghost. The
            // old object is deactivated but not destroyed.
            BallController.instance.smoothed_client_player1 = Instantiate(ghostPrefab, oldPrefab1.transform.position, oldPrefab1.transform.rotation);
            oldPrefab1.SetActive(false);
        }
        else if (playerNum == 2)
        {
            Physics.IgnoreLayerCollision(12, 9);
            Physics.IgnoreLayerCollision(12, 25);
            Physics.IgnoreLayerCollision(12, 11);
            Physics.IgnoreLayerCollision(12, 13);
            Physics.IgnoreLayerCollision(12, 14);
            oldPrefab2 = BallController.instance.smoothed_client_player2;
            BallController.instance.smoothed_client_player2 = Instantiate(ghostPrefab, oldPrefab2.transform.position, oldPrefab2.transform.rotation);
            oldPrefab2.SetActive(false);
        }
        else if (playerNum == 3)
        {
            Physics.IgnoreLayerCollision(13, 9);
            Physics.IgnoreLayerCollision(13, 25);
            Physics.IgnoreLayerCollision(13, 11);
            Physics.IgnoreLayerCollision(13, 12);
            Physics.IgnoreLayerCollision(13, 14);
            oldPrefab3 = BallController.instance.smoothed_client_player3;
            BallController.instance.smoothed_client_player3 = Instantiate(ghostPrefab, oldPrefab3.transform.position, oldPrefab3.transform.rotation);
            oldPrefab3.SetActive(false);
        }
        else if (playerNum == 4)
        {
            Physics.IgnoreLayerCollision(14, 9);
            Physics.IgnoreLayerCollision(14, 25);
            Physics.IgnoreLayerCollision(14, 11);
            Physics.IgnoreLayerCollision(14, 12);
            Physics.IgnoreLayerCollision(14, 13);
            oldPrefab4 = BallController.instance.smoothed_client_player4;
            BallController.instance.smoothed_client_player4 = Instantiate(ghostPrefab, oldPrefab4.transform.position, oldPrefab4.transform.rotation);
            oldPrefab4.SetActive(false);
        }

    }

    public void UseGhostButton()
    {
        // The ghost is applied locally only when SendObjectUsed returns true.
        if (BallController.instance.SendObjectUsed(BallController.GHOST))
        {
            SetPlayerGhost(BallController.instance.GetPlayerNum());
            IgoreCollisions(BallController.instance.GetPlayerNum());
        }
    }

    /// <summary>
    /// Applies the ghost to the given player without calling SendObjectUsed, in the same order as
    /// the button path.
    /// </summary>
    public void UseGhost(int playerNum)
    {
        SetPlayerGhost(playerNum);
        IgoreCollisions(playerNum);
    }

    /// <summary>
    /// Only clears the flag; a number outside 1 to 4 changes nothing.
    /// </summary>
    void SetPlayerGhost(int playerNum)
    {
        if(playerNum == 1)
        {
            player1CanUseGhost = false;
        }
        else if (playerNum == 2)
        {
            player2CanUseGhost = false;
        }
        else if (playerNum == 3)
        {
            player3CanUseGhost = false;
        }
        else if (playerNum == 4)
        {
            player4CanUseGhost = false;
        }
    }

    /// <summary>
    /// Returns false for numbers outside 1 to 4 and for any player whose ghost is active.
    /// </summary>
    public bool CanUseGhost(int playerNum)
    {
        if(playerNum == 1)
        {
            return player1CanUseGhost;
        }
        else if (playerNum == 2)
        {
            return player2CanUseGhost;
        }
        else if (playerNum == 3)
        {
            return player3CanUseGhost;
        }
        else if (playerNum == 4)
        {
            return player4CanUseGhost;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Example: players 1 and 3 turn ghost, and player 1's timer ends first. Pair 11–13 stays
    /// ignored because player3CanUseGhost is still false. When player 3's timer ends,
    /// player1CanUseGhost is already true, so the pair is re-enabled.
    /// </summary>
    IEnumerator TimeToGhostDisappears(int playerNum)
    {
        yield return new WaitForSeconds(6f);

        if (playerNum == 1)
        {
            // Passing false re-enables collisions between the same layer pairs that were ignored;
            // a pair with another player who is still a ghost stays ignored.
            Physics.IgnoreLayerCollision(11, 9, false);
            Physics.IgnoreLayerCollision(11, 25, false);
            Physics.IgnoreLayerCollision(11, 12, !player2CanUseGhost);
            Physics.IgnoreLayerCollision(11, 13, !player3CanUseGhost);
            Physics.IgnoreLayerCollision(11, 14, !player4CanUseGhost);
            // Destroy removes the ghost at the end of the frame; the field is then pointed back at
            // the stored original and reactivated.
            Destroy(BallController.instance.smoothed_client_player1);
            BallController.instance.smoothed_client_player1= oldPrefab1;
            BallController.instance.smoothed_client_player1.SetActive(true);
            player1CanUseGhost = true;
        }
        else if (playerNum == 2)
        {
            Physics.IgnoreLayerCollision(12, 9, false);
            Physics.IgnoreLayerCollision(12, 25, false);
            Physics.IgnoreLayerCollision(12, 11, !player1CanUseGhost);
            Physics.IgnoreLayerCollision(12, 13, !player3CanUseGhost);
            Physics.IgnoreLayerCollision(12, 14, !player4CanUseGhost);
            Destroy(BallController.instance.smoothed_client_player2);
            BallController.instance.smoothed_client_player2 = oldPrefab2;
            BallController.instance.smoothed_client_player2.SetActive(true);
            player2CanUseGhost = true;
        }
        else if (playerNum == 3)
        {
            Physics.IgnoreLayerCollision(13, 9, false);
            Physics.IgnoreLayerCollision(13, 25, false);
            Physics.IgnoreLayerCollision(13, 11, !player1CanUseGhost);
            Physics.IgnoreLayerCollision(13, 12, !player2CanUseGhost);
            Physics.IgnoreLayerCollision(13, 14, !player4CanUseGhost);
            Destroy(BallController.instance.smoothed_client_player3);
            BallController.instance.smoothed_client_player3 = oldPrefab3;
            BallController.instance.smoothed_client_player3.SetActive(true);
            player3CanUseGhost = true;
        }
        else if (playerNum == 4)
        {
            Physics.IgnoreLayerCollision(14, 9, false);
            Physics.IgnoreLayerCollision(14, 25, false);
            Physics.IgnoreLayerCollision(14, 11, !player1CanUseGhost);
            Physics.IgnoreLayerCollision(14, 12, !player2CanUseGhost);
            Physics.IgnoreLayerCollision(14, 13, !player3CanUseGhost);
            Destroy(BallController.instance.smoothed_client_player4);
            BallController.instance.smoothed_client_player4 = oldPrefab4;
            BallController.instance.smoothed_client_player4.SetActive(true);
            player4CanUseGhost = true;
        }
    }

}
