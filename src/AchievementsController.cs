/*
 * Builds the achievements screen from a flat list of numbers sent in by other code.
 * SetAchievements splits that list into a progress count and a rewarded-tier count for each of
 * seven achievements. It compares the new tiers against a static snapshot from the previous call
 * and asks MenuController to show the unlock notice when any tier changed. It then picks one of
 * four inspector objects per achievement (level 1, 2, 3 or the end state) from the tier and fills
 * that object's slider and "progress/target" text from the count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementsController : MonoBehaviour
{

    /// <summary>
    /// Each achievement has one object per level plus an END object; a level object comes with a
    /// Slider and a Text, except achievement 1 level 1, which only has its object, and the END
    /// objects, which only have a Text that shows the raw count.
    /// </summary>
    [Header("Achievement 1")]
    public GameObject achievement1Lvl1;
    public GameObject achievement1Lvl2;
    public Slider achievementProgress1lvl2;
    public Text progressText1lvl2;
    public GameObject achievement1Lvl3;
    public Slider achievementProgress1lvl3;
    public Text progressText1lvl3;
    public GameObject achievement1END;
    public Text ProgressText1lvl4;
    [Header("Achievement 2")]
    public GameObject achievement2Lvl1;
    public Slider achievementProgress2lvl1;
    public Text ProgressText2lvl1;
    public GameObject achievement2Lvl2;
    public Slider achievementProgress2lvl2;
    public Text ProgressText2lvl2;
    public GameObject achievement2Lvl3;
    public Slider achievementProgress2lvl3;
    public Text ProgressText2lvl3;
    public GameObject achievement2END;
    public Text ProgressText2lvl4;
    [Header("Achievement 3")]
    public GameObject achievement3Lvl1;
    public Slider achievementProgress3lvl1;
    public Text ProgressText3lvl1;
    public GameObject achievement3Lvl2;
    public Slider achievementProgress3lvl2;
    public Text ProgressText3lvl2;
    public GameObject achievement3Lvl3;
    public Slider achievementProgress3lvl3;
    public Text ProgressText3lvl3;
    public GameObject achievement3END;
    public Text ProgressText3lvl4;

    [Header("Achievement 4")]
    public GameObject achievement4Lvl1;
    public Slider achievementProgress4lvl1;
    public Text ProgressText4lvl1;
    public GameObject achievement4Lvl2;
    public Slider achievementProgress4lvl2;
    public Text ProgressText4lvl2;
    public GameObject achievement4Lvl3;
    public Slider achievementProgress4lvl3;
    public Text ProgressText4lvl3;
    public GameObject achievement4END;
    public Text ProgressText4lvl4;
    
    [Header("Achievement 5")]
    public GameObject achievement5Lvl1;
    public Slider achievementProgress5lvl1;
    public Text ProgressText5lvl1;
    public GameObject achievement5Lvl2;
    public Slider achievementProgress5lvl2;
    public Text ProgressText5lvl2;
    public GameObject achievement5Lvl3;
    public Slider achievementProgress5lvl3;
    public Text ProgressText5lvl3;
    public GameObject achievement5END;
    public Text ProgressText5lvl4;
        
    [Header("Achievement 6")]
    public GameObject achievement6Lvl1;
    public Slider achievementProgress6lvl1;
    public Text ProgressText6lvl1;
    public GameObject achievement6Lvl2;
    public Slider achievementProgress6lvl2;
    public Text ProgressText6lvl2;
    public GameObject achievement6Lvl3;
    public Slider achievementProgress6lvl3;
    public Text ProgressText6lvl3;
    public GameObject achievement6END;
    public Text ProgressText6lvl4;

    [Header("Achievement 7")]
    public GameObject achievement7Lvl1;
    public Slider achievementProgress7lvl1;
    public Text ProgressText7lvl1;
    public GameObject achievement7Lvl2;
    public Slider achievementProgress7lvl2;
    public Text ProgressText7lvl2;
    public GameObject achievement7Lvl3;
    public Slider achievementProgress7lvl3;
    public Text ProgressText7lvl3;
    public GameObject achievement7END;
    public Text ProgressText7lvl4;

    /// <summary>
    /// Progress count per achievement, indexed from 0 for achievement 1 to 6 for achievement 7;
    /// rebuilt on every SetAchievements call.
    /// </summary>
    public static List<int> achievementsProgressArray;
    /// <summary>
    /// Rewarded-tier count per achievement, same indexing; 0, 1 and 2 select levels 1 to 3, and any
    /// value of 3 or more selects the END object.
    /// </summary>
    public static List<int> achievementsRewardedArray;
    /// <summary>
    /// Snapshot of the rewarded tiers from the previous SetAchievements call; it is static, so it
    /// outlives this component, and it stays null until the first call.
    /// </summary>
    public static List<int> oldAchievementsRewardedArray;

    /// <summary>
    /// Set in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static AchievementsController instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Expects the list as alternating pairs (progress, rewarded) in achievement order; the seven
    /// tier checks below index up to 6, so fewer than seven pairs throws an out-of-range exception
    /// partway through.
    /// </summary>
    public void SetAchievements(List<int> achievementsArray)
    {
        // New lists each call, so no value carries over from an earlier call except through the
        // old snapshot.
        achievementsProgressArray = new List<int>();
        achievementsRewardedArray = new List<int>();
        if (oldAchievementsRewardedArray == null)
        {
            oldAchievementsRewardedArray = new List<int>();
        }

        // Steps two elements per pass, reading i as progress and i+1 as the tier. Example: [40, 1,
        // 200, 0] gives progress [40, 200] and tiers [1, 0]. With an odd count, the last element
        // is never read: for 15 elements the last pass reads indices 12 and 13, then i becomes 14
        // and 14 < 14 fails.
        for (int i = 0; i < achievementsArray.Count - 1; i++)
        {
            achievementsProgressArray.Add(achievementsArray[i]);
            i++;
            achievementsRewardedArray.Add(achievementsArray[i]);
        }

        //mostrar aviso si has conseguido algun logro

        if (oldAchievementsRewardedArray.Count != 0)
        {
            // Skipped while the snapshot is empty, so the first load after start never shows the
            // unlock notice.
            bool gotsomeachievements = false;

            for (int i = 0; i < achievementsRewardedArray.Count; i++)
            {
                // One differing tier at any index is enough; the loop stops at the first one, so
                // the notice fires once per call however many tiers changed.
                if(oldAchievementsRewardedArray[i] != achievementsRewardedArray[i])
                {
                    gotsomeachievements = true;
                    break;
                }
            }
            // Plays the unlock animation and sound through MenuController, whose instance must
            // already be set.
            if(gotsomeachievements)
                MenuController.instance.AchievementGained();
        }

        // Copied, so the snapshot holds this call's tiers as values for the next comparison.
        oldAchievementsRewardedArray = new List<int>(achievementsRewardedArray);
        

        // Achievement 1 tier selection. Tier 0 only shows the level 1 object; tier 1 shows level 2
        // against 100; tier 2 shows level 3 against 500; 3 or more shows the END count. This
        // method only activates the chosen object and deactivates none.
        if (achievementsRewardedArray[0] < 1)
        {
            achievement1Lvl1.SetActive(true);
        }
        else if (achievementsRewardedArray[0] < 2)
        {
            achievement1Lvl2.SetActive(true);
            // The slider value is the raw count; its min and max are not set here, and a Unity
            // Slider clamps the value to its own range.
            achievementProgress1lvl2.value = achievementsProgressArray[0];
            progressText1lvl2.text = achievementsProgressArray[0] + "/100";
        }
        else if (achievementsRewardedArray[0] < 3)
        {
            achievement1Lvl3.SetActive(true);
            achievementProgress1lvl3.value = achievementsProgressArray[0];
            progressText1lvl3.text = achievementsProgressArray[0] + "/500";
        }
        else
        {
            achievement1END.SetActive(true);
            // The END state shows the bare count with no target, e.g. "742".
            ProgressText1lvl4.text = achievementsProgressArray[0].ToString();
        }

        // Achievement 2 targets: 1000, 5000 and 10000. Example: tier 2 with progress 7200 takes
        // the third branch and shows "7200/10000".
        if (achievementsRewardedArray[1] < 1)
        {
            achievement2Lvl1.SetActive(true);
            achievementProgress2lvl1.value = achievementsProgressArray[1];
            ProgressText2lvl1.text = achievementsProgressArray[1] + "/1000";
        }
        else if (achievementsRewardedArray[1] < 2)
        {
            achievement2Lvl2.SetActive(true);
            achievementProgress2lvl2.value = achievementsProgressArray[1];
            ProgressText2lvl2.text = achievementsProgressArray[1] + "/5000";
        }
        else if (achievementsRewardedArray[1] < 3)
        {
            achievement2Lvl3.SetActive(true);
            achievementProgress2lvl3.value = achievementsProgressArray[1];
            ProgressText2lvl3.text = achievementsProgressArray[1] + "/10000";
        }
        else
        {
            achievement2END.SetActive(true);
            ProgressText2lvl4.text = achievementsProgressArray[1].ToString();
        }

        // Achievement 3 targets: 100, 500 and 1000.
        if (achievementsRewardedArray[2] < 1)
        {
            achievement3Lvl1.SetActive(true);
            achievementProgress3lvl1.value = achievementsProgressArray[2];
            ProgressText3lvl1.text = achievementsProgressArray[2] + "/100";
        }
        else if (achievementsRewardedArray[2] < 2)
        {
            achievement3Lvl2.SetActive(true);
            achievementProgress3lvl2.value = achievementsProgressArray[2];
            ProgressText3lvl2.text = achievementsProgressArray[2] + "/500";
        }
        else if (achievementsRewardedArray[2] < 3)
        {
            achievement3Lvl3.SetActive(true);
            achievementProgress3lvl3.value = achievementsProgressArray[2];
            ProgressText3lvl3.text = achievementsProgressArray[2] + "/1000";
        }
        else
        {
            achievement3END.SetActive(true);
            ProgressText3lvl4.text = achievementsProgressArray[2].ToString();
        }

        // Achievement 4 targets: 5, 15 and 30. Example: tier 0 with progress 3 shows "3/5".
        if (achievementsRewardedArray[3] < 1)
        {
            achievement4Lvl1.SetActive(true);
            achievementProgress4lvl1.value = achievementsProgressArray[3];
            ProgressText4lvl1.text = achievementsProgressArray[3] + "/5";
        }
        else if (achievementsRewardedArray[3] < 2)
        {
            achievement4Lvl2.SetActive(true);
            achievementProgress4lvl2.value = achievementsProgressArray[3];
            ProgressText4lvl2.text = achievementsProgressArray[3] + "/15";
        }
        else if (achievementsRewardedArray[3] < 3)
        {
            achievement4Lvl3.SetActive(true);
            achievementProgress4lvl3.value = achievementsProgressArray[3];
            ProgressText4lvl3.text = achievementsProgressArray[3] + "/30";
        }
        else
        {
            achievement4END.SetActive(true);
            ProgressText4lvl4.text = achievementsProgressArray[3].ToString();
        }

        // Achievement 5 targets: 15, 50 and 100.
        if (achievementsRewardedArray[4] < 1)
        {
            achievement5Lvl1.SetActive(true);
            achievementProgress5lvl1.value = achievementsProgressArray[4];
            ProgressText5lvl1.text = achievementsProgressArray[4] + "/15";
        }
        else if (achievementsRewardedArray[4] < 2)
        {
            achievement5Lvl2.SetActive(true);
            achievementProgress5lvl2.value = achievementsProgressArray[4];
            ProgressText5lvl2.text = achievementsProgressArray[4] + "/50";
        }
        else if (achievementsRewardedArray[4] < 3)
        {
            achievement5Lvl3.SetActive(true);
            achievementProgress5lvl3.value = achievementsProgressArray[4];
            ProgressText5lvl3.text = achievementsProgressArray[4] + "/100";
        }
        else
        {
            achievement5END.SetActive(true);
            ProgressText5lvl4.text = achievementsProgressArray[4].ToString();
        }

        // Achievement 6 targets: 15, 50 and 100, the same as achievements 5 and 7.
        if (achievementsRewardedArray[5] < 1)
        {
            achievement6Lvl1.SetActive(true);
            achievementProgress6lvl1.value = achievementsProgressArray[5];
            ProgressText6lvl1.text = achievementsProgressArray[5] + "/15";
        }
        else if (achievementsRewardedArray[5] < 2)
        {
            achievement6Lvl2.SetActive(true);
            achievementProgress6lvl2.value = achievementsProgressArray[5];
            ProgressText6lvl2.text = achievementsProgressArray[5] + "/50";
        }
        else if (achievementsRewardedArray[5] < 3)
        {
            achievement6Lvl3.SetActive(true);
            achievementProgress6lvl3.value = achievementsProgressArray[5];
            ProgressText6lvl3.text = achievementsProgressArray[5] + "/100";
        }
        else
        {
            achievement6END.SetActive(true);
            ProgressText6lvl4.text = achievementsProgressArray[5].ToString();
        }

        // Achievement 7 targets: 15, 50 and 100; index 6 is the last pair this method reads.
        if (achievementsRewardedArray[6] < 1)
        {
            achievement7Lvl1.SetActive(true);
            achievementProgress7lvl1.value = achievementsProgressArray[6];
            ProgressText7lvl1.text = achievementsProgressArray[6] + "/15";
        }
        else if (achievementsRewardedArray[6] < 2)
        {
            achievement7Lvl2.SetActive(true);
            achievementProgress7lvl2.value = achievementsProgressArray[6];
            ProgressText7lvl2.text = achievementsProgressArray[6] + "/50";
        }
        else if (achievementsRewardedArray[6] < 3)
        {
            achievement7Lvl3.SetActive(true);
            achievementProgress7lvl3.value = achievementsProgressArray[6];
            ProgressText7lvl3.text = achievementsProgressArray[6] + "/100";
        }
        else
        {
            achievement7END.SetActive(true);
            ProgressText7lvl4.text = achievementsProgressArray[6].ToString();
        }
    }
}
