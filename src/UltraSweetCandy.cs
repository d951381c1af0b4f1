/*
 * Tracks which player has the candy effect for eight seconds. The button applies it locally only
 * when BallController.SendObjectUsed returns true.
 */
using System.Collections;
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UltraSweetCandy : MonoBehaviour
{
    public static UltraSweetCandy instance;
    public static int playerWithUltraSweetCandy = 0;
    private static float speedMultiplier = 1.2f;
    private void Awake()
    {
        instance = this;
    }

    public void UseUltraSweetCandyButton()
    {
        if (BallController.instance.SendObjectUsed(BallController.ULTRASWEETCANDY))
        {
            UseUltraSweetCandy(BallController.instance.GetPlayerNum());
        }
    }
    public void UseUltraSweetCandy(int numPlayer)
    {
        // Stopping by name before restarting makes a repeat use extend the window: uses at 0 s and
        // 5 s reset the player to 0 at 13 s, not at 8 s.
        StopCoroutine("DisableUltraSweetCandy");
        StartCoroutine("DisableUltraSweetCandy");
        playerWithUltraSweetCandy = numPlayer;
    }
    private IEnumerator DisableUltraSweetCandy()
    {
        yield return new WaitForSeconds(8);
        playerWithUltraSweetCandy = 0;
    }
}
