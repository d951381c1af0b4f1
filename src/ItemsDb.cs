/*
 * Keeps the player's inventory, coin balance and shop screen in step with the server reached
 * through ClientAPI, and maps numeric item ids to prefabs, sprites, names, placement values, shop
 * buttons and list prices. Ids are grouped by range: 1–999 are skins, 1001–1999 weapons, 2001–2999
 * complements and 3001–3999 trails, with 1000, 2000 and 3000 as empty defaults, 9999 the ball pass
 * and 10000 a random pick. ListAllItems is the central refresh. Its reply is decoded by
 * SetItemsDisplay into static per-category lists, then GetOffers and SetPacks reprice the shop,
 * and the offer reply greys owned buttons and lays out offer copies. Purchases check the local
 * coin count against CoinsNeeded or a displayed pack price before asking the server; single-item
 * and pack purchases end by calling ListAllItems again. The inventory state is static, so it
 * outlives scene loads and is shared by every ItemsDb, while coin grants are added locally and
 * counted up on screen by FixedUpdate.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using MasterServerKit;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ItemsDb : MonoBehaviour
{
    /// <summary>
    /// Found in Start with FindObjectOfType, so a ClientAPI must already be in the scene by then.
    /// Every server request in this class goes through it, including the DatabaseClientAddon
    /// fetched from the same GameObject in WatchVideo.
    /// </summary>
    ClientAPI clientApi;
    /// <summary>
    /// Coin label. SetItemsDisplay writes the server value, FixedUpdate overwrites it step by step
    /// during a count-up, and the buy methods snap it to the count-up target before they compare
    /// coins.
    /// </summary>
    public Text coinsText;
    /// <summary>
    /// Filled from the static username on every SetItemsDisplay.
    /// </summary>
    public Text usernameText;
    /// <summary>
    /// Holds the last ListAllItems reply, but SetItemsDisplay edits that array in place. After a
    /// refresh it holds the ids sorted from highest to lowest, with the 21 header slots turned into
    /// -1 at the end, not the raw reply.
    /// </summary>
    static int[] allItems;
    /// <summary>
    /// Parallel to offersItemPriceArray: entry n here is an offered item id and entry n there is
    /// its price. Both stay null until the first GetOffers reply and are replaced by new lists on
    /// each reply.
    /// </summary>
    static List<int> offersItemsArray;
    static List<int> offersItemPriceArray;
    /// <summary>
    /// Owned skin ids, rebuilt as a new list on each SetItemsDisplay. It starts with 10000 and then
    /// lists the owned ids from highest to lowest. The same list object is handed to
    /// SkinsInventory.itemList.
    /// </summary>
    static List<int> skinsArray;
    /// <summary>
    /// Owned weapon ids: 1000 and 10000 first, then the owned ids in descending order. The same
    /// object is shared with WeaponsInventory.itemList.
    /// </summary>
    static List<int> weaponsArray;
    /// <summary>
    /// Owned complement ids: 2000 and 10000 first, then the owned ids in descending order. The same
    /// object is shared with ComplementsInventory.itemList.
    /// </summary>
    static List<int> complementsArray;
    /// <summary>
    /// Owned trail ids: 3000 and 10000 first, then the owned ids in descending order. The same
    /// object is shared with TrailsInventory.itemList.
    /// </summary>
    static List<int> trailsArray;
    /// <summary>
    /// The 14 values at reply positions 7 to 20, in order, passed to
    /// AchievementsController.SetAchievements.
    /// </summary>
    static List<int> achievementsArray;
    /// <summary>
    /// Static, so it keeps its value across scene loads. SetItemsDisplay copies it to
    /// BallController.playerUsername and usernameText, so a new name shows up only after the next
    /// refresh.
    /// </summary>
    public static string username = "Player";
    /// <summary>
    /// Static flag set by the first Start. Both branches of Start refresh the items, so it only
    /// records that a first Start has run during this session.
    /// </summary>
    public static bool started = false;
    //Coins, Xp, Achievements
    static int coins, xp, ballPass;

    //BuyPanels
    int idObjectToBuy;
    /// <summary>
    /// Like idObjectToBuy above, it carries the choice from the confirmation panel to the Yes
    /// handler. Only the values 1, 2 and 3 lead YesBuyPack to a purchase.
    /// </summary>
    private int packObjectToBuy;
    /// <summary>
    /// Confirmation panel for one item. BuyAreYouSure shows it, and YesBuyItem or NoBuyItem hides
    /// it.
    /// </summary>
    public GameObject areYouSureItemsPanel;
    public GameObject areYouSureItemsPackPanel;
    /// <summary>
    /// Backdrop shared by both confirmation panels. NoBuyCoins also hides it.
    /// </summary>
    public GameObject areYouSurePanelFadeOut;
    /// <summary>
    /// Prefab placed on a shop or pack button to mark it as owned. BoughtObjectsGreyPanel and
    /// SetPacks instantiate it as a child of that button.
    /// </summary>
    public GameObject PanelComprado;
    /// <summary>
    /// Its children mark the positions of the offer slots. Offers places the n-th copy at child n
    /// and parents the copies to this object.
    /// </summary>
    public GameObject offersContent;
    //The offer buttons of the last listing, replaced by the next one
    List<GameObject> offerButtons = new List<GameObject>();
    /// <summary>
    /// Shown together with buyOrVideoFadeOutPanel whenever a purchase finds too few coins.
    /// YesBuyCoins and NoBuyCoins close it.
    /// </summary>
    public GameObject buySumosOrWatchVideoPanel;
    public GameObject buyOrVideoFadeOutPanel;
    /// <summary>
    /// The second child of each pack button holds the pack price as text. SetPacks writes it and
    /// BuyPackItems1/2/3 parse it back, so that label is the only record of the current pack price.
    /// </summary>
    public GameObject pack1Button;
    public GameObject pack2Button;
    public GameObject pack3Button;

    //Sprites
    public Sprite weapon0;
    public Sprite complement0;
    public Sprite trail0;
    /// <summary>
    /// Returned by the skin, weapon, complement and trail sprite lookups for id 10000, the entry
    /// SetItemsDisplay adds to every category list.
    /// </summary>
    public Sprite randomSprite;

    //Skins
    public GameObject skin1, skin2, skin3, skin4, skin5, skin6, skin7, skin8, skin9, skin10,skin11, skin12, skin13, skin14, skin15, skin16, skin200,
skin201,skin202,skin203,skin204,skin205,skin206,skin207,skin208,skin209,skin210
        ,skin211,skin212,skin213,skin214,skin215,skin216,skin400,skin401,skin402,skin403,skin404,
skin405,skin406,skin407,skin408,skin409,skin410,skin411,skin412,skin413,skin414,skin415,skin416,skin417,skin600,skin601,skin602,skin603,skin604;

    //Skin Sprites
    public Sprite skinSprite1, skinSprite2, skinSprite3, skinSprite4, skinSprite5, skinSprite6, skinSprite7, skinSprite8, skinSprite9, skinSprite10,
        skinSprite11, skinSprite12, skinSprite13, skinSprite14, skinSprite15, skinSprite16,
    skinSprite200,skinSprite201,skinSprite202,skinSprite203,skinSprite204,skinSprite205,skinSprite206,skinSprite207,skinSprite208,skinSprite209,skinSprite210
        ,skinSprite211,skinSprite212,skinSprite213,skinSprite214,skinSprite215,skinSprite216,skinSprite400,skinSprite401,skinSprite402,skinSprite403,skinSprite404
,skinSprite405,skinSprite406,skinSprite407,skinSprite408,skinSprite409,skinSprite410,skinSprite411,skinSprite412,skinSprite413,skinSprite414,skinSprite415,skinSprite416,skinSprite417,
skinSprite600, skinSprite601, skinSprite602, skinSprite603, skinSprite604;

    //Weapons
    public GameObject weapon1000, weapon1001, weapon1200,
    weapon1201,weapon1202,weapon1203,weapon1204,weapon1205,weapon1206,weapon1207,weapon1208,weapon1400,weapon1401,
    weapon1402,weapon1403,weapon1404,weapon1405,weapon1406,weapon1407,weapon1408
        ,weapon1409,weapon1410,weapon1411,weapon1412,weapon1413,weapon1414,weapon1600,weapon1601,weapon1602,weapon1603;

    //Weapon Sprites
    public Sprite weaponSprite1000, weaponSprite1001, weaponSprite1200,
    weaponSprite1201,weaponSprite1202,weaponSprite1203,weaponSprite1204,weaponSprite1205,weaponSprite1206,weaponSprite1207,weaponSprite1208,weaponSprite1400,weaponSprite1401,
    weaponSprite1402,weaponSprite1403,weaponSprite1404,weaponSprite1405,weaponSprite1406,weaponSprite1407,weaponSprite1408
        ,weaponSprite1409,weaponSprite1410,weaponSprite1411,weaponSprite1412,weaponSprite1413,weaponSprite1414,weaponSprite1600,weaponSprite1601,weaponSprite1602,weaponSprite1603;

    //Complements
    public GameObject complement2000, complement2200,
    complement2201,complement2202,complement2203,complement2204,complement2205,complement2206,complement2207,complement2208,complement2209,complement2210,complement2211,
    complement2212,complement2213,complement2214,complement2215,complement2216,complement2217,complement2218,complement2219,complement2220,complement2221,complement2222,complement2223,
    complement2400,complement2401,complement2402,complement2403,complement2404,complement2405,complement2406,complement2600,complement2601;

    //Complement Sprites
    public Sprite complementSprite2000, complementSprite2200,
    complementSprite2201,complementSprite2202,complementSprite2203,complementSprite2204,complementSprite2205,complementSprite2206,complementSprite2207,complementSprite2208,complementSprite2209,complementSprite2210,complementSprite2211,
    complementSprite2212,complementSprite2213,complementSprite2214,complementSprite2215,complementSprite2216,complementSprite2217,complementSprite2218,complementSprite2219,complementSprite2220,complementSprite2221,complementSprite2222,complementSprite2223,
    complementSprite2400,complementSprite2401,complementSprite2402,complementSprite2403,complementSprite2404,complementSprite2405,complementSprite2406,complementSprite2600,complementSprite2601;

    /// <summary>
    /// Default of SetTrailSprite, shown for 3000 and for any trail id that the switch does not
    /// list.
    /// </summary>
    public Sprite trailVacioSprite;

    //Trails
    public GameObject trail3000, trail3200,trail3201,trail3202,trail3203,trail3204,trail3205,trail3206,trail3207,trail3208,trail3209,trail3210,trail3211,trail3212,trail3213,trail3214,trail3215,trail3216,
    trail3400,trail3401,trail3402,trail3403,trail3404,trail3405,trail3406,trail3407,trail3408,trail3409,
    trail3410,trail3411,trail3412,trail3413,trail3414,trail3415,trail3416,trail3417,trail3418,trail3419,trail3420,
    trail3600,trail3601,trail3602,trail3603,trail3604,trail3605,trail3606,trail3607,trail3608,trail3609;

    //Trail Sprites
    public Sprite trailSprite3200, trailSprite3201, trailSprite3202, trailSprite3203, trailSprite3204, trailSprite3205, trailSprite3206, trailSprite3207, trailSprite3208, trailSprite3209, trailSprite3210,
        trailSprite3211, trailSprite3212, trailSprite3213, trailSprite3214, trailSprite3215, trailSprite3216, trailSprite3400, trailSprite3401, trailSprite3402, trailSprite3403, trailSprite3404, trailSprite3405, trailSprite3406,
    trailSprite3407, trailSprite3408, trailSprite3409, trailSprite3410, trailSprite3411, trailSprite3412, trailSprite3413, trailSprite3414, trailSprite3415, trailSprite3416,
    trailSprite3417, trailSprite3418, trailSprite3419, trailSprite3420, trailSprite3600, trailSprite3601, trailSprite3602, trailSprite3603, trailSprite3604, trailSprite3605, trailSprite3606,
    trailSprite3607, trailSprite3608, trailSprite3609;

    //Buttons
    public GameObject buttonDb11, buttonDb12, buttonDb13, buttonDb14, buttonDb15, buttonDb16, buttonDb200, buttonDb201, buttonDb202, buttonDb203, buttonDb204,
        buttonDb205, buttonDb206, buttonDb207, buttonDb208, buttonDb209, buttonDb210, buttonDb211, buttonDb212, buttonDb213,
        buttonDb214, buttonDb400, buttonDb401, buttonDb402, buttonDb403, buttonDb404, buttonDb405, buttonDb406, buttonDb407, buttonDb408, buttonDb409, buttonDb411, buttonDb412,
        buttonDb413, buttonDb414, buttonDb415, buttonDb600, buttonDb601, buttonDb602, buttonDb603,

        buttonDb1001, buttonDb1200, buttonDb1201, buttonDb1202, buttonDb1203, buttonDb1204, buttonDb1205, buttonDb1206, buttonDb1207,
        buttonDb1208, buttonDb1400, buttonDb1401, buttonDb1403, buttonDb1405, buttonDb1407, buttonDb1408, buttonDb1409, buttonDb1410, buttonDb1411,
        buttonDb1412, buttonDb1413, buttonDb1414, buttonDb1602, buttonDb1603,

        buttonDb2200, buttonDb2201, buttonDb2202, buttonDb2203,
        buttonDb2204, buttonDb2205, buttonDb2206, buttonDb2207, buttonDb2208, buttonDb2209, buttonDb2210,
        buttonDb2211, buttonDb2212, buttonDb2213, buttonDb2214, buttonDb2215, buttonDb2216, buttonDb2218,
        buttonDb2219, buttonDb2220, buttonDb2221, buttonDb2222, buttonDb2223, buttonDb2400, buttonDb2401,
        buttonDb2402, buttonDb2403, buttonDb2404, buttonDb2406,

        buttonDb3200, buttonDb3201, buttonDb3202, buttonDb3203, buttonDb3204, buttonDb3205, buttonDb3206, buttonDb3207, buttonDb3208, buttonDb3209, buttonDb3210,
        buttonDb3211, buttonDb3212, buttonDb3213, buttonDb3216, buttonDb3400, buttonDb3401, buttonDb3402, buttonDb3403,
        buttonDb3405, buttonDb3406, buttonDb3407, buttonDb3409, buttonDb3410, buttonDb3411, buttonDb3412,
        buttonDb3413, buttonDb3414, buttonDb3416, buttonDb3417, buttonDb3418, buttonDb3419, buttonDb3600, buttonDb3602,
        buttonDb3603, buttonDb3604, buttonDb3605, buttonDb3606, buttonDb3607;


    //ChangeCoinsSmooth
    bool smoothCoins = false;
    /// <summary>
    /// Coins per second for the count-up, computed once by SmoothCoins from the gap between start
    /// and target.
    /// </summary>
    float incrementValue;
    /// <summary>
    /// Value currently shown during a count-up. FixedUpdate raises it until it reaches or passes
    /// totalCoins.
    /// </summary>
    float oldCoins;
    /// <summary>
    /// Target of the count-up. The buy methods write it straight into coinsText when they cut an
    /// animation short.
    /// </summary>
    float totalCoins;

    public static bool logueado;

    /// <summary>
    /// Set in Awake, so if several ItemsDb objects exist it points at the one that woke last.
    /// </summary>
    public static ItemsDb instance;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Finds the ClientAPI and loads the inventory. Both branches call ListAllItems, and the first
    /// also sets the static started flag, which then stays true for the rest of the run.
    /// </summary>
    void Start()
    {
        clientApi = FindObjectOfType<ClientAPI>();
        if (!started)
        {
            started = true;
            ListAllItems();
        }
        else
        {
            ListAllItems();
        }
    }

    /// <summary>
    /// Stores the id and opens the confirmation. Nothing is bought until YesBuyItem reads the
    /// stored id, so a second call before confirming replaces the choice.
    /// </summary>
    public void BuyAreYouSure(int idObjeto)
    {
        idObjectToBuy = idObjeto;
        areYouSureItemsPanel.SetActive(true);
        areYouSurePanelFadeOut.SetActive(true);
    }

    public void YesBuyItem()
    {
        // The panels close right away; the purchase itself finishes later, in the ClientAPI
        // callback.
        BuyItem(idObjectToBuy);
        areYouSureItemsPanel.SetActive(false);
        areYouSurePanelFadeOut.SetActive(false);
    }
    public void NoBuyItem()
    {
        areYouSureItemsPanel.SetActive(false);
        areYouSurePanelFadeOut.SetActive(false);
    }
    /// <summary>
    /// Affordability is checked on the client against the local coin count, which can lag the
    /// server until the next refresh. Example: with 180 coins, skin 211 (list price 200) opens the
    /// buy-or-video prompt. If 211 is offered at 150, CoinsNeeded returns 150 and the request is
    /// sent.
    /// </summary>
    public void BuyItem(int idObjeto)
    {
        // If a count-up is still running, stop it and show its final value, so the label agrees
        // with the coins about to be compared.
        if (smoothCoins)
        {
            smoothCoins = false;
            coinsText.text = totalCoins.ToString();
        }

        // CoinsNeeded reads the offer lists, so a GetOffers reply must have arrived at least once
        // before this runs.
        if (coins >= CoinsNeeded(idObjeto))
        {
            clientApi.BuyItem(idObjeto, -1, (itemHaved) =>
            {
                Debug.Log(itemHaved);
                // Reloading the whole inventory brings the new coin count from the server, greys
                // the bought tile and reprices offers and packs.
                ListAllItems();
            });
        }
        else
        {
            // Not enough coins: show the choice between buying coins and watching a video instead.
            buyOrVideoFadeOutPanel.SetActive(true);
            buySumosOrWatchVideoPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Stores the pack number and opens the pack confirmation. YesBuyPack reads the stored number
    /// later.
    /// </summary>
    public void BuyPackAreYouSure(int idPack)
    {
        packObjectToBuy = idPack;
        areYouSureItemsPackPanel.SetActive(true);
        areYouSurePanelFadeOut.SetActive(true);
    }
    /// <summary>
    /// Dispatches on the stored pack number. Any value other than 1, 2 or 3 only closes the panel.
    /// </summary>
    public void YesBuyPack()
    {
        if (packObjectToBuy == 1)
        {
            BuyPackItems1();
        }
        if (packObjectToBuy == 2)
        {
            BuyPackItems2();
        }
        if (packObjectToBuy == 3)
        {
            BuyPackItems3();
        }
        areYouSureItemsPackPanel.SetActive(false);
        areYouSurePanelFadeOut.SetActive(false);
    }
    public void NoBuyPack()
    {
        areYouSureItemsPackPanel.SetActive(false);
        areYouSurePanelFadeOut.SetActive(false);
    }

    /// <summary>
    /// The price is not computed here but parsed from the pack label that SetPacks last wrote, so
    /// the check uses the discounted price. Example: owning 211 and 212 leaves 250 on the label,
    /// and 260 coins are enough. int.Parse throws if the label does not hold a plain integer.
    /// </summary>
    void BuyPackItems1()
    {
        if (smoothCoins)
        {
            smoothCoins = false;
            coinsText.text = totalCoins.ToString();
        }
        // Logs the parsed price; the comparison below parses the same label again.
        Debug.Log(int.Parse(pack1Button.transform.GetChild(1).GetComponent<Text>().text));
        if (coins >= int.Parse(pack1Button.transform.GetChild(1).GetComponent<Text>().text))
        {
            clientApi.BuyItemsPack1(-1, (itemHaved) =>
            {
                // After the reload, SetPacks lowers or removes the pack price based on the updated
                // ownership.
                ListAllItems();
            });
        }
        else
        {
            buyOrVideoFadeOutPanel.SetActive(true);
            buySumosOrWatchVideoPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Same flow as BuyPackItems1, using pack2Button and BuyItemsPack2.
    /// </summary>
    void BuyPackItems2()
    {
        if (smoothCoins)
        {
            smoothCoins = false;
            coinsText.text = totalCoins.ToString();
        }
        Debug.Log(int.Parse(pack2Button.transform.GetChild(1).GetComponent<Text>().text));
        if (coins >= int.Parse(pack2Button.transform.GetChild(1).GetComponent<Text>().text))
        {
            clientApi.BuyItemsPack2(-1, (itemHaved) =>
            {
                ListAllItems();
            });
        }
        else
        {
            buyOrVideoFadeOutPanel.SetActive(true);
            buySumosOrWatchVideoPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Same flow as BuyPackItems1, using pack3Button and BuyItemsPack3.
    /// </summary>
    void BuyPackItems3()
    {
        if (smoothCoins)
        {
            smoothCoins = false;
            coinsText.text = totalCoins.ToString();
        }
        Debug.Log(int.Parse(pack3Button.transform.GetChild(1).GetComponent<Text>().text));
        if (coins >= int.Parse(pack3Button.transform.GetChild(1).GetComponent<Text>().text))
        {
            clientApi.BuyItemsPack3(-1, (itemHaved) =>
            {
                ListAllItems();
            });
        }
        else
        {
            buyOrVideoFadeOutPanel.SetActive(true);
            buySumosOrWatchVideoPanel.SetActive(true);
        }
    }
    /// <summary>
    /// Grants a ball pass reward by sending a purchase for the id. The id is routed by range to the
    /// owned list it would land in, and nothing is sent if that list already holds it. Every id
    /// GetBallPassItemForLevel passes here has list price 0. Ids 1000, 2000 and 3000, values of 0
    /// or below, and values from 4000 up match no branch and are dropped.
    /// </summary>
    public void GetBallPassItems(int idObjeto)
    {
        if (idObjeto > 0 && idObjeto < 1000)
        {
            if (!skinsArray.Contains(idObjeto))
            {
                // The callbacks are empty, so the owned lists are not refreshed here. A second
                // call for the same id before the next ListAllItems sends another request.
                clientApi.BuyItem(idObjeto, -1, (itemHaved) =>
                {
                });
            }
        }
        else if (idObjeto > 1000 && idObjeto < 2000)
        {
            if (!weaponsArray.Contains(idObjeto))
            {
                clientApi.BuyItem(idObjeto, -1, (itemHaved) =>
                {
                });
            }
        }
        else if (idObjeto > 2000 && idObjeto < 3000)
        {
            if (!complementsArray.Contains(idObjeto))
            {
                clientApi.BuyItem(idObjeto, -1, (itemHaved) =>
                {
                });
            }
        }
        else if (idObjeto > 3000 && idObjeto < 4000)
        {
            if (!trailsArray.Contains(idObjeto))
            {
                clientApi.BuyItem(idObjeto, -1, (itemHaved) =>
                {
                });
            }
        }
    }

    /// <summary>
    /// Closes the shortage prompt and hands over to the shop's coin panel.
    /// </summary>
    public void YesBuyCoins()
    {
        buyOrVideoFadeOutPanel.SetActive(false);
        buySumosOrWatchVideoPanel.SetActive(false);
        ShopController.instance.OpenBuyCoinsPanel();
    }
    /// <summary>
    /// Unlike YesBuyCoins, this also hides areYouSurePanelFadeOut, the backdrop shared with the
    /// confirmation panels.
    /// </summary>
    public void NoBuyCoins()
    {
        buyOrVideoFadeOutPanel.SetActive(false);
        buySumosOrWatchVideoPanel.SetActive(false);
        areYouSurePanelFadeOut.SetActive(false);
    }
    /// <summary>
    /// The price is CoinsNeeded(9999), which is 800 from ListPrice unless 9999 appears among the
    /// offers. On reply, only ballPass is set to 1 locally and the ball pass screen is told to
    /// continue. No ListAllItems runs here, so coins are not reloaded by this method.
    /// </summary>
    public void BuyBallPass()
    {
        if (smoothCoins)
        {
            smoothCoins = false;
            coinsText.text = totalCoins.ToString();
        }
        // Like the other buy paths, a running count-up was settled just above, so the label
        // matches the coins compared here.
        if (coins >= CoinsNeeded(9999))
        {
            clientApi.BuyBattlePass(9999, -1, (itemHaved) =>
            {
                ballPass = 1;
                BallPass.instance.NextGiftBuyBallPassNow();
            });
        }
        else
        {
            //NO sumos
            NoSumosForBuyBallPass();
        }
    }
    /// <summary>
    /// Swaps the ball pass purchase panel and its backdrop for the buy-coins-or-video prompt.
    /// </summary>
    public void NoSumosForBuyBallPass()
    {
        ShopController.instance.buyBallPassPanel.SetActive(false);
        ShopController.instance.buyBallPassPanelFadeOut.SetActive(false);
        buyOrVideoFadeOutPanel.SetActive(true);
        buySumosOrWatchVideoPanel.SetActive(true);
    }

    //WatchVideo: the master says if another ad may be shown today (and credits it)
    public void WatchVideo()
    {
        // A reply of exactly 1 starts the ad with AdsViewed as its completion callback. Any other
        // value opens the no-more-ads panel.
        clientApi.GetComponent<DatabaseClientAddon>().CanShowAds(-1, (canShow) =>
        {
            if (canShow == 1)
            {
                VideoAd.Show(AdsViewed);
            }
            else
            {
                ShopController.instance.OpenNoMoreAdsPanel();
            }
        });
    }

    public void AdsViewed()
    {
        // Adds 2 coins on the client. The count-up is started from the old balance before coins is
        // raised, so these two lines must stay in this order.
        SmoothCoins(coins, coins + 2);
        coins = coins + 2;
    }


    /// <summary>
    /// Sends the request and credits the coins locally at once, without waiting for the reply,
    /// whose callback is empty. Example: with 150 coins, BuyCoins(200) animates 150 up to 350 and
    /// leaves coins at 350 until the next refresh replaces it with the server value.
    /// </summary>
    public void BuyCoins(int cantidad)
    {
        Debug.Log("BUYCOINS");
        clientApi.BuyCoins(cantidad, -1, (buyedCoins) =>
        {
        });
        SmoothCoins(coins, coins + cantidad);
        coins = coins + cantidad;
    }

    /// <summary>
    /// Plays the coin sound and starts the count-up that FixedUpdate drives. The rate spreads the
    /// gap over 3.28 seconds: from 100 to 300 it is 200 / 3.28, about 61 coins per second.
    /// </summary>
    public void SmoothCoins(float oldCoinsP, float totalCoinsP)
    {
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.moneyToContent, 1f);
        incrementValue = (totalCoinsP - oldCoinsP) / 3.28f;
        oldCoins = oldCoinsP;
        totalCoins = totalCoinsP;
        smoothCoins = true;
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the shown value grows by
    /// incrementValue per second of fixed steps. The count only runs upward; if the target is below
    /// the start, the outer test fails and the label is left alone.
    /// </summary>
    void FixedUpdate()
    {
        if (smoothCoins)
        {
            if (oldCoins <= totalCoins)
            {
                oldCoins += incrementValue * Time.deltaTime;
                // On overshoot the value is clamped to the target, which also ends the animation.
                if (oldCoins > totalCoins)
                {
                    oldCoins = totalCoins;
                    smoothCoins = false;
                }
                // The label shows the running value truncated to an int, so 61.9 is shown as 61.
                coinsText.text = ((int)oldCoins).ToString();
            }
        }
    }

    /// <summary>
    /// Allowed only below BallPass.MaxLevel and with at least SQLiteProvider.BallPassLevelPrice
    /// coins. The request sent is AddXp(0), whose reply reloads the inventory, so the new coins and
    /// xp come from the server. On success, the buy panel and the ball pass screen close; otherwise
    /// the matching refusal panel opens.
    /// </summary>
    public void BuyBallPassLevel()
    {
        if (BallPass.instance.level < BallPass.MaxLevel)
        {
            if (coins >= SQLiteProvider.BallPassLevelPrice)
            {
                AddXp(0);
                BallPass.instance.buyLevelPanel.SetActive(false);
                MenuController.instance.CloseBallPass();
            }
            else
            {
                BallPass.instance.buyLevelPanel.SetActive(false);
                BallPass.instance.noMoneyForBuyLevelPanel.SetActive(true);
            }
        }
        else
        {
            BallPass.instance.youAreLvlMax.SetActive(true);
        }
    }
    /// <summary>
    /// Sends the amount and reloads all items on reply. The reload passes the new xp to
    /// BallPass.SetXp through SetItemsDisplay.
    /// </summary>
    public void AddXp(int cantidad)
    {
        clientApi.AddXp(cantidad, -1, (expEarned) =>
        {
            ListAllItems();
        });
    }

    /// <summary>
    /// Sends the currently equipped skin, weapon, complement and trail ids held in the four
    /// inventory classes' statics. The reply is ignored.
    /// </summary>
    public void SetDefaultSkins()
    {
        clientApi.SetDefaultSkins(SkinsInventory.idInstancedSkin, WeaponsInventory.idInstancedWeapon, ComplementsInventory.idInstancedComplement,
            TrailsInventory.idInstancedTrail, -1, (defaultSkins) =>
            {
            });
    }

    /// <summary>
    /// Requests the current offers and decodes the reply as a flat list of id and price pairs. The
    /// callback then greys owned buttons and rebuilds the offer strip, and both steps read the
    /// owned lists that SetItemsDisplay filled first.
    /// </summary>
    public void GetOffers()
    {
        int[] myOffers = new int[0];

        clientApi.GetOffers(myOffers, (offers) =>
        {
            // New lists on each reply, so an offer that is no longer sent disappears instead of
            // lingering.
            offersItemsArray = new List<int>();
            offersItemPriceArray = new List<int>();

            // Each pass consumes two values: the i += 1 inside plus the loop's own i++. Example:
            // [211, 150, 1409, 200] gives ids [211, 1409] and prices [150, 200]. With an odd
            // length such as five, the loop stops while i < Length - 1, so the last value has no
            // partner and is left out.
            for (int i = 0; i < offers.Length - 1; i++)
            {
                offersItemsArray.Add(offers[i]);
                i += 1;
                offersItemPriceArray.Add(offers[i]);
            }
            // Greying runs before Offers because Offers skips buttons already marked as owned.
            BoughtObjectsGreyPanel();
            Offers();
        });
    }
    /// <summary>
    /// Each pack has a base price and four member items, and every owned member takes a quarter of
    /// the base off. Integer division gives 500/4 = 125, 900/4 = 225 and 600/4 = 150. Example:
    /// owning skins 409 and 415 makes pack 2 cost 900 - 225 - 225 = 450. Owning all four members
    /// brings a pack to exactly 0.
    /// </summary>
    public void SetPacks()
    {
        int coinsPack1 = 500;
        int coinsPack2 = 900;
        int coinsPack3 = 600;

        int orginalValue1 = coinsPack1;
        int orginalValue2 = coinsPack2;
        int orginalValue3 = coinsPack3;

        // Pack 1 members are skins 211 to 214, pack 2 members are skins 409, 411, 413 and 415, and
        // pack 3 members are weapons 1409 to 1412.
        if (skinsArray.Contains(211))
        {
            coinsPack1 = coinsPack1 - (orginalValue1 / 4);
        }
        if (skinsArray.Contains(212))
        {
            coinsPack1 = coinsPack1 - (orginalValue1 / 4);
        }
        if (skinsArray.Contains(213))
        {
            coinsPack1 = coinsPack1 - (orginalValue1 / 4);
        }
        if (skinsArray.Contains(214))
        {
            coinsPack1 = coinsPack1 - (orginalValue1 / 4);
        }
        if (skinsArray.Contains(409))
        {
            coinsPack2 = coinsPack2 - (orginalValue2 / 4);
        }
        if (skinsArray.Contains(411))
        {
            coinsPack2 = coinsPack2 - (orginalValue2 / 4);
        }
        if (skinsArray.Contains(413))
        {
            coinsPack2 = coinsPack2 - (orginalValue2 / 4);
        }
        if (skinsArray.Contains(415))
        {
            coinsPack2 = coinsPack2 - (orginalValue2 / 4);
        }
        if (weaponsArray.Contains(1409))
        {
            coinsPack3 = coinsPack3 - (orginalValue3 / 4);
        }
        if (weaponsArray.Contains(1410))
        {
            coinsPack3 = coinsPack3 - (orginalValue3 / 4);
        }
        if (weaponsArray.Contains(1411))
        {
            coinsPack3 = coinsPack3 - (orginalValue3 / 4);
        }
        if (weaponsArray.Contains(1412))
        {
            coinsPack3 = coinsPack3 - (orginalValue3 / 4);
        }

        // A positive price goes into the label that the BuyPackItems methods parse. At zero the
        // pack becomes an owned tile instead. That conversion runs only while the Button component
        // is still present, so refreshes after the first one skip it.
        if (coinsPack1 > 0)
        {
            pack1Button.transform.GetChild(1).GetComponent<Text>().text = (coinsPack1).ToString();
        }
        else
        {
            var boton = pack1Button.GetComponent<Button>();
            if (boton)
            {
                // The price label and the Button component are removed so the pack can no longer
                // be bought. The owned marker's first child is then resized to 80 by 19 and moved
                // 2 units down.
                Destroy(pack1Button.transform.GetChild(1).gameObject);
                Destroy(boton);
                GameObject grisObject = Instantiate(PanelComprado, pack1Button.transform);
                grisObject.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 19);
                Debug.Log(grisObject.transform.GetChild(0).transform.position);
                grisObject.transform.GetChild(0).transform.position = new Vector3(grisObject.transform.GetChild(0).transform.position.x,
                    (grisObject.transform.GetChild(0).transform.position.y - 2), grisObject.transform.GetChild(0).transform.position.z);
            }
        }

        // Same handling as pack 1, for pack2Button.
        if (coinsPack2 > 0)
        {
            pack2Button.transform.GetChild(1).GetComponent<Text>().text = (coinsPack2).ToString();
        }
        else
        {
            var boton = pack2Button.GetComponent<Button>();
            if (boton)
            {
                Destroy(pack2Button.transform.GetChild(1).gameObject);
                Destroy(boton);
                GameObject grisObject = Instantiate(PanelComprado, pack2Button.transform);
                grisObject.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 19);
                Debug.Log(grisObject.transform.GetChild(0).transform.position);
                grisObject.transform.GetChild(0).transform.position = new Vector3(grisObject.transform.GetChild(0).transform.position.x,
                    (grisObject.transform.GetChild(0).transform.position.y - 2), grisObject.transform.GetChild(0).transform.position.z);
            }
        }

        // Same handling as pack 1, for pack3Button.
        if (coinsPack3 > 0)
        {
            pack3Button.transform.GetChild(1).GetComponent<Text>().text = (coinsPack3).ToString();
        }
        else
        {
            var boton = pack3Button.GetComponent<Button>();
            if (boton)
            {
                Destroy(pack3Button.transform.GetChild(1).gameObject);
                Destroy(boton);
                GameObject grisObject = Instantiate(PanelComprado, pack3Button.transform);
                grisObject.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(80, 19);
                Debug.Log(grisObject.transform.GetChild(0).transform.position);
                grisObject.transform.GetChild(0).transform.position = new Vector3(grisObject.transform.GetChild(0).transform.position.x,
                    (grisObject.transform.GetChild(0).transform.position.y - 2), grisObject.transform.GetChild(0).transform.position.z);
            }
        }

    }


    bool IsItemInOffer(int itemId)
    {
        // Needs offersItemsArray to exist, which it does from the first GetOffers reply onward.
        return offersItemsArray.Contains(itemId);
    }
    int GetOfferPrice(int itemId)
    {
        // Reads the price at the id's position in the parallel lists; if an id appears twice, the
        // first occurrence wins. The id must be on offer, because IndexOf returns -1 otherwise and
        // the index would be out of range. CoinsNeeded calls IsItemInOffer first for this reason.
        return offersItemPriceArray[offersItemsArray.IndexOf(itemId)];
    }

    //ItemList
    public void ListAllItems()
    {
        // The central refresh. Order matters in the reply handler: SetItemsDisplay must come
        // first, because both GetOffers' reply handler and SetPacks read the owned lists it
        // builds.
        int[] myItems = new int[0];

        clientApi.ListAllItems(myItems, (itemsHaved) =>
        {
            // The reply array is kept statically, but SetItemsDisplay reorders it in place right
            // after.
            allItems = itemsHaved;
            SetItemsDisplay(allItems);
            GetOffers();
            SetPacks();
        });
    }

    //SETITEMSDISPLAY
    void SetBallPassAumentedXpIfPremium()
    {
        // This only ever turns the text on; nothing in this class hides it again.
        if(ballPass == 1)
        {
            MenuController.instance.expAumentadaText.SetActive(true);
        }
    }

    /// <summary>
    /// Decodes the ListAllItems reply. Positions 0 to 20 form a fixed header: coins, xp, ball pass
    /// state, the four equipped ids (skin, weapon, complement, trail) and 14 achievement values.
    /// Everything after that is an owned item id. The array must hold at least 21 entries, and it
    /// is modified and reordered in place.
    /// </summary>
    public void SetItemsDisplay(int[] itemsHaved)
    {

        // New list objects each time, so references handed out earlier, through the GetArrays
        // getters or the inventory itemList fields, keep the old contents.
        skinsArray = new List<int>();
        weaponsArray = new List<int>();
        complementsArray = new List<int>();
        trailsArray = new List<int>();
        achievementsArray = new List<int>();
        coins = itemsHaved[0];
        xp = itemsHaved[1];
        // Elsewhere, ballPass is compared with 1 to unlock premium rewards and the boosted-xp
        // text.
        ballPass = itemsHaved[2];
        SkinsInventory.idInstancedSkin = itemsHaved[3];
        WeaponsInventory.idInstancedWeapon = itemsHaved[4];
        ComplementsInventory.idInstancedComplement = itemsHaved[5];
        TrailsInventory.idInstancedTrail = itemsHaved[6];
        achievementsArray.Add(itemsHaved[7]);
        achievementsArray.Add(itemsHaved[8]);
        achievementsArray.Add(itemsHaved[9]);
        achievementsArray.Add(itemsHaved[10]);
        achievementsArray.Add(itemsHaved[11]);
        achievementsArray.Add(itemsHaved[12]);
        achievementsArray.Add(itemsHaved[13]);
        achievementsArray.Add(itemsHaved[14]);
        achievementsArray.Add(itemsHaved[15]);
        achievementsArray.Add(itemsHaved[16]);
        achievementsArray.Add(itemsHaved[17]);
        achievementsArray.Add(itemsHaved[18]);
        achievementsArray.Add(itemsHaved[19]);
        achievementsArray.Add(itemsHaved[20]);

        // The header values go to the UI, BallPass and AchievementsController before the array is
        // reused as a pure list of ids.
        BallController.playerUsername = username;
        usernameText.text = username;
        coinsText.text = (coins).ToString();
        BallPass.instance.SetXp(xp);
        AchievementsController.instance.SetAchievements(achievementsArray);

        //reset order
        itemsHaved[0] = -1;
        // Every header slot, index 0 included, becomes -1 so that the coin count, xp and equipped
        // ids are not sorted in among the owned ids and read as items. The value -1 fails the item
        // > 0 test below. Example: a coin count of 250 left in place would be filed as skin 250.
        itemsHaved[1] = -1;
        itemsHaved[2] = -1;
        itemsHaved[3] = -1;
        itemsHaved[4] = -1;
        itemsHaved[5] = -1;
        itemsHaved[6] = -1;
        itemsHaved[7] = -1;
        itemsHaved[8] = -1;
        itemsHaved[9] = -1;
        itemsHaved[10] = -1;
        itemsHaved[11] = -1;
        itemsHaved[12] = -1;
        itemsHaved[13] = -1;
        itemsHaved[14] = -1;
        itemsHaved[15] = -1;
        itemsHaved[16] = -1;
        itemsHaved[17] = -1;
        itemsHaved[18] = -1;
        itemsHaved[19] = -1;
        itemsHaved[20] = -1;

        //Order array
        Array.Sort(itemsHaved);

        //Objeto Random
        weaponsArray.Add(1000);
        // Fixed entries are added before any owned id: the weapon default 1000 just above, the
        // complement default 2000 and trail default 3000 here, and 10000 in every list. Skins get
        // no default slot, only 10000. The loop's strict range tests exclude 1000, 2000, 3000 and
        // 10000, so these entries appear once even if the server lists them.
        complementsArray.Add(2000);
        trailsArray.Add(3000);
        skinsArray.Add(10000);
        weaponsArray.Add(10000);
        complementsArray.Add(10000);
        trailsArray.Add(10000);

        //Order array
        Array.Reverse(itemsHaved);

        // By now the array has been sorted and reversed, so ids are visited from highest to lowest
        // and each list keeps that order after its fixed entries. The -1 slots come last and match
        // no range, and ids from 4000 up are skipped. A duplicate id in the reply is added twice.
        foreach (int item in itemsHaved)
        {
            if (item > 0 && item < 1000)
            {
                skinsArray.Add(item);
            }
            else if (item > 1000 && item < 2000)
            {
                weaponsArray.Add(item);
            }
            else if (item > 2000 && item < 3000)
            {
                complementsArray.Add(item);
            }
            else if (item > 3000 && item < 4000)
            {
                trailsArray.Add(item);
            }
        }
        // The inventory classes receive these same list objects, not copies.
        SkinsInventory.itemList = skinsArray;
        WeaponsInventory.itemList = weaponsArray;
        ComplementsInventory.itemList = complementsArray;
        TrailsInventory.itemList = trailsArray;
        SetBallPassAumentedXpIfPremium();
    }

    //SETSPRITES

    public Sprite SetSkinSprite(int numSprite)
    {
        // Maps a skin id to its icon. 10000 gives randomSprite, and any unlisted id falls back to
        // skinSprite1.
        switch (numSprite)
        {
            case 1:
                return skinSprite1;
            case 2:
                return skinSprite2;
            case 3:
                return skinSprite3;
            case 4:
                return skinSprite4;
            case 5:
                return skinSprite5;
            case 6:
                return skinSprite6;
            case 7:
                return skinSprite7;
            case 8:
                return skinSprite8;
            case 9:
                return skinSprite9;
            case 10:
                return skinSprite10;
            case 11:
                return skinSprite11;
            case 12:
                return skinSprite12;
            case 13:
                return skinSprite13;
            case 14:
                return skinSprite14;
            case 15:
                return skinSprite15;
            case 16:
                return skinSprite16;
            case 200:
                return skinSprite200;
            case 201:
                return skinSprite201;
            case 202:
                return skinSprite202;
            case 203:
                return skinSprite203;
            case 204:
                return skinSprite204;
            case 205:
                return skinSprite205;
            case 206:
                return skinSprite206;
            case 207:
                return skinSprite207;
            case 208:
                return skinSprite208;
            case 209:
                return skinSprite209;
            case 210:
                return skinSprite210;
            case 211:
                return skinSprite211;
            case 212:
                return skinSprite212;
            case 213:
                return skinSprite213;
            case 214:
                return skinSprite214;
            case 215:
                return skinSprite215;
            case 216:
                return skinSprite216;
            case 400:
                return skinSprite400;
            case 401:
                return skinSprite401;
            case 402:
                return skinSprite402;
            case 403:
                return skinSprite403;
            case 404:
                return skinSprite404;
            case 405:
                return skinSprite405;
            case 406:
                return skinSprite406;
            case 407:
                return skinSprite407;
            case 408:
                return skinSprite408;
            case 409:
                return skinSprite409;
            case 410:
                return skinSprite410;
            case 411:
                return skinSprite411;
            case 412:
                return skinSprite412;
            case 413:
                return skinSprite413;
            case 414:
                return skinSprite414;
            case 415:
                return skinSprite415;
            case 416:
                return skinSprite416;
            case 417:
                return skinSprite417;
            case 600:
                return skinSprite600;
            case 601:
                return skinSprite601;
            case 602:
                return skinSprite602;
            case 603:
                return skinSprite603;
            case 604:
                return skinSprite604;
            case 10000:
                return randomSprite;
            default:
                return skinSprite1;
        }
    }

    //GETSKINS
    public GameObject GetSkin(int numItem)
    {
        // Maps a skin id to its prefab. There is no case for 10000, so the random entry resolves
        // to skin1, like any other unlisted id.
        switch (numItem)
        {
            case 1:
                return skin1;
            case 2:
                return skin2;
            case 3:
                return skin3;
            case 4:
                return skin4;
            case 5:
                return skin5;
            case 6:
                return skin6;
            case 7:
                return skin7;
            case 8:
                return skin8;
            case 9:
                return skin9;
            case 10:
                return skin10;
            case 11:
                return skin11;
            case 12:
                return skin12;
            case 13:
                return skin13;
            case 14:
                return skin14;
            case 15:
                return skin15;
            case 16:
                return skin16;
            case 200:
                return skin200;
            case 201:
                return skin201;
            case 202:
                return skin202;
            case 203:
                return skin203;
            case 204:
                return skin204;
            case 205:
                return skin205;
            case 206:
                return skin206;
            case 207:
                return skin207;
            case 208:
                return skin208;
            case 209:
                return skin209;
            case 210:
                return skin210;
            case 211:
                return skin211;
            case 212:
                return skin212;
            case 213:
                return skin213;
            case 214:
                return skin214;
            case 215:
                return skin215;
            case 216:
                return skin216;
            case 400:
                return skin400;
            case 401:
                return skin401;
            case 402:
                return skin402;
            case 403:
                return skin403;
            case 404:
                return skin404;
            case 405:
                return skin405;
            case 406:
                return skin406;
            case 407:
                return skin407;
            case 408:
                return skin408;
            case 409:
                return skin409;
            case 410:
                return skin410;
            case 411:
                return skin411;
            case 412:
                return skin412;
            case 413:
                return skin413;
            case 414:
                return skin414;
            case 415:
                return skin415;
            case 416:
                return skin416;
            case 417:
                return skin417;
            case 600:
                return skin600;
            case 601:
                return skin601;
            case 602:
                return skin602;
            case 603:
                return skin603;
            case 604:
                return skin604;
            default:
                return skin1;
        }
    }

    //GETSKINROTATION
    public Quaternion GetSkinRotation(int idObjeto)
    {
        // Skins 211 to 214 all get the same turn of -200 degrees about the y axis; every other id
        // gets no rotation.
        switch (idObjeto)
        {
            //211-214
            case 211:
                return Quaternion.Euler(0, -200, 0);
            case 212:
                return Quaternion.Euler(0, -200, 0);
            case 213:
                return Quaternion.Euler(0, -200, 0);
            case 214:
                return Quaternion.Euler(0, -200, 0);
            default:
                return Quaternion.Euler(0, 0, 0);
        }
    }

    //GETALLNAMES 
    public string GetAllNames(int numSkin)
    {
        // One name table serves all four categories, keyed by id. Unlisted ids return the text
        // ERROR.
        switch (numSkin)
        {
            //Skins 1-16
            case 1:
                return "Gray";
            case 2:
                return "Green";
            case 3:
                return "Orange";
            case 4:
                return "Pink";
            case 5:
                return "Purple";
            case 6:
                return "Dark blue";
            case 7:
                return "Blue";
            case 8:
                return "Turquoise";
            case 9:
                return "Yellow";
            case 10:
                return "Red";
            case 11:
                return "Pink - Green";
            case 12:
                return "Red - Green";
            case 13:
                return "Blue - Yellow";
            case 14:
                return "Light blue - Blue";
            case 15:
                return "Black - Yellow";
            case 16:
                return "Light blue - Green";
            //200-216
            case 200:
                return "Blue force field";
            case 201:
                return "Green force field";
            case 202:
                return "Lightblue force field";
            case 203:
                return "Orange force field";
            case 204:
                return "Pink force field";
            case 205:
                return "Red force field";
            case 206:
                return "Yellow force field";
            case 207:
                return "Cloud Gum";
            case 208:
                return "Fire Opal";
            case 209:
                return "Raspberry Gum";
            case 210:
                return "Strawberry Gum";
            case 211:
                return "Angry ball";
            case 212:
                return "Happy ball";
            case 213:
                return "Really? ball";
            case 214:
                return "Sad ball";
            case 215:
                return "Dalmatian ball";
            case 216:
                return "Water ball";
            //400-417
            case 400:
                return "Blue bubble";
            case 401:
                return "LightBlue bubble";
            case 402:
                return "Green bubble";
            case 403:
                return "Bubble";
            case 404:
                return "Pink bubble";
            case 405:
                return "Red bubble";
            case 406:
                return "Yellow bubble";
            case 407:
                return "Pool ball";
            case 408:
                return "Baseball";
            case 409:
                return "Basket ball";
            case 410:
                return "Beach ball";
            case 411:
                return "Football ball";
            case 412:
                return "Golf ball";
            case 413:
                return "Rugby ball";
            case 414:
                return "Tennis ball";
            case 415:
                return "Volleyball ball";
            case 416:
                return "Lava ball";
            case 417:
                return "Stars ball";
            //600-604
            case 600:
                return "Electric orb";
            case 601:
                return "Gold orb";
            case 602:
                return "Colored orb";
            case 603:
                return "Blood orb";
            case 604:
                return "Snow ball";
            //1000-1001
            case 1000:
                // The default slots 1000, 2000 and 3000 return no text, while 10000 is named
                // Random.
                return "";
            case 1001:
                return "Stick";
            //1200-1208
            case 1200:
                return "Hammer";
            case 1201:
                return "Plunger";
            case 1202:
                return "Iron fork";
            case 1203:
                return "Metal fork";
            case 1204:
                return "Marshmellow stick";
            case 1205:
                return "Metal spoon";
            case 1206:
                return "Wood spoon";
            case 1207:
                return "Sausage stick";
            case 1208:
                return "Wrench";
            //1400-1414
            case 1400:
                return "Baseball bat";
            case 1401:
                return "Ham";
            case 1402:
                return "Pencil";
            case 1403:
                return "Rolling pin";
            case 1404:
                return "Beer jar";
            case 1405:
                return "Skateboard";
            case 1406:
                return "Shovel";
            case 1407:
                return "Spyglass";
            case 1408:
                return "Priority road";
            case 1409:
                return "Give way";
            case 1410:
                return "Parking prohibited";
            case 1411:
                return "Prohibited entry";
            case 1412:
                return "Stop";
            case 1413:
                return "Pan";
            case 1414:
                return "Table tennis rackets";
            //1600-1603
            case 1600:
                return "Candy cane";
            case 1601:
                return "Black boxing gloves";
            case 1602:
                return "Red boxing gloves";
            case 1603:
                return "Blue boxing gloves";
            //2000
            case 2000:
                return "";
            //2200-2223
            case 2200:
                return "Birthday hat";
            case 2201:
                return "Blue devil horns";
            case 2202:
                return "Green devil horns";
            case 2203:
                return "Lightblue devil horns";
            case 2204:
                return "Orange devil horns";
            case 2205:
                return "Pink devil horns";
            case 2206:
                return "Red devil horns";
            case 2207:
                return "Yellow devil horns";
            case 2208:
                return "Halo";
            case 2209:
                return "Blue hat";
            case 2210:
                return "Lightblue hat";
            case 2211:
                return "Orange hat";
            case 2212:
                return "Pink hat";
            case 2213:
                return "Purple hat";
            case 2214:
                return "Red hat";
            case 2215:
                return "Yellow hat";
            case 2216:
                return "Green hat";
            case 2217:
                return "Paper boat";
            case 2218:
                return "Red strawhat";
            case 2219:
                return "Lightblue strawhat";
            case 2220:
                return "Orange strawhat";
            case 2221:
                return "Pink strawhat";
            case 2222:
                return "Purple strawhat";
            case 2223:
                return "Green strawhat";
            //2400-2406
            case 2400:
                return "Christmas hat";
            case 2401:
                return "Pancakes";
            case 2402:
                return "Pirate hat";
            case 2403:
                return "Rubber duck";
            case 2404:
                return "Traffic cone";
            case 2405:
                return "Rubik's cube";
            case 2406:
                return "Burger";
            //2600-2601
            case 2600:
                return "Propeller hat";
            case 2601:
                return "Snowman head";
            //3000
            case 3000:
                return "";
            //3200-3216
            case 3200:
                return "Blue bubbles";
            case 3201:
                return "Green bubbles";
            case 3202:
                return "Lightblue bubbles";
            case 3203:
                return "Bubbles";
            case 3204:
                return "Pink bubbles";
            case 3205:
                return "Yellow bubbles";
            case 3206:
                return "Blue particles";
            case 3207:
                return "Lightblue particles";
            case 3208:
                return "Green particles";
            case 3209:
                return "Gray particles";
            case 3210:
                return "Pink particles";
            case 3211:
                return "Purple particles";
            case 3212:
                return "Yellow particles";
            case 3213:
                return "Popcorns";
            case 3214:
                return "Lowpoly smoke";
            case 3215:
                return "Twinkles";
            case 3216:
                return "Confetti";
            //3400-3420
            case 3400:
                return "Colored bubbles";
            case 3401:
                return "Flowers";
            case 3402:
                return "Hearts";
            case 3403:
                return "Red spots";
            case 3404:
                return "Purple spots";
            case 3405:
                return "Green spots";
            case 3406:
                return "Pink spots";
            case 3407:
                return "Musical notes";
            case 3408:
                return "Purpurin";
            case 3409:
                return "Blue smoke";
            case 3410:
                return "Green smoke";
            case 3411:
                return "Pink smoke";
            case 3412:
                return "Purple smoke";
            case 3413:
                return "Red smoke";
            case 3414:
                return "Yellow smoke";
            case 3415:
                return "Snowflakes";
            case 3416:
                return "Stars";
            case 3417:
                return "Yellow fire";
            case 3418:
                return "Green fire";
            case 3419:
                return "Red fire";
            case 3420:
                return "Candy sprinkles";
            //3600-3609
            case 3600:
                return "Epic Fire";
            case 3601:
                return "Fireworks";
            case 3602:
                return "Paint";
            case 3603:
                return "Green sparks";
            case 3604:
                return "Red sparks";
            case 3605:
                return "Blue sparks";
            case 3606:
                return "Orange sparks";
            case 3607:
                return "Pink sparks";
            case 3608:
                return "Snow";
            case 3609:
                return "Rainbow smoke";
            case 10000:
                return "Random";
            default:
                return "ERROR";
        }
    }
    //Set weapons sprites
    public Sprite SetWeaponSprite(int numSprite)
    {
        // Weapon id to icon. 10000 gives randomSprite, and unlisted ids fall back to the default
        // weapon's icon.
        switch (numSprite)
        {
            //1000-1001
            case 1000:
                return weaponSprite1000;
            case 1001:
                return weaponSprite1001;
            //1200-1208
            case 1200:
                return weaponSprite1200;
            case 1201:
                return weaponSprite1201;
            case 1202:
                return weaponSprite1202;
            case 1203:
                return weaponSprite1203;
            case 1204:
                return weaponSprite1204;
            case 1205:
                return weaponSprite1205;
            case 1206:
                return weaponSprite1206;
            case 1207:
                return weaponSprite1207;
            case 1208:
                return weaponSprite1208;
            //1400-1414
            case 1400:
                return weaponSprite1400;
            case 1401:
                return weaponSprite1401;
            case 1402:
                return weaponSprite1402;
            case 1403:
                return weaponSprite1403;
            case 1404:
                return weaponSprite1404;
            case 1405:
                return weaponSprite1405;
            case 1406:
                return weaponSprite1406;
            case 1407:
                return weaponSprite1407;
            case 1408:
                return weaponSprite1408;
            case 1409:
                return weaponSprite1409;
            case 1410:
                return weaponSprite1410;
            case 1411:
                return weaponSprite1411;
            case 1412:
                return weaponSprite1412;
            case 1413:
                return weaponSprite1413;
            case 1414:
                return weaponSprite1414;
            //1600-1603
            case 1600:
                return weaponSprite1600;
            case 1601:
                return weaponSprite1601;
            case 1602:
                return weaponSprite1602;
            case 1603:
                return weaponSprite1603;
            case 10000:
                return randomSprite;
            default:
                return weaponSprite1000;
        }
    }
    //GET Weapons
    public GameObject GetWeapon(int numWeapon)
    {
        // Weapon id to prefab. Unlisted ids, 10000 included, give weapon1000.
        switch (numWeapon)
        {
            //1000-1001
            case 1000:
                return weapon1000;
            case 1001:
                return weapon1001;
            //1200-1208
            case 1200:
                return weapon1200;
            case 1201:
                return weapon1201;
            case 1202:
                return weapon1202;
            case 1203:
                return weapon1203;
            case 1204:
                return weapon1204;
            case 1205:
                return weapon1205;
            case 1206:
                return weapon1206;
            case 1207:
                return weapon1207;
            case 1208:
                return weapon1208;
            //1400-1414
            case 1400:
                return weapon1400;
            case 1401:
                return weapon1401;
            case 1402:
                return weapon1402;
            case 1403:
                return weapon1403;
            case 1404:
                return weapon1404;
            case 1405:
                return weapon1405;
            case 1406:
                return weapon1406;
            case 1407:
                return weapon1407;
            case 1408:
                return weapon1408;
            case 1409:
                return weapon1409;
            case 1410:
                return weapon1410;
            case 1411:
                return weapon1411;
            case 1412:
                return weapon1412;
            case 1413:
                return weapon1413;
            case 1414:
                return weapon1414;
            //1600-1603
            case 1600:
                return weapon1600;
            case 1601:
                return weapon1601;
            case 1602:
                return weapon1602;
            case 1603:
                return weapon1603;
            default:
                return weapon1000;
        }
    }

    //GetWeaponPosition
    public Vector3 GetWeaponPosition(int idObjeto)
    {
        // Offset returned for each weapon model. Several ids share one entry: 1202/1203,
        // 1205/1206, 1204/1207, 1408 to 1412, and 1601 to 1603. Ids not listed, 1000 included, get
        // the default offset.
        switch (idObjeto)
        {
            //1001-1414
            case 1001:
                return new Vector3(-0.588f, -0.104f, -0.187f);
            case 1200:
                return new Vector3(-0.658f, 0.106f, -0.022f);
            case 1201:
                return new Vector3(-0.622f, 0.016f, -0.068f);
            case 1202:
                return new Vector3(-0.589f, -0.059f, -0.035f);
            case 1203:
                return new Vector3(-0.589f, -0.059f, -0.035f);
            case 1204:
                return new Vector3(-0.605f, -0.110f, -0.066f);
            case 1205:
                return new Vector3(-0.632f, -0.079f, -0.059f);
            case 1206:
                return new Vector3(-0.632f, -0.079f, -0.059f);
            case 1207:
                return new Vector3(-0.605f, -0.110f, -0.066f);
            case 1208:
                return new Vector3(-0.594f, -0.063f, -0.141f);
            case 1400:
                return new Vector3(-0.701f, 0.152f, -0.283f);
            case 1401:
                return new Vector3(-0.6969995f, 0.075f, -0.160f);
            case 1402:
                return new Vector3(-0.667f, 0.084f, -0.181f);
            case 1403:
                return new Vector3(-0.705f, 0.065f, -0.243f);
            case 1404:
                return new Vector3(-0.659f, -0.075f, 0.132f);
            case 1405:
                return new Vector3(-0.765f, -0.085f, 0.116f);
            case 1406:
                return new Vector3(-0.624f, 0.060f, -0.077f);
            case 1407:
                return new Vector3(-0.662f, -0.024999f, -0.077f);
            case 1408:
                return new Vector3(-0.586f, -0.075f, -0.021f);
            case 1409:
                return new Vector3(-0.586f, -0.075f, -0.021f);
            case 1410:
                return new Vector3(-0.586f, -0.075f, -0.021f);
            case 1411:
                return new Vector3(-0.586f, -0.075f, -0.021f);
            case 1412:
                return new Vector3(-0.586f, -0.075f, -0.021f);
            case 1413:
                return new Vector3(-0.631f, 0, -0.006f);
            case 1414:
                return new Vector3(0, -0.075f, 0);
            //1600-1603
            case 1600:
                return new Vector3(-0.618f, -0.062f, -0.161f);
            case 1601:
                return new Vector3(0, -0.087f, 0);
            case 1602:
                return new Vector3(0, -0.087f, 0);
            case 1603:
                return new Vector3(0, -0.087f, 0);
            default:
                return new Vector3(-0.5477085f, 0.4057842f, -0.597762f);
        }
    }

    //GetWeaponRotation
    public Quaternion GetWeaponRotation(int idObjeto)
    {
        // Euler angles for each weapon. Angles beyond a full turn reduce as usual, so 1407's y of
        // -377.365 is the same turn as -17.365. 1412 differs from 1408–1411 only in y (76.735
        // against 68.895). The default matches 1400 and 1414.
        switch (idObjeto)
        {
            //1001-1414
            case 1001:
                return Quaternion.Euler(-12.586f, 58.722f, -48.619f);
            case 1200:
                return Quaternion.Euler(2.053f, 85.384f, -53.055f);
            case 1201:
                return Quaternion.Euler(31.336f, -16.698f, -2.766f);
            case 1202:
                return Quaternion.Euler(35.944f, -7.549f, -88.030f);
            case 1203:
                return Quaternion.Euler(35.944f, -7.549f, -88.030f);
            case 1204:
                return Quaternion.Euler(1.106f, 78.917f, -50.431f);
            case 1205:
                return Quaternion.Euler(32.618f, -19.795f, -93.564f);
            case 1206:
                return Quaternion.Euler(32.618f, -19.795f, -93.564f);
            case 1207:
                return Quaternion.Euler(1.106f, 78.917f, -50.431f);
            case 1208:
                return Quaternion.Euler(9.201f, 69.081f, -59.038f);
            case 1400:
                return Quaternion.Euler(-60.281f, -6.272f, 0f);
            case 1401:
                return Quaternion.Euler(-2.075f, 90f, 27.4f);
            case 1402:
                return Quaternion.Euler(-60.281f, -6.272f, 180f);
            case 1403:
                return Quaternion.Euler(30.042f, -14.376f, -16.393f);
            case 1404:
                return Quaternion.Euler(-2.848f, -72.071f, -1.435f);
            case 1405:
                return Quaternion.Euler(29.83f, -11.051f, 89.294f);
            case 1406:
                return Quaternion.Euler(-177.422f, 242.865f, -232.795f);
            case 1407:
                return Quaternion.Euler(-149.165f, -377.365f, 13.295f);
            case 1408:
                return Quaternion.Euler(-177.961f, 68.895f, -127.189f);
            case 1409:
                return Quaternion.Euler(-177.961f, 68.895f, -127.189f);
            case 1410:
                return Quaternion.Euler(-177.961f, 68.895f, -127.189f);
            case 1411:
                return Quaternion.Euler(-177.961f, 68.895f, -127.189f);
            case 1412:
                return Quaternion.Euler(-177.961f, 76.735f, -127.189f);
            case 1413:
                return Quaternion.Euler(-31.626f, -192.219f, -83.578f);
            case 1414:
                return Quaternion.Euler(-60.281f, -6.272f, 0f);
            //1600-1603
            case 1600:
                return Quaternion.Euler(-6.013f, -112.196f, 69.552f);
            case 1601:
                return Quaternion.Euler(33.932f, 89.498f, -72.235f);
            case 1602:
                return Quaternion.Euler(33.932f, 89.498f, -72.235f);
            case 1603:
                return Quaternion.Euler(33.932f, 89.498f, -72.235f);
            default:
                return Quaternion.Euler(-60.281f, -6.272f, 0f);
        }
    }

    //GetWeaponRadius
    public float GetWeaponRadius(int idObjeto)
    {
        // A radius for each weapon. 1414 and 1601 to 1603 return 0, and unlisted ids, 1000
        // included, return 0.6.
        switch (idObjeto)
        {
            //1001-1414
            case 1001:
                return 0.7750006f;
            case 1200:
                return 0.6800003f;
            case 1201:
                return 0.68f;
            case 1202:
                return 0.623996f;
            case 1203:
                return 0.623996f;
            case 1204:
                return 0.6710005f;
            case 1205:
                return 0.6910000f;
            case 1206:
                return 0.6910000f;
            case 1207:
                return 0.6710005f;
            case 1208:
                return 0.7349997f;
            case 1400:
                return 0.7200000f;
            case 1401:
                return 0.8569994f;
            case 1402:
                return 0.8479996f;
            case 1403:
                return 0.7800000f;
            case 1404:
                return 0.7910004f;
            case 1405:
                return 0.7210140f;
            case 1406:
                return 0.7009993f;
            case 1407:
                return 0.738994f;
            case 1408:
                return 0.6070004f;
            case 1409:
                return 0.6070004f;
            case 1410:
                return 0.6070004f;
            case 1411:
                return 0.6070004f;
            case 1412:
                return 0.6070004f;
            case 1413:
                return 0.7300000f;
            case 1414:
                return 0;
            //1600-1603
            case 1600:
                return 0.7790003f;
            case 1601:
                return 0;
            case 1602:
                return 0;
            case 1603:
                return 0;
            default:
                return 0.6f;
        }
    }


    //SetComplements sprites
    public Sprite SetComplementSprite(int numSprite)
    {
        // Complement id to icon. 2000 and unlisted ids give complementSprite2000, and 10000 gives
        // randomSprite.
        switch (numSprite)
        {
            //2000 empty
            case 2000:
                return complementSprite2000;
            //AC
            case 2200:
                return complementSprite2200;
            case 2201:
                return complementSprite2201;
            case 2202:
                return complementSprite2202;
            case 2203:
                return complementSprite2203;
            case 2204:
                return complementSprite2204;
            case 2205:
                return complementSprite2205;
            case 2206:
                return complementSprite2206;
            case 2207:
                return complementSprite2207;
            case 2208:
                return complementSprite2208;
            case 2209:
                return complementSprite2209;
            case 2210:
                return complementSprite2210;
            case 2211:
                return complementSprite2211;
            case 2212:
                return complementSprite2212;
            case 2213:
                return complementSprite2213;
            case 2214:
                return complementSprite2214;
            case 2215:
                return complementSprite2215;
            case 2216:
                return complementSprite2216;
            case 2217:
                return complementSprite2217;
            case 2218:
                return complementSprite2218;
            case 2219:
                return complementSprite2219;
            case 2220:
                return complementSprite2220;
            case 2221:
                return complementSprite2221;
            case 2222:
                return complementSprite2222;
            case 2223:
                return complementSprite2223;
            //Events
            case 2400:
                return complementSprite2400;
            case 2401:
                return complementSprite2401;
            case 2402:
                return complementSprite2402;
            case 2403:
                return complementSprite2403;
            case 2404:
                return complementSprite2404;
            case 2405:
                return complementSprite2405;
            case 2406:
                return complementSprite2406;
            //Ahmm
            case 2600:
                return complementSprite2600;
            case 2601:
                return complementSprite2601;
            case 10000:
                return randomSprite;
            default:
                return complementSprite2000;
        }
    }
    //GetComplements
    public GameObject GetComplement(int numComplement)
    {
        // Complement id to prefab. Unlisted ids, 10000 included, give complement2000.
        switch (numComplement)
        {
            //2000 empty
            case 2000:
                return complement2000;
            //AC
            case 2200:
                return complement2200;
            case 2201:
                return complement2201;
            case 2202:
                return complement2202;
            case 2203:
                return complement2203;
            case 2204:
                return complement2204;
            case 2205:
                return complement2205;
            case 2206:
                return complement2206;
            case 2207:
                return complement2207;
            case 2208:
                return complement2208;
            case 2209:
                return complement2209;
            case 2210:
                return complement2210;
            case 2211:
                return complement2211;
            case 2212:
                return complement2212;
            case 2213:
                return complement2213;
            case 2214:
                return complement2214;
            case 2215:
                return complement2215;
            case 2216:
                return complement2216;
            case 2217:
                return complement2217;
            case 2218:
                return complement2218;
            case 2219:
                return complement2219;
            case 2220:
                return complement2220;
            case 2221:
                return complement2221;
            case 2222:
                return complement2222;
            case 2223:
                return complement2223;
            //Event
            case 2400:
                return complement2400;
            case 2401:
                return complement2401;
            case 2402:
                return complement2402;
            case 2403:
                return complement2403;
            case 2404:
                return complement2404;
            case 2405:
                return complement2405;
            case 2406:
                return complement2406;
            //Ahmm
            case 2600:
                return complement2600;
            case 2601:
                return complement2601;
            default:
                return complement2000;
        }
    }
    //GetComplementPosition
    public Vector3 GetComplementPosition(int idObjeto)
    {
        // Offset for each complement, shared within groups: 2201 to 2207, 2209 to 2216, and 2218
        // to 2223. 2000 has no case and takes the default, which is the same vector as 2400's.
        switch (idObjeto)
        {
            //2200-2223
            case 2200:
                return new Vector3(-0.006f, 0.696f, 0.005f);
            case 2201:
                return new Vector3(0, 0.463f, 0.01f);
            case 2202:
                return new Vector3(0, 0.463f, 0.01f);
            case 2203:
                return new Vector3(0, 0.463f, 0.01f);
            case 2204:
                return new Vector3(0, 0.463f, 0.01f);
            case 2205:
                return new Vector3(0, 0.463f, 0.01f);
            case 2206:
                return new Vector3(0, 0.463f, 0.01f);
            case 2207:
                return new Vector3(0, 0.463f, 0.01f);
            case 2208:
                return new Vector3(0.01f, 0.786f, 0.01f);
            case 2209:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2210:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2211:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2212:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2213:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2214:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2215:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2216:
                return new Vector3(0.016f, 0.61f, -0.004f);
            case 2217:
                return new Vector3(0, 0.63f, -0.028f);
            case 2218:
                return new Vector3(0, 0.478f, 0f);
            case 2219:
                return new Vector3(0, 0.478f, 0f);
            case 2220:
                return new Vector3(0, 0.478f, 0f);
            case 2221:
                return new Vector3(0, 0.478f, 0f);
            case 2222:
                return new Vector3(0, 0.478f, 0f);
            case 2223:
                return new Vector3(0, 0.478f, 0f);
            //2400-2406
            case 2400:
                return new Vector3(0, 0.638f, 0.09f);
            case 2401:
                return new Vector3(-0.015f, 0.622f, 0.008f);
            case 2402:
                return new Vector3(0, 0.638f, 0.005f);
            case 2403:
                return new Vector3(0, 0.783f, -0.059f);
            case 2404:
                return new Vector3(0.002f, 0.55f, -0.002f);
            case 2405:
                return new Vector3(-0.043f, 0.892f, 0.049f);
            case 2406:
                return new Vector3(0, 0.663f, 0f);
            //2600-2601
            case 2600:
                return new Vector3(0, -0.719f, 0);
            case 2601:
                return new Vector3(0, 0.599f, 0);
            default:
                return new Vector3(0, 0.638f, 0.09f);
        }
    }
    //GetComplementRotation
    public Quaternion GetComplementRotation(int idObjeto)
    {
        // Euler angles for each complement. 2201 to 2207 share one tilt, and most others turn half
        // a circle about y (180, -180 or -540). Values past a full turn reduce: 2401's 364.635
        // equals 4.635. Unlisted ids, 2000 included, get the same default as GetWeaponRotation.
        switch (idObjeto)
        {
            //AC
            case 2200:
                return Quaternion.Euler(0, 0, 0);
            case 2201:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2202:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2203:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2204:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2205:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2206:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2207:
                return Quaternion.Euler(75.529f, -1.585f, -309.159f);
            case 2208:
                return Quaternion.Euler(0, 180, 0);
            case 2209:
                return Quaternion.Euler(0, 180, 0);
            case 2210:
                return Quaternion.Euler(0, 180, 0);
            case 2211:
                return Quaternion.Euler(0, 180, 0);
            case 2212:
                return Quaternion.Euler(0, 180, 0);
            case 2213:
                return Quaternion.Euler(0, 180, 0);
            case 2214:
                return Quaternion.Euler(0, 180, 0);
            case 2215:
                return Quaternion.Euler(0, 180, 0);
            case 2216:
                return Quaternion.Euler(0, 180, 0);
            case 2217:
                return Quaternion.Euler(0, -180, 0);
            case 2218:
                return Quaternion.Euler(0, 180, 0);
            case 2219:
                return Quaternion.Euler(0, 180, 0);
            case 2220:
                return Quaternion.Euler(0, 180, 0);
            case 2221:
                return Quaternion.Euler(0, 180, 0);
            case 2222:
                return Quaternion.Euler(0, 180, 0);
            case 2223:
                return Quaternion.Euler(0, 180, 0);
            //2400-2406
            case 2400:
                return Quaternion.Euler(0, 180, 0);
            case 2401:
                return Quaternion.Euler(0, 364.635f, 0);
            case 2402:
                return Quaternion.Euler(0, 180, 0);
            case 2403:
                return Quaternion.Euler(0, -180, 0);
            case 2404:
                return Quaternion.Euler(0, -540, 0);
            case 2405:
                return Quaternion.Euler(29.003f, 28.400f, -125.720f);
            case 2406:
                return Quaternion.Euler(0, 0, 0);
            //2600-2601
            case 2600:
                return Quaternion.Euler(0, 0, 0);
            case 2601:
                return Quaternion.Euler(0, 0, 0);
            default:
                return Quaternion.Euler(-60.281f, -6.272f, 0);
        }
    }


    //SetTrail sprites
    public Sprite SetTrailSprite(int numSprite)
    {
        // Trail id to icon. 10000 gives randomSprite, while 3000 and any unlisted id give
        // trailVacioSprite.
        switch (numSprite)
        {
            //All
            case 3200:
                return trailSprite3200;
            case 3201:
                return trailSprite3201;
            case 3202:
                return trailSprite3202;
            case 3203:
                return trailSprite3203;
            case 3204:
                return trailSprite3204;
            case 3205:
                return trailSprite3205;
            case 3206:
                return trailSprite3206;
            case 3207:
                return trailSprite3207;
            case 3208:
                return trailSprite3208;
            case 3209:
                return trailSprite3209;
            case 3210:
                return trailSprite3210;
            case 3211:
                return trailSprite3211;
            case 3212:
                return trailSprite3212;
            case 3213:
                return trailSprite3213;
            case 3214:
                return trailSprite3214;
            case 3215:
                return trailSprite3215;
            case 3216:
                return trailSprite3216;

            //Energy
            case 3400:
                return trailSprite3400;
            case 3401:
                return trailSprite3401;
            case 3402:
                return trailSprite3402;
            case 3403:
                return trailSprite3403;
            case 3404:
                return trailSprite3404;
            case 3405:
                return trailSprite3405;
            case 3406:
                return trailSprite3406;
            case 3407:
                return trailSprite3407;
            case 3408:
                return trailSprite3408;
            case 3409:
                return trailSprite3409;
            case 3410:
                return trailSprite3410;
            case 3411:
                return trailSprite3411;
            case 3412:
                return trailSprite3412;
            case 3413:
                return trailSprite3413;
            case 3414:
                return trailSprite3414;
            case 3415:
                return trailSprite3415;
            case 3416:
                return trailSprite3416;
            case 3417:
                return trailSprite3417;
            case 3418:
                return trailSprite3418;
            case 3419:
                return trailSprite3419;
            case 3420:
                return trailSprite3420;
            //Ahmmm
            case 3600:
                return trailSprite3600;
            case 3601:
                return trailSprite3601;
            case 3602:
                return trailSprite3602;
            case 3603:
                return trailSprite3603;
            case 3604:
                return trailSprite3604;
            case 3605:
                return trailSprite3605;
            case 3606:
                return trailSprite3606;
            case 3607:
                return trailSprite3607;
            case 3608:
                return trailSprite3608;
            case 3609:
                return trailSprite3609;
            case 10000:
                return randomSprite;
            //Especiales
            default:
                return trailVacioSprite;
        }
    }
    //GetTrails
    public GameObject GetTrail(int trailName)
    {
        // Trail id to prefab. Unlisted ids, 3000 and 10000 included, give trail3000.
        switch (trailName)
        {
            //All
            case 3200:
                return trail3200;
            case 3201:
                return trail3201;
            case 3202:
                return trail3202;
            case 3203:
                return trail3203;
            case 3204:
                return trail3204;
            case 3205:
                return trail3205;
            case 3206:
                return trail3206;
            case 3207:
                return trail3207;
            case 3208:
                return trail3208;
            case 3209:
                return trail3209;
            case 3210:
                return trail3210;
            case 3211:
                return trail3211;
            case 3212:
                return trail3212;
            case 3213:
                return trail3213;
            case 3214:
                return trail3214;
            case 3215:
                return trail3215;
            case 3216:
                return trail3216;
            //Energy
            case 3400:
                return trail3400;
            case 3401:
                return trail3401;
            case 3402:
                return trail3402;
            case 3403:
                return trail3403;
            case 3404:
                return trail3404;
            case 3405:
                return trail3405;
            case 3406:
                return trail3406;
            case 3407:
                return trail3407;
            case 3408:
                return trail3408;
            case 3409:
                return trail3409;
            case 3410:
                return trail3410;
            case 3411:
                return trail3411;
            case 3412:
                return trail3412;
            case 3413:
                return trail3413;
            case 3414:
                return trail3414;
            case 3415:
                return trail3415;
            case 3416:
                return trail3416;
            case 3417:
                return trail3417;
            case 3418:
                return trail3418;
            case 3419:
                return trail3419;
            case 3420:
                return trail3420;
            //Ahmmmm
            case 3600:
                return trail3600;
            case 3601:
                return trail3601;
            case 3602:
                return trail3602;
            case 3603:
                return trail3603;
            case 3604:
                return trail3604;
            case 3605:
                return trail3605;
            case 3606:
                return trail3606;
            case 3607:
                return trail3607;
            case 3608:
                return trail3608;
            case 3609:
                return trail3609;
            default:
                return trail3000;

        }
    }

    //GetTrailPosition
    public Vector3 GetTrailPosition(int idObjeto)
    {
        // Every trail id gets the zero vector.
        switch (idObjeto)
        {
            default:
                return new Vector3(0, 0, 0);
        }
    }
    //COINSNEEDED
    public int CoinsNeeded(int idObjeto)
    {
        // An offer price takes precedence over the list price. Example: 1409 is listed at 250, but
        // if it is offered at 200 this returns 200. An id not on offer returns ListPrice.
        if (IsItemInOffer(idObjeto))
        {
            return GetOfferPrice(idObjeto);
        }
        return ListPrice(idObjeto);
    }

    //Shop price without offers, the master charges by it too
    public static int ListPrice(int idObjeto)
    {
        // Unlisted ids return 999999, so the coin check refuses them at any smaller balance. Every
        // id handed out by GetBallPassItemForLevel is listed at 0, as are the starter skins 1 to
        // 10 and the default slots 1000, 2000 and 3000.
        switch (idObjeto)
        {
            //9999 BallPass
            case 9999:
                return 800;
            //1-10 empty
            case 1: case 2: case 3: case 4: case 5: case 6: case 7: case 8: case 9: case 10:
                return 0;
            //11-16 basics
            case 11: case 12: case 13: case 14: case 15: case 16:
                return 100;
            //200-214 looney tunes
            case 200: case 201: case 202: case 203: case 204: case 205: case 206: case 207: case 208: case 209: case 210: case 211: case 212: case 213: case 214:
                return 200;
            case 215: case 216:
                // The literal 00 is 0, so 215 and 216 are free at list price.
                return 00;
            //400 Sport
            case 400: case 401: case 402: case 403: case 404: case 405: case 406: case 407: case 408: case 409: case 411: case 412: case 413: case 414: case 415:
                return 350;
            case 410: case 416: case 417:
                return 0;
            //600 Special
            case 600: case 601: case 602: case 603:
                return 500;
            case 604:
                return 0;
            //weapon1000
            case 1000: case 1001:
                return 0;
            //1200 Kitchen
            case 1200: case 1201: case 1202: case 1203: case 1204: case 1205: case 1206: case 1207: case 1208:
                return 150;
            //1400 Deportivo
            case 1400: case 1401: case 1403: case 1405: case 1407: case 1408: case 1409: case 1410: case 1411: case 1412: case 1413: case 1414:
                return 250;
            case 1402:case 1404:case 1406:
                return 0;
            //1600 Xmas
            case 1600: case 1601:
                return 0;
            case 1602: case 1603:
                return 350;
            //2000
            case 2000:
                return 0;
            //AC
            case 2200: case 2201: case 2202: case 2203: case 2204: case 2205: case 2206: case 2207: case 2208: case 2209: case 2210: case 2211: case 2212: case 2213: case 2214:
            case 2215:
            case 2216:
                return 100;
            case 2217:
                return 0;
            case 2218:
            case 2219:
            case 2220:
            case 2221:
            case 2222:
            case 2223:
                return 100;
            //Event
            case 2400:
            case 2401:
            case 2402:
            case 2403:
            case 2404:
                return 200;
            case 2405:
                return 0;
            case 2406:
                return 200;
            //Ahmmm
            case 2600:
            case 2601:
                return 0;
            //3000 EMPTY
            case 3000:
                return 0;
            //Colors
            case 3200: case 3201: case 3202: case 3203: case 3204: case 3205: case 3206: case 3207: case 3208: case 3209: case 3210: case 3211: case 3212: case 3213: case 3216:
                return 100;
            case 3214:
            case 3215:
                return 0;
            //Energy
            case 3400: case 3401: case 3402: case 3403:
                return 200;
            case 3405: case 3406: case 3407:
                return 200;
            case 3404:
                return 0;
            case 3409: case 3410: case 3411: case 3412: case 3413: case 3414:
                return 200;
            case 3408:
                return 0;
            case 3415:
                return 0;
            case 3416: case 3417: case 3418: case 3419:
                return 200;
            case 3420:
                return 0;
            //Ahmmmm
            case 3600:
                return 300;
            case 3601:
                return 0;
            case 3602: case 3603: case 3604: case 3605: case 3606: case 3607:
                return 300;
            case 3608: case 3609:
                return 0;

            //FALTA CONSIGUIDO
            default:
                return 999999;
        }
    }
    //GetButtonDB
    public GameObject GetButtonDB(int buttonDb)
    {
        // Returns the shop button for an id that has one and null otherwise. The greying and offer
        // code relies on that null to skip an id. Apart from 1001, none of the ball pass reward
        // ids has a button here, so those rewards get no greyed tile.
        switch (buttonDb)
        {
            //11-16
            case 11:
                return buttonDb11;
            case 12:
                return buttonDb12;
            case 13:
                return buttonDb13;
            case 14:
                return buttonDb14;
            case 15:
                return buttonDb15;
            case 16:
                return buttonDb16;
            //200-214
            case 200:
                return buttonDb200;
            case 201:
                return buttonDb201;
            case 202:
                return buttonDb202;
            case 203:
                return buttonDb203;
            case 204:
                return buttonDb204;
            case 205:
                return buttonDb205;
            case 206:
                return buttonDb206;
            case 207:
                return buttonDb207;
            case 208:
                return buttonDb208;
            case 209:
                return buttonDb209;
            case 210:
                return buttonDb210;
            case 211:
                return buttonDb211;
            case 212:
                return buttonDb212;
            case 213:
                return buttonDb213;
            case 214:
                return buttonDb214;
            //400-415
            case 400:
                return buttonDb400;
            case 401:
                return buttonDb401;
            case 402:
                return buttonDb402;
            case 403:
                return buttonDb403;
            case 404:
                return buttonDb404;
            case 405:
                return buttonDb405;
            case 406:
                return buttonDb406;
            case 407:
                return buttonDb407;
            case 408:
                return buttonDb408;
            case 409:
                return buttonDb409;
            case 411:
                return buttonDb411;
            case 412:
                return buttonDb412;
            case 413:
                return buttonDb413;
            case 414:
                return buttonDb414;
            case 415:
                return buttonDb415;
            //600-603
            case 600:
                return buttonDb600;
            case 601:
                return buttonDb601;
            case 602:
                return buttonDb602;
            case 603:
                return buttonDb603;
            //1000
            case 1001:
                return buttonDb1001;
            //1200-1208
            case 1200:
                return buttonDb1200;
            case 1201:
                return buttonDb1201;
            case 1202:
                return buttonDb1202;
            case 1203:
                return buttonDb1203;
            case 1204:
                return buttonDb1204;
            case 1205:
                return buttonDb1205;
            case 1206:
                return buttonDb1206;
            case 1207:
                return buttonDb1207;
            case 1208:
                return buttonDb1208;
            //1400-1414
            case 1400:
                return buttonDb1400;
            case 1401:
                return buttonDb1401;
            case 1403:
                return buttonDb1403;
            case 1405:
                return buttonDb1405;
            case 1407:
                return buttonDb1407;
            case 1408:
                return buttonDb1408;
            case 1409:
                return buttonDb1409;
            case 1410:
                return buttonDb1410;
            case 1411:
                return buttonDb1411;
            case 1412:
                return buttonDb1412;
            case 1413:
                return buttonDb1413;
            case 1414:
                return buttonDb1414;
            //1600
            case 1602:
                return buttonDb1602;
            case 1603:
                return buttonDb1603;
            //2200
            case 2200:
                return buttonDb2200;
            case 2201:
                return buttonDb2201;
            case 2202:
                return buttonDb2202;
            case 2203:
                return buttonDb2203;
            case 2204:
                return buttonDb2204;
            case 2205:
                return buttonDb2205;
            case 2206:
                return buttonDb2206;
            case 2207:
                return buttonDb2207;
            case 2208:
                return buttonDb2208;
            case 2209:
                return buttonDb2209;
            case 2210:
                return buttonDb2210;
            case 2211:
                return buttonDb2211;
            case 2212:
                return buttonDb2212;
            case 2213:
                return buttonDb2213;
            case 2214:
                return buttonDb2214;
            case 2215:
                return buttonDb2215;
            case 2216:
              return buttonDb2216;
            case 2218:
                return buttonDb2218;
            case 2219:
                return buttonDb2219;
            case 2220:
                return buttonDb2220;
            case 2221:
                return buttonDb2221;
            case 2222:
                return buttonDb2222;
            case 2223:
                return buttonDb2223;
            //2400
            case 2400:
                return buttonDb2400;
            case 2401:
                return buttonDb2401;
            case 2402:
                return buttonDb2402;
            case 2403:
                return buttonDb2403;
            case 2404:
                return buttonDb2404;
            case 2406:
                return buttonDb2406;
            //3200
            case 3200:
                return buttonDb3200;
            case 3201:
                return buttonDb3201;
            case 3202:
                return buttonDb3202;
            case 3203:
                return buttonDb3203;
            case 3204:
                return buttonDb3204;
            case 3205:
                return buttonDb3205;
            case 3206:
                return buttonDb3206;
            case 3207:
                return buttonDb3207;
            case 3208:
                return buttonDb3208;
            case 3209:
                return buttonDb3209;
            case 3210:
                return buttonDb3210;
            case 3211:
                return buttonDb3211;
            case 3212:
                return buttonDb3212;
            case 3213:
                return buttonDb3213;
            case 3216:
                return buttonDb3216;
            //3400
            case 3400:
                return buttonDb3400;
            case 3401:
                return buttonDb3401;
            case 3402:
                return buttonDb3402;
            case 3403:
                return buttonDb3403;
            case 3405:
                return buttonDb3405;
            case 3406:
                return buttonDb3406;
            case 3407:
                return buttonDb3407;
            case 3409:
                return buttonDb3409;
            case 3410:
                return buttonDb3410;
            case 3411:
                return buttonDb3411;
            case 3412:
                return buttonDb3412;
            case 3413:
                return buttonDb3413;
            case 3414:
                return buttonDb3414;
            case 3416:
                return buttonDb3416;
            case 3417:
                return buttonDb3417;
            case 3418:
                return buttonDb3418;
            case 3419:
                return buttonDb3419;
            case 3600:
                return buttonDb3600;
            case 3602:
                return buttonDb3602;
            case 3603:
                return buttonDb3603;
            case 3604:
                return buttonDb3604;
            case 3605:
                return buttonDb3605;
            case 3606:
                return buttonDb3606;
            case 3607:
                return buttonDb3607;
            default:
                return null;
        }
    }
    //GetChangeSizePosition
    public float GetChangeSizePosition(int idObjeto, int small1Big2)
    {
        // Returns an adjustment for the small case (small1Big2 == 1) or the big case; any other
        // value counts as big. 2201 to 2207 give -0.1 or 0.2, 2600 goes the other way with 0.19 or
        // -0.3, and all other ids give -0.1 or 0.5.
        switch (idObjeto)
        {
            //2200-2223
            case 2201:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2202:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2203:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2204:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2205:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2206:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2207:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.2f;
            case 2600:
                if (small1Big2 == 1)
                {
                    return 0.19f;
                }
                return -0.3f;
            default:
                if (small1Big2 == 1)
                {
                    return -0.1f;
                }
                return 0.5f;
        }
    }

    //GREY PANEL
    public void BoughtObjectsGreyPanel()
    {
        // For each owned id that has a shop button whose third child is not tagged GreyPanel, the
        // code adds a PanelComprado copy as the last child, destroys the third child and removes
        // the Button component so the tile no longer responds. Destroy takes effect at the end of
        // the frame, so GetChild(2) still refers to the old child when it is destroyed. The tag
        // test skips tiles already marked.
        foreach (int numSkin in skinsArray)
        {
            GameObject buttonDb = GetButtonDB(numSkin);
            if (buttonDb)
            {
                if (buttonDb.transform.GetChild(2).gameObject.tag != "GreyPanel")
                {
                    Instantiate(PanelComprado, buttonDb.transform);
                    Destroy(buttonDb.transform.GetChild(2).transform.gameObject);
                    Destroy(buttonDb.GetComponent<Button>());
                }
            }
        }
        // Same pass for weapons. The fixed 1000 and 10000 entries have no button and are skipped.
        foreach (int numSkin in weaponsArray)
        {
            GameObject buttonDb = GetButtonDB(numSkin);
            if (buttonDb)
            {
                if (buttonDb.transform.GetChild(2).gameObject.tag != "GreyPanel")
                {
                    Instantiate(PanelComprado, buttonDb.transform);
                    Destroy(buttonDb.transform.GetChild(2).transform.gameObject);
                    Destroy(buttonDb.GetComponent<Button>());
                }
            }
        }
        // Same pass for complements, whose fixed 2000 and 10000 entries have no button.
        foreach (int numSkin in complementsArray)
        {
            GameObject buttonDb = GetButtonDB(numSkin);
            if (buttonDb)
            {
                if (buttonDb.transform.GetChild(2).gameObject.tag != "GreyPanel")
                {
                    Instantiate(PanelComprado, buttonDb.transform);
                    Destroy(buttonDb.transform.GetChild(2).transform.gameObject);
                    Destroy(buttonDb.GetComponent<Button>());
                }
            }
        }
        // Same pass for trails, whose fixed 3000 and 10000 entries have no button.
        foreach (int numSkin in trailsArray)
        {
            GameObject buttonDb = GetButtonDB(numSkin);
            if (buttonDb)
            {
                if (buttonDb.transform.GetChild(2).gameObject.tag != "GreyPanel")
                {
                    Instantiate(PanelComprado, buttonDb.transform);
                    Destroy(buttonDb.transform.GetChild(2).transform.gameObject);
                    Destroy(buttonDb.GetComponent<Button>());
                }
            }
        }
    }
    public void Offers()
    {
        // Rebuilds the offer strip. Copies from the previous call are destroyed first, then each
        // offered id with a shop button is cloned into the next slot. The slot counter advances
        // for every offered id that has a button, owned or not, so an owned offer leaves its slot
        // empty; ids without a button use no slot.
        int i = 0;
        offerButtons.ForEach(offerButton => Destroy(offerButton));
        offerButtons.Clear();

        foreach (int numSkin in offersItemsArray)
        {
            GameObject buttonDb = GetButtonDB(numSkin);
            if (buttonDb)
            {
                if (buttonDb.transform.GetChild(2).gameObject.tag != "GreyPanel")
                {
                    // The offer price is written into the original button's price text before
                    // cloning, so both the shop tile and the clone show it.
                    buttonDb.transform.GetChild(2).GetChild(0).GetComponent<Text>().text = GetOfferPrice(numSkin).ToString();
                    // The clone is placed at the world position of slot child i, parented to
                    // offersContent and then scaled to 1.3.
                    GameObject offerButton = Instantiate(buttonDb, offersContent.transform.GetChild(i).transform.position, Quaternion.identity, offersContent.transform);
                    offerButton.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                    offerButtons.Add(offerButton);
                }
                i++;
            }
        }
    }


    //GiveBallPassItems
    public void GetAllBallPassItems(int levelP)
    {
        // Grants the rewards of levels 1 through levelP, capped at BallPass.MaxLevel; a levelP
        // below 1 grants nothing. Ids already owned are skipped inside GetBallPassItems.
        for (int i = 1; i <= levelP; i++)
        {
            if (i <= BallPass.MaxLevel)
            {
                GetBallPassItemForLevel(i);
            }
        }
    }
    public void GetAllCoinsBattlePassBuyed(int levelP)
    {
        // Pays coins by level band through BuyCoins, so each payout is both sent and credited
        // locally. Levels 1 and below pay nothing and 2–4 pay 200. Each further band of three
        // levels adds 100 (5–7 pay 300, 8–10 pay 400, up to 26–28 paying 1000), and 29 and above
        // pay 1100. Example: levelP 12 falls in 11–13 and pays 500.
        if (levelP <= 1)
        {
        }
        else if (levelP < 2)
        {
            BuyCoins(100);
        }
        else if (levelP < 5)
        {
            BuyCoins(200);
        }
        else if (levelP < 8)
        {
            BuyCoins(300);
        }
        else if (levelP < 11)
        {
            BuyCoins(400);
        }
        else if (levelP < 14)
        {
            BuyCoins(500);
        }
        else if (levelP < 17)
        {
            BuyCoins(600);
        }
        else if (levelP < 20)
        {
            BuyCoins(700);
        }
        else if (levelP < 23)
        {
            BuyCoins(800);
        }
        else if (levelP < 26)
        {
            BuyCoins(900);
        }
        else if (levelP < 29)
        {
            BuyCoins(1000);
        }
        else
        {
            BuyCoins(1100);
        }
    }
    public void GetBallPassItemForLevel(int level)
    {
        // Reward table by level. Levels 5 (weapon 1001) and 15 (skin 215) give an item to
        // everyone; the other rewards need GetBallPass() == 1. Level 1 gives four items, one per
        // category. Levels 2, 8, 11, 14, 17, 20, 23, 26 and 29, and any level outside 1 to 30,
        // give nothing here.
        switch (level)
        {
            //600
            case 1:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(604);
                    GetBallPassItems(1600);
                    GetBallPassItems(2601);
                    GetBallPassItems(3608);
                }
                break;
            case 2:
                break;
            //3404
            case 3:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3404);
                }
                break;
            //1402
            case 4:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(1402);
                }
                break;
            //1001
            case 5:
                GetBallPassItems(1001);
                break;
            //417
            case 6:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(417);
                }
                break;
            //2217
            case 7:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(2217);
                }
                break;
            case 8:
                break;
            //1404
            case 9:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(1404);
                }
                break;
            //3609
            case 10:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3609);
                }
                break;
            case 11:
                break;
            //1601
            case 12:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(1601);
                }
                break;
            //216
            case 13:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(216);
                }
                break;
            case 14:
                break;
            //215-3214
            case 15:
                // Skin 215 goes to everyone; only trail 3214 needs the pass.
                GetBallPassItems(215);
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3214);
                }
                break;
            //3215
            case 16:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3215);
                }
                break;
            case 17:
                break;
            //1406
            case 18:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(1406);
                }
                break;
            //3415
            case 19:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3415);
                }
                break;
            case 20:
                break;
            //410
            case 21:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(410);
                }
                break;
            //416
            case 22:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(416);
                }
                break;
            case 23:
                break;
            //2405
            case 24:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(2405);
                }
                break;
            //3420
            case 25:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3420);
                }
                break;
            case 26:
                break;
            //3408
            case 27:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3408);
                }
                break;
            //2600
            case 28:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(2600);
                }
                break;
            case 29:
                break;
            //3601
            case 30:
                if (GetBallPass() == 1)
                {
                    GetBallPassItems(3601);
                }
                break;
        }
    }

    #region GetArrays
    /// <summary>
    /// These getters return the current list objects. A later refresh replaces them, so a kept
    /// reference shows the state from the refresh it came from.
    /// </summary>
    public List<int> SkinsArray()
    {
        return skinsArray;
    }
    public List<int> WeaponsArray()
    {
        return weaponsArray;
    }
    public List<int> ComplementsArray()
    {
        return complementsArray;
    }
    public List<int> TrailsArray()
    {
        return trailsArray;
    }
    /// <summary>
    /// Starts at 0. BuyBallPass sets it to 1 on success, and the next refresh overwrites it with
    /// reply position 2.
    /// </summary>
    public static int GetBallPass()
    {
        return ballPass;
    }

    #endregion
}
