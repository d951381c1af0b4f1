/*
 * Records the local player in the static playerWithStar when the star item is sent successfully
 * through BallController.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
    public static Star instance = null;
    public static int playerWithStar;
    
    private void Awake()
    {
        instance = this;
    }

    public void UseStarButton()
    {
        // The holder is recorded only when SendObjectUsed returns true.
        if (BallController.instance.SendObjectUsed(BallController.STAR))
        {
            playerWithStar = BallController.instance.GetPlayerNum();
        }


    }

    public void UseStar(int numPlayer)
    {
    }

}
