/*
 * Drives a timed size item for up to four players. The button picks shrink or grow at random and
 * sends it through BallController, and ChangeSizeSmall or ChangeSizeBig then rescales that
 * player's smoothed and client objects, stores a per-player offset from ItemsDb and blocks reuse.
 * A coroutine undoes the change after five seconds: it restores unit scale, clears the offset and
 * allows use again. The per-player flags and offsets are static, so CanUseChangeSize and
 * GetComplementSize read the same values from any caller. The instance field points at whichever
 * component ran Awake last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeSize : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach the component directly; a later Awake on another object
    /// replaces it.
    /// </summary>
    public static ChangeSize instance;

    /// <summary>
    /// Holds the last roll made by UseChangeSizeButton, 1 for small and 2 for big, and keeps that
    /// value after the call returns.
    /// </summary>
    public static int randonNumber;

    /// <summary>
    /// Per-player offsets read through GetComplementSize. Each is 0 while no size effect is active,
    /// because static floats start at 0 and both reset coroutines write 0 back.
    /// </summary>
    public static float sizeComplement1;
    public static float sizeComplement2;
    public static float sizeComplement3;
    public static float sizeComplement4;

    /// <summary>
    /// Cleared when a size effect starts for that player and set again by the reset coroutine five
    /// seconds later, so CanUseChangeSize reports false for that whole span.
    /// </summary>
    public static bool player1CanUseChangeSize = true;
    public static bool player2CanUseChangeSize = true;
    public static bool player3CanUseChangeSize = true;
    public static bool player4CanUseChangeSize = true;

    private void Awake()
    {
        instance = this;
       
    }

    public void UseChangeSizeButton()
    {

        // Random.Range with int arguments excludes the upper bound, so this yields only 1 or 2, an
        // even split between the two effects.
        randonNumber = Random.Range(1, 3);
        if (randonNumber == 1)
        {
            // The code is passed to SendObjectUsed so every client applies the same effect.
            BallController.instance.SendObjectUsed(BallController.CHANGESIZESMALL);
        }
        else
        {
            BallController.instance.SendObjectUsed(BallController.CHANGESIZEBIG);
        }

    }

    /// <summary>
    /// Maps a player number to its flag. Any number outside 1 to 4 gets false, so an unknown player
    /// is treated as unable to use the item.
    /// </summary>
    public bool CanUseChangeSize(int playerNum)
    {
        if (playerNum == 1)
        {
            return player1CanUseChangeSize;
        }
        else if (playerNum == 2)
        {
            return player2CanUseChangeSize;
        }
        else if (playerNum == 3)
        {
            return player3CanUseChangeSize;
        }
        else if (playerNum == 4)
        {
            return player4CanUseChangeSize;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the stored offset for players 1 to 4 and 0 for any other number, which is the same
    /// value a player with no active effect gets.
    /// </summary>
    public float GetComplementSize(int playerNum)
    {
        if (playerNum == 1)
        {
            return sizeComplement1;
        }
        else if (playerNum == 2)
        {
            return sizeComplement2;
        }
        else if (playerNum == 3)
        {
            return sizeComplement3;
        }
        else if (playerNum == 4)
        {
            return sizeComplement4;
        }
        else
        {
            return 0f;
        }

    }


    /// <summary>
    /// These vectors are public, so Unity serializes them and values set in the Inspector replace
    /// the initializers. Only the x component is used to scale grandchildren, while the whole
    /// vector is assigned to the player objects.
    /// </summary>
    public Vector3 NormalSize = new Vector3(1f, 1f, 1f);

    public Vector3 SmallSize = new Vector3(0.8f, 0.8f, 0.8f);

    /// <summary>
    /// TimeToResetSizeBig divides by a literal 1.5, so it undoes BigSize.x exactly only while
    /// BigSize.x stays 1.5.
    /// </summary>
    public Vector3 BigSize = new Vector3(1.5f, 1.5f, 1.5f);


    /// <summary>
    /// Shrinks one player for five seconds. The timer and the sound start before the player branch,
    /// so a number outside 1 to 4 still plays the sound and runs a timer that changes nothing.
    /// </summary>
    public void ChangeSizeSmall(int numPlayer)
    {
        StartCoroutine(TimeToResetSizeSmall(numPlayer));
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.changeSizeSmall, AudioManager.Instance.mediumVolume);

        if (numPlayer == 1)
        {
            player1CanUseChangeSize = false;
            // ChangeSizeSmall passes 1 and ChangeSizeBig passes 2 to the ItemsDb lookup, which is
            // keyed by the id BallController gives for this player.
            sizeComplement1 = ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 1);
            // The children of the first child are scaled only when the smoothed object has more
            // than three children. Each is multiplied by SmallSize.x, so a grandchild at scale 1
            // becomes 0.8. Because the scale is multiplied rather than set, the reset must apply
            // the inverse factor.
            if (BallController.instance.smoothed_client_player1.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player1.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player1.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= SmallSize.x;
                }
            }
            // Both objects get the same absolute scale, so any earlier scale on them is
            // overwritten, not multiplied.
            BallController.instance.smoothed_client_player1.transform.localScale = SmallSize;
            BallController.instance.client_player1.transform.localScale = SmallSize;
         
        }

        else if (numPlayer == 2)
        {
            // Players 2 to 4 repeat the player 1 steps on their own flag, offset and objects.
            player2CanUseChangeSize = false;
            sizeComplement2 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 1);
            if (BallController.instance.smoothed_client_player2.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player2.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player2.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= SmallSize.x;
                }
            }
            BallController.instance.smoothed_client_player2.transform.localScale = SmallSize;
            BallController.instance.client_player2.transform.localScale = SmallSize;
        }
        else if (numPlayer == 3)
        {
            player3CanUseChangeSize = false;
            sizeComplement3 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 1);
            if (BallController.instance.smoothed_client_player3.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player3.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player3.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= SmallSize.x;
                }
            }
            BallController.instance.smoothed_client_player3.transform.localScale = SmallSize;
            BallController.instance.client_player3.transform.localScale = SmallSize;
        }
        else if (numPlayer == 4)
        {
            player4CanUseChangeSize = false;
            sizeComplement4 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 1);
            if (BallController.instance.smoothed_client_player4.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player4.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player4.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= SmallSize.x;
                }
            }
            BallController.instance.smoothed_client_player4.transform.localScale = SmallSize;
            BallController.instance.client_player4.transform.localScale = SmallSize;
        }
    }

    /// <summary>
    /// Grows one player for five seconds, mirroring ChangeSizeSmall with BigSize and lookup
    /// argument 2. Playing the sound before starting the timer makes no difference, because the
    /// coroutine waits before it does anything.
    /// </summary>
    public void ChangeSizeBig(int numPlayer)
    {
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.changeSizeBig, AudioManager.Instance.highVolume);
        StartCoroutine(TimeToResetSizeBig(numPlayer));

        if (numPlayer == 1)
        {
            player1CanUseChangeSize = false;
            sizeComplement1 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 2);
            if (BallController.instance.smoothed_client_player1.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player1.transform.GetChild(0).childCount; i++)
                {
                    // A grandchild at scale 1 becomes 1.5 here, and TimeToResetSizeBig divides it
                    // back to 1.
                    BallController.instance.smoothed_client_player1.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= BigSize.x;
                }
            }
            BallController.instance.smoothed_client_player1.transform.localScale = BigSize;
            BallController.instance.client_player1.transform.localScale = BigSize;
           
        }

        else if (numPlayer == 2)
        {
            player2CanUseChangeSize = false;
            sizeComplement2 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 2);
            if (BallController.instance.smoothed_client_player2.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player2.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player2.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= BigSize.x;
                }
            }
            BallController.instance.smoothed_client_player2.transform.localScale = BigSize;
            BallController.instance.client_player2.transform.localScale = BigSize;
        }
        else if (numPlayer == 3)
        {
            player3CanUseChangeSize = false;
            sizeComplement3 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 2);
            if (BallController.instance.smoothed_client_player3.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player3.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player3.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= BigSize.x;
                }
            }
            BallController.instance.smoothed_client_player3.transform.localScale = BigSize;
            BallController.instance.client_player3.transform.localScale = BigSize;
        }
        else if (numPlayer == 4)
        {
            player4CanUseChangeSize = false;
            sizeComplement4 =  ItemsDb.instance.GetChangeSizePosition(BallController.instance.GetIdForSize(numPlayer), 2);
            if (BallController.instance.smoothed_client_player4.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player4.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player4.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= BigSize.x;
                }
            }
            BallController.instance.smoothed_client_player4.transform.localScale = BigSize;
            BallController.instance.client_player4.transform.localScale = BigSize;
        }


    }

    /// <summary>
    /// Waits five seconds of scaled game time, then undoes ChangeSizeBig for that player.
    /// Grandchildren are divided by 1.5, both player objects return to NormalSize, the flag is set
    /// again and the offset goes back to 0.
    /// </summary>
    IEnumerator TimeToResetSizeBig(int numPlayer)
    {
        yield return new WaitForSeconds(5f);
        if (numPlayer == 1)
        {
            // The child count is checked again at reset time, so grandchildren are unscaled only
            // if the object still has more than three children then.
            if (BallController.instance.smoothed_client_player1.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player1.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player1.transform.GetChild(0).GetChild(i).gameObject.transform.localScale /= 1.5f;
                }
            }

            BallController.instance.smoothed_client_player1.transform.localScale = NormalSize;
            BallController.instance.client_player1.transform.localScale = NormalSize;
            // From here on, CanUseChangeSize returns true and GetComplementSize returns 0 for this
            // player.
            player1CanUseChangeSize = true;
            sizeComplement1 = 0f;
        }
        else if (numPlayer == 2)
        {
            if (BallController.instance.smoothed_client_player2.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player2.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player2.transform.GetChild(0).GetChild(i).gameObject.transform.localScale /= 1.5f;
                }
            }
            BallController.instance.smoothed_client_player2.transform.localScale = NormalSize;
            BallController.instance.client_player2.transform.localScale = NormalSize;
            player2CanUseChangeSize = true;
            sizeComplement2 = 0f;
        }
        else if (numPlayer == 3)
        {
            if (BallController.instance.smoothed_client_player3.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player3.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player3.transform.GetChild(0).GetChild(i).gameObject.transform.localScale /= 1.5f;
                }
            }
            BallController.instance.smoothed_client_player3.transform.localScale = NormalSize;
            BallController.instance.client_player3.transform.localScale = NormalSize;
            player3CanUseChangeSize = true;
            sizeComplement3 = 0f;
        }
        else if (numPlayer == 4)
        {
            if (BallController.instance.smoothed_client_player4.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player4.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player4.transform.GetChild(0).GetChild(i).gameObject.transform.localScale /= 1.5f;
                }
            }
            BallController.instance.smoothed_client_player4.transform.localScale = NormalSize;
            BallController.instance.client_player4.transform.localScale = NormalSize;
            player4CanUseChangeSize = true;
            sizeComplement4 = 0f;
        }
    }

    /// <summary>
    /// Performs the same undo for ChangeSizeSmall, but multiplies the grandchildren by 1.25 instead
    /// of dividing.
    /// </summary>
    IEnumerator TimeToResetSizeSmall(int numPlayer)
    {
        yield return new WaitForSeconds(5f);

        if (numPlayer == 1)
        {

            if (BallController.instance.smoothed_client_player1.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player1.transform.GetChild(0).childCount; i++)
                {
                    // 1.25 is the reciprocal of 0.8, so 0.8 × 1.25 = 1.0 and a grandchild shrunk
                    // from 1 returns to 1, but only while SmallSize.x remains 0.8.
                    BallController.instance.smoothed_client_player1.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= 1.25f;
                }
            }
            BallController.instance.smoothed_client_player1.transform.localScale = NormalSize;
            BallController.instance.client_player1.transform.localScale = NormalSize;
            player1CanUseChangeSize = true;
            sizeComplement1 = 0f;
        }

        else if (numPlayer == 2)
        {
            if (BallController.instance.smoothed_client_player2.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player2.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player2.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= 1.25f;
                }
            }
            BallController.instance.smoothed_client_player2.transform.localScale = NormalSize;
            BallController.instance.client_player2.transform.localScale = NormalSize;
            player2CanUseChangeSize = true;
            sizeComplement2 = 0f;
        }
        else if (numPlayer == 3)
        {
            if (BallController.instance.smoothed_client_player3.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player3.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player3.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= 1.25f;
                }
            }
            BallController.instance.smoothed_client_player3.transform.localScale = NormalSize;
            BallController.instance.client_player3.transform.localScale = NormalSize;
            player3CanUseChangeSize = true;
            sizeComplement3 = 0f;
        }
        else if (numPlayer == 4)
        {
            if (BallController.instance.smoothed_client_player4.transform.childCount > 3)
            {
                for (int i = 0; i < BallController.instance.smoothed_client_player4.transform.GetChild(0).childCount; i++)
                {
                    BallController.instance.smoothed_client_player4.transform.GetChild(0).GetChild(i).gameObject.transform.localScale *= 1.25f;
                }
            }
            BallController.instance.smoothed_client_player4.transform.localScale = NormalSize;
            BallController.instance.client_player4.transform.localScale = NormalSize;
            player4CanUseChangeSize = true;
            sizeComplement4 = 0f;
        }
    }

}
