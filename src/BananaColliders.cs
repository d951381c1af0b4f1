/*
 * Acts as the trigger on a dropped banana. Once armed, it makes the local player slip when that
 * player's own tagged object enters, then plays the banana sound and destroys the banana's parent.
 */
using UnityEngine;

public class BananaColliders : MonoBehaviour
{
    /// <summary>
    /// While this is 0, entering triggers do nothing. Any exit sets it to 5, which arms the banana.
    /// </summary>
    public int playerUsedBanana = 0;
    private void OnTriggerEnter(Collider other)
    {
        if (playerUsedBanana != 0)
        {
            if (other.gameObject.tag == "Player1")
            {
                if (BallController.instance.GetPlayerNum() == 1)
                {
                    Banana.instance.BananaPisada();
                }
            }
            else if (other.gameObject.tag == "Player2")
            {
                if (BallController.instance.GetPlayerNum() == 2)
                {
                    Banana.instance.BananaPisada();
                }
            }
            else if (other.gameObject.tag == "Player3")
            {
                if (BallController.instance.GetPlayerNum() == 3)
                {
                    Banana.instance.BananaPisada();
                }
            }
            else if (other.gameObject.tag == "Player4")
            {
                if (BallController.instance.GetPlayerNum() == 4)
                {
                    Banana.instance.BananaPisada();
                }
            }

            // Sound and destruction follow any armed entry, even by another player's or an
            // untagged collider. Only the slip itself is limited to the local player's tag.
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.bananaSound, AudioManager.Instance.highVolume);
            Destroy(this.transform.parent.gameObject);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        playerUsedBanana = 5;
    }
}
