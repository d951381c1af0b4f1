using MasterServerKit;
using UnityEngine;

/// <summary>
/// Ball pass panel of the main menu. The level follows the total xp by the rule the master's
/// database uses too: one level every XpPerLevel points, from level 1 up to MaxLevel.
/// </summary>
public class BallPass : MonoBehaviour
{
    public const int XpPerLevel = 100;
    public const int MaxLevel = 30;

    public static BallPass instance;
    public int level;
    public GameObject buyLevelPanel;
    public GameObject noMoneyForBuyLevelPanel;
    public GameObject youAreLvlMax;

    /// <summary>
    /// The highest level whose reward was handed out, kept across menu loads so a level reached
    /// in a game gets its reward when the menu comes back. 0 until the first SetXp.
    /// </summary>
    static int levelRewarded;

    void Awake()
    {
        instance = this;
    }

    public static int LevelForXp(int xp)
    {
        return System.Math.Min(1 + xp / XpPerLevel, MaxLevel);
    }

    public void SetXp(int xp)
    {
        level = LevelForXp(xp);
        if (levelRewarded > 0)
        {
            for (int reached = levelRewarded + 1; reached <= level; reached++)
            {
                ItemsDb.instance.GetBallPassItemForLevel(reached);
            }
        }
        levelRewarded = level;
    }

    /// <summary>
    /// Right after the pass is bought: the premium rewards of the levels already reached, then the
    /// profile as the master holds it (the price taken off), then the coins of those levels.
    /// </summary>
    public void NextGiftBuyBallPassNow()
    {
        ItemsDb.instance.GetAllBallPassItems(level);
        FindObjectOfType<ClientAPI>().ListAllItems(new int[0], (itemsHaved) =>
        {
            ItemsDb.instance.SetItemsDisplay(itemsHaved);
            ItemsDb.instance.GetAllCoinsBattlePassBuyed(level);
        });
    }
}
