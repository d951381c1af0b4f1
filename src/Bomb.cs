/*
 * Runs the bomb item. UseBomb plays a sound and starts a timed sequence that shows the bomb and
 * its two children, animates them and ends in QuitBomb. While a player holds it, Update keeps the
 * bomb above that player each frame. QuitBomb clears the holder, stops sound and coroutines, hides
 * the bomb and hands off to DeleteBomb. DeleteBomb resets BallController's active item and
 * deactivates the object. The holder is a static int where 0 means none.
 */
using System.Collections;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public static Bomb instance = null;
    /// <summary>
    /// 0 means nobody holds the bomb; 1 to 4 choose which player objects Update follows.
    /// </summary>
    public static int playerWithBomb;
    public bool exploded = false;
    bool hola = true;

    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (playerWithBomb != 0)
        {
            // The bomb follows only while the holder's object is active. Once it is inactive, the
            // bomb stays where it last was.
            if (BallController.instance.GetPlayerObject(playerWithBomb).activeSelf)
            {
                if (playerWithBomb == 1)
                {
                    // X and Y come from the smoothed object and Z from the client object. Y is
                    // raised by 1 so the bomb sits above the player.
                    this.gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player1.transform.position.x, BallController.instance.smoothed_client_player1.transform.position.y + 1f, BallController.instance.client_player1.transform.position.z);
                }
                else if (playerWithBomb == 2)
                {
                    this.gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player2.transform.position.x, BallController.instance.smoothed_client_player2.transform.position.y + 1f, BallController.instance.client_player2.transform.position.z);
                }
                else if (playerWithBomb == 3)
                {
                    this.gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player3.transform.position.x, BallController.instance.smoothed_client_player3.transform.position.y + 1f, BallController.instance.client_player3.transform.position.z);
                }
                else if (playerWithBomb == 4)
                {
                    this.gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player4.transform.position.x, BallController.instance.smoothed_client_player4.transform.position.y + 1f, BallController.instance.client_player4.transform.position.z);
                }
            }
            else
            {
                Debug.Log("Muerto");
                // An inactive holder ends the bomb early only when exploded is true. Otherwise the
                // timeline's own QuitBomb finishes it.
                if (exploded)
                {
                    QuitBomb();
                    Debug.Log("Explotado");
                }
            }
        }
    }

    /// <summary>
    /// The timeline runs 10.6 s until the second child animates, then 0.2 s until the bomb's
    /// renderer hides, then 1.2 s until QuitBomb. That is 12 s after UseBomb in all.
    /// </summary>
    IEnumerator BombTimeToExplote()
    {
        this.gameObject.GetComponent<Renderer>().enabled = true;
        this.transform.GetChild(0).GetComponent<Renderer>().enabled = true;
        this.transform.GetChild(1).GetComponent<Renderer>().enabled = true;
        this.transform.GetChild(0).GetComponent<Animator>().SetBool("Animando", true);
        yield return new WaitForSeconds(10.6f);
        this.transform.GetChild(1).GetComponent<Animator>().SetBool("Animando", true);
        yield return new WaitForSeconds(0.2f);
        this.gameObject.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(1.2f);
        QuitBomb();
    }

    public void QuitBomb()
    {
        playerWithBomb = 0;
        this.gameObject.GetComponent<Renderer>().enabled = true;
        AudioManager.audioSourceThunderBombCanStop.Stop();
        exploded = false;
        this.transform.GetChild(0).GetComponent<Animator>().SetBool("Animando", false);
        this.transform.GetChild(1).GetComponent<Animator>().SetBool("Animando", false);
        // This also cancels BombTimeToExplote when QuitBomb comes early from Update, so its later
        // QuitBomb never runs. DeleteBomb starts after this line, so it is not cancelled.
        StopAllCoroutines();
        this.gameObject.GetComponent<Renderer>().enabled = false;
        StartCoroutine(DeleteBomb());
    }

    IEnumerator DeleteBomb()
    {
        yield return new WaitForSeconds(1.8f);
        // The renderer is re-enabled before deactivation so the bomb is visible when next
        // activated.
        this.gameObject.GetComponent<Renderer>().enabled = true;
        BallController.instance.SetActiveObject(0);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivates only the holder's smoothed object. With no holder (0), nothing changes.
    /// </summary>
    public void DeletePlayerWithBomb()
    {
        if (playerWithBomb == 1)
        {
            BallController.instance.smoothed_client_player1.SetActive(false);
        }
        else if (playerWithBomb == 2)
        {
            BallController.instance.smoothed_client_player2.SetActive(false);
        }
        else if (playerWithBomb == 3)
        {
            BallController.instance.smoothed_client_player3.SetActive(false);
        }
        else if (playerWithBomb == 4)
        {
            BallController.instance.smoothed_client_player4.SetActive(false);
        }
    }

    public void UseBombButton()
    {
        BallController.instance.SendObjectUsed(BallController.BOMB);
    }

    public void UseBomb(int playerNum)
    {
        AudioManager.audioSourceThunderBombCanStop.PlayOneShot(AudioManager.Instance.bombSound, AudioManager.Instance.highVolume);
        playerWithBomb = playerNum;
        // Started by name, so StopAllCoroutines in QuitBomb is what ends it.
        StartCoroutine("BombTimeToExplote");
    }
}
