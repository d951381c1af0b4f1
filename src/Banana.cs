/*
 * Spawns banana props for any player and tracks whether the local player is slipping. A button
 * press goes out through BallController, and UseBanana places the prefab when the item comes back.
 * BananaPisada raises a static flag that a coroutine clears two seconds later.
 */
using UnityEngine;

public class Banana : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until this component has woken.
    /// </summary>
    public static Banana instance = null;
    public GameObject bananaPrefab;
    private GameObject bananaInstanced;
    public static int playerWithBanana;
    public static bool bananaPisada;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Sends the banana through BallController; the network echo is what leads to UseBanana being
    /// called.
    /// </summary>
    public void UseBananaButton()
    {
        BallController.instance.SendObjectUsed(BallController.BANANA);
    }

    /// <summary>
    /// Player numbers 1 to 4 spawn the prefab at the given position, turned -90 degrees about X.
    /// Any other number spawns nothing and leaves bananaInstanced as it was.
    /// </summary>
    public void UseBanana(int playerNum, Vector3 position)
    {
        Debug.Log("Spawn banana");
        if (playerNum == 1)
        {
            bananaInstanced = Instantiate(bananaPrefab, position,
                Quaternion.Euler(-90, 0, 0));
        }
        else if (playerNum == 2)
        {
            bananaInstanced = Instantiate(bananaPrefab, position,
                Quaternion.Euler(-90, 0, 0));
        }
        else if (playerNum == 3)
        {
            bananaInstanced = Instantiate(bananaPrefab, position,
                Quaternion.Euler(-90, 0, 0));
        }
        else if (playerNum == 4)
        {
            bananaInstanced = Instantiate(bananaPrefab, position,
                Quaternion.Euler(-90, 0, 0));
        }
    }

    /// <summary>
    /// Slipping lasts 2 seconds. A second slip inside that time starts the timer again.
    /// </summary>
    public void BananaPisada()
    {
        bananaPisada = true;
        // Stopping by name before restarting resets the window. A slip at 0 s and another at 1.5 s
        // keep the flag true until 3.5 s.
        StopCoroutine("DisableBananaCoroutine");
        StartCoroutine("DisableBananaCoroutine");
    }

    private System.Collections.IEnumerator DisableBananaCoroutine()
    {
        yield return new WaitForSeconds(2);
        bananaPisada = false;
    }
}
