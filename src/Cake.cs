/*
 * Plays a one-second cake panel animation when a cake item comes back. The panel is shown only if
 * the local player's object is active, and the user's number is kept in a static field until it
 * closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Cake : MonoBehaviour
{
    public static Cake instance = null;
    public static int playerWithCake;
    public GameObject cakePanel;

    private void Awake()
    {
        instance = this;
    }

    public void UseCakeButton()
    {
        BallController.instance.SendObjectUsed(BallController.CAKE);
    }

    public void UseCake(int numPlayer)
    {
        // Checks the local player's object, not numPlayer's. While the local player is inactive,
        // the cake has no effect on this client.
        if (BallController.instance.GetPlayerObject(BallController.instance.GetPlayerNum()).activeSelf)
        {
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.cakeSound, AudioManager.Instance.highVolume);
            playerWithCake = numPlayer;
            cakePanel.GetComponent<Animator>().SetBool("Animando", true);
            StartCoroutine(DisableCakePanel());
        }
    }

    IEnumerator DisableCakePanel()
    {
        yield return new WaitForSeconds(1);
        cakePanel.GetComponent<Animator>().SetBool("Animando", false);
        playerWithCake = 0;
    }
}
