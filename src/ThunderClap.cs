/*
 * Runs a timed item effect on the ball that holds it. UseThunderClap stores the holder's player
 * number (1 to 4, with 0 meaning none) in a static field, plays a sound and starts a ten-second
 * coroutine. While a holder is set, FixedUpdate keeps this object one unit above the holder's
 * smoothed ball and Update keeps four particle systems on the four smoothed balls. If the holder's
 * ball object becomes inactive, both methods clear the state, call SetActiveObject(0), stop the
 * sound and deactivate this object. After ten seconds an active holder explodes: the other active
 * balls play their particles, BallController is told, and four seconds later the effect is
 * cleared.
 */
using System.Collections;
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ThunderClap : MonoBehaviour
{
    public static ThunderClap instance = null;
    public UnityEngine.ParticleSystem ballParticleSystem1, ballParticleSystem2, ballParticleSystem3, ballParticleSystem4;
    public static int playerWithThunderClap = 0;
    /// <summary>
    /// Keeps the exploding player's number for the four seconds after the explosion, once
    /// playerWithThunderClap has gone back to 0.
    /// </summary>
    public static int playerWithThunderClapExploded = 0;
    private bool hola = true;
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The particle systems follow all four smoothed balls every frame, so they are already in
    /// place when PlayAnimation plays them.
    /// </summary>
    public void Update()
    {
        if (playerWithThunderClap != 0)
        {
            // The holder's ball is checked with activeInHierarchy; once it is inactive, the effect
            // cancels itself here or in FixedUpdate, whichever runs first.
            if (BallController.instance.GetPlayerObject(playerWithThunderClap).activeInHierarchy)
            {
                ballParticleSystem1.transform.position = BallController.instance.smoothed_client_player1.transform.position;
                ballParticleSystem2.transform.position = BallController.instance.smoothed_client_player2.transform.position;
                ballParticleSystem3.transform.position = BallController.instance.smoothed_client_player3.transform.position;
                ballParticleSystem4.transform.position = BallController.instance.smoothed_client_player4.transform.position;
            }
            else
            {
                playerWithThunderClap = 0;
                playerWithThunderClapExploded = 0;
                BallController.instance.SetActiveObject(0);
                AudioManager.audioSourceThunderBombCanStop.Stop();
                Debug.Log("No se desactiva");
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Runs only while a holder is set. The effect sits one unit above the holder. A holder value
    /// outside 1 to 4 leaves the position unchanged.
    /// </summary>
    public void FixedUpdate()
    {
        if (playerWithThunderClap != 0)
        {
            if (BallController.instance.GetPlayerObject(playerWithThunderClap).activeInHierarchy)
            {
                if (playerWithThunderClap == 1)
                {
                    gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player1.transform.position.x, BallController.instance.smoothed_client_player1.transform.position.y + 1, BallController.instance.smoothed_client_player1.transform.position.z);
                }
                else if (playerWithThunderClap == 2)
                {
                    gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player2.transform.position.x, BallController.instance.smoothed_client_player2.transform.position.y + 1, BallController.instance.smoothed_client_player2.transform.position.z);
                }
                else if (playerWithThunderClap == 3)
                {
                    gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player3.transform.position.x, BallController.instance.smoothed_client_player3.transform.position.y + 1, BallController.instance.smoothed_client_player3.transform.position.z);
                }
                else if (playerWithThunderClap == 4)
                {
                    gameObject.transform.position = new Vector3(BallController.instance.smoothed_client_player4.transform.position.x, BallController.instance.smoothed_client_player4.transform.position.y + 1, BallController.instance.smoothed_client_player4.transform.position.z);
                }
            }
            else
            {
                playerWithThunderClap = 0;
                playerWithThunderClapExploded = 0;
                BallController.instance.SetActiveObject(0);
                AudioManager.audioSourceThunderBombCanStop.Stop();
                Debug.Log("No se desactiva2");
                gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Plays particles on every player except the holder whose client_player object is activeSelf.
    /// For example, a holder of 3 with player 2 inactive plays systems 1 and 4.
    /// </summary>
    public void PlayAnimation()
    {
        if (playerWithThunderClap == 1)
        {
            if (BallController.instance.client_player2.activeSelf)
            {
                ballParticleSystem2.Play();
            }
            if (BallController.instance.client_player3.activeSelf)
            {
                ballParticleSystem3.Play();
            }
            if (BallController.instance.client_player4.activeSelf)
            {
                ballParticleSystem4.Play();
            }
        }
        else if (playerWithThunderClap == 2)
        {
            if (BallController.instance.client_player1.activeSelf)
            {
                ballParticleSystem1.Play();
            }
            if (BallController.instance.client_player3.activeSelf)
            {
                ballParticleSystem3.Play();
            }
            if (BallController.instance.client_player4.activeSelf)
            {
                ballParticleSystem4.Play();
            }
        }
        else if (playerWithThunderClap == 3)
        {
            if (BallController.instance.client_player1.activeSelf)
            {
                ballParticleSystem1.Play();
            }
            if (BallController.instance.client_player2.activeSelf)
            {
                ballParticleSystem2.Play();
            }
            if (BallController.instance.client_player4.activeSelf)
            {
                ballParticleSystem4.Play();
            }
        }
        else if (playerWithThunderClap == 4)
        {
            if (BallController.instance.client_player1.activeSelf)
            {
                ballParticleSystem1.Play();
            }
            if (BallController.instance.client_player2.activeSelf)
            {
                ballParticleSystem2.Play();
            }
            if (BallController.instance.client_player3.activeSelf)
            {
                ballParticleSystem3.Play();
            }
        }
    }
    /// <summary>
    /// Only sends the request, and the result of SendObjectUsed is not used. The local effect
    /// starts when UseThunderClap is called.
    /// </summary>
    public void UseThunderClapButton()
    {
        BallController.instance.SendObjectUsed(BallController.THUNDERCLAP);
    }
    public void UseThunderClap(int playerNum)
    {
        AudioManager.audioSourceThunderBombCanStop.PlayOneShot(AudioManager.Instance.thunderClapSound, AudioManager.Instance.mediumVolume);
        playerWithThunderClap = playerNum;
        // Started by name; CancelThunder stops it through StopAllCoroutines.
        StartCoroutine("ThunderClapAnimation");
    }
    private IEnumerator HolaToTrue()
    {
        yield return new WaitForSeconds(0.1f);
        hola = true;
    }
    /// <summary>
    /// After the wait, the holder must still be non-zero and active. The object is moved to (0,
    /// 100, 0), and the holder is cleared before the four-second wait, so Update and FixedUpdate
    /// stop tracking during the aftermath.
    /// </summary>
    private IEnumerator ThunderClapAnimation()
    {
        yield return new WaitForSeconds(10);
        if (playerWithThunderClap != 0 && BallController.instance.GetPlayerObject(playerWithThunderClap).activeInHierarchy)
        {
            PlayAnimation();
            gameObject.transform.position = new Vector3(0, 100, 0);
            BallController.instance.ThunderClapExploded(playerWithThunderClap);
            playerWithThunderClapExploded = playerWithThunderClap;
            playerWithThunderClap = 0;
            yield return new WaitForSeconds(4);
            playerWithThunderClapExploded = 0;
            BallController.instance.SetActiveObject(0);
            gameObject.SetActive(false);
        }
        else
        {
            playerWithThunderClap = 0;
            playerWithThunderClapExploded = 0;
            BallController.instance.SetActiveObject(0);
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Stopping all coroutines stops any pending timer, so no explosion or delayed deactivation
    /// fires after a cancel.
    /// </summary>
    public void CancelThunder()
    {
        playerWithThunderClap = 0;
        playerWithThunderClapExploded = 0;
        AudioManager.audioSourceThunderBombCanStop.Stop();
        StopAllCoroutines();
        gameObject.SetActive(false);
    }
}
