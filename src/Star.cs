using UnityEngine;

public class Star : MonoBehaviour
{
    public static Star instance = null;
    /// <summary>
    /// Holds the player number of the last local player whose star use SendObjectUsed accepted.
    /// </summary>
    public static int playerWithStar;
    
    private void Awake()
    {
        instance = this;
    }

    public void UseStarButton()
    {
        // Code 8 identifies the star in SendObjectUsed. The holder is recorded only when that call
        // returns true.
        if (BallController.instance.SendObjectUsed(8))
        {
            playerWithStar = BallController.instance.GetPlayerNum();
        }


    }

    public void UseStar(int numPlayer)
    {
    }

}
