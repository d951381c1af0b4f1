/*
 * Starts the slot roulette when the local player's object enters this trigger, and removes the
 * parent object on every trigger entry.
 */
using UnityEngine;

public class GreatGiftColliders : MonoBehaviour
{
    /// <summary>
    /// An entry counts only when the object's tag matches the local player number, for example tag
    /// Player2 while GetPlayerNum returns 2. SpinAllowed is cleared before StartRoullete, so later
    /// gifts do nothing until other code sets it true again.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player1" && BallController.instance.GetPlayerNum() == 1)
        {
           
            if (BallController.instance.SpinAllowed)
            {
                BallController.instance.SpinAllowed = false;
                Slots.instance.StartRoullete();
                AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.ruleta, AudioManager.Instance.highVolume);
                
            }


            
        }
        else if (other.gameObject.tag == "Player2" && BallController.instance.GetPlayerNum() == 2)
        {
            
            if (BallController.instance.SpinAllowed)
            {
                BallController.instance.SpinAllowed = false;
                Slots.instance.StartRoullete();
                AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.ruleta, AudioManager.Instance.highVolume);
                
            }


            
        }
        else if (other.gameObject.tag == "Player3" && BallController.instance.GetPlayerNum() == 3)
        {
           
            if (BallController.instance.SpinAllowed)
            {
                BallController.instance.SpinAllowed = false;
                Slots.instance.StartRoullete();
                AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.ruleta, AudioManager.Instance.highVolume);
               
            }


           
        }
        else if (other.gameObject.tag == "Player4" && BallController.instance.GetPlayerNum() == 4)
        {
           
            if (BallController.instance.SpinAllowed)
            {
                BallController.instance.SpinAllowed = false;
                Slots.instance.StartRoullete();
                AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.ruleta, AudioManager.Instance.highVolume);

            }

        }
        // Runs for any collider, including other players and untagged objects, so the gift
        // disappears even when no roulette starts.
        Destroy(transform.parent.gameObject);
    }
    
}
