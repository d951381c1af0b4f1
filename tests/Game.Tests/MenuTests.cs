/*
 * Tests the main menu's shop, offers, coin buying, ads, ball pass, inventory, achievements and
 * panels. Each test first calls World.Menu to get a signed-in user on the main menu, with the
 * given coin count where one is passed. It then calls the same script methods the buttons call and
 * checks the UI against the values held on the master. Stored reads those values, and World.Settle
 * is called before it so the master has caught up with purchases the UI already shows.
 */
using System.Collections.Generic;
using MasterServerKit;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The main menu's jobs, through its scripts as the MainMenu scene joins them, against a
/// master server in the test process.</summary>
public class MenuTests
{
    static ItemsDb Items { get { return ItemsDb.instance; } }

    /// <summary>
    /// Reads the user's stored int properties through DatabaseTests.Call; the tests treat element 0
    /// as the coin balance, which they compare with Coins.
    /// </summary>
    static int[] Stored(string user)
    {
        return DatabaseTests.Call<int[]>((ok, error) => DatabaseService.GetAllIntProperty(user, ok, error)).value;
    }

    /// <summary>A bought entry of the shop carries the grey "bought" panel.</summary>
    static bool ShownBought(GameObject button)
    {
        // Looks at direct children only, so a grey panel nested deeper is not found.
        foreach (Transform child in button.transform)
            if (child.gameObject.tag == "GreyPanel")
                return true;
        return false;
    }

    static int Coins()
    {
        // Parses the coin label, so non-numeric text throws FormatException.
        return int.Parse(Items.coinsText.text);
    }

    [Fact]
    public void TheProfileShowsWhatTheMasterHolds()
    {
        // The coin count passed to World.Menu is the balance the profile is expected to show.
        string user = World.Menu(30);

        Assert.Equal(user, Items.usernameText.text);
        Assert.Equal(30, Coins());
        Assert.Equal(1, BallPass.instance.level);
        // The new user's equipped ids for skin, weapon, complement and trail, in that order.
        Assert.Equal(new[] { 1, 1000, 2000, 3000 }, new[] { SkinsInventory.idInstancedSkin, WeaponsInventory.idInstancedWeapon, ComplementsInventory.idInstancedComplement, TrailsInventory.idInstancedTrail });
        Assert.Equal(new List<int> { 10000, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 }, SkinsInventory.itemList);
        Assert.Equal(new List<int> { 1000, 10000 }, WeaponsInventory.itemList);
    }

    [Fact]
    public void TheItemListSplitsByIdRange()
    {
        World.Menu();
        // Twenty-seven values: the first 21 slots, then six item ids from slot 21; slot 0 is what
        // the coins label shows.
        int[] values = new int[21 + 6];
        values[0] = 7;
        values[3] = 1;
        // Traced split: 999 and 12 join the skins (in the order 999, 12), 1200 the weapons, 2201
        // the complements and 3200 the trails, while 4000 lands in none; each list keeps its
        // default entries first.
        new[] { 3200, 12, 2201, 1200, 999, 4000 }.CopyTo(values, 21);

        Items.SetItemsDisplay(values);

        Assert.Equal("7", Items.coinsText.text);
        Assert.Equal(new List<int> { 10000, 999, 12 }, SkinsInventory.itemList);
        Assert.Equal(new List<int> { 1000, 10000, 1200 }, WeaponsInventory.itemList);
        Assert.Equal(new List<int> { 2000, 10000, 2201 }, ComplementsInventory.itemList);
        Assert.Equal(new List<int> { 3000, 10000, 3200 }, TrailsInventory.itemList);
    }

    [Fact]
    public void AnItemIsBoughtWithCoinsAndRefusedWithTooFew()
    {
        string user = World.Menu(150);

        // Item 200 costs more than the 150 coins held, so the buy-coins-or-watch-video panel opens
        // instead.
        Items.BuyAreYouSure(200);
        Items.YesBuyItem();
        Assert.True(Items.buySumosOrWatchVideoPanel.activeSelf);

        Items.BuyAreYouSure(11);
        Items.YesBuyItem();
        World.Until(() => SkinsInventory.itemList.Contains(11));
        World.Settle();
        // 150 - 50 = 100, so item 11 costs 100 here.
        Assert.Equal(50, Coins());
        Assert.Equal(50, Stored(user)[0]);
        Assert.True(ShownBought(Items.buttonDb11));
    }

    [Fact]
    public void APackIsSoldWithItsDiscountAndThenShownBought()
    {
        // 575 coins: 200 goes on item 211 and the 375 shown on the first pack takes the rest, so
        // the stored balance ends at 0.
        string user = World.Menu(200 + 375);
        Items.BuyAreYouSure(211);
        Items.YesBuyItem();
        World.Until(() => SkinsInventory.itemList.Contains(211));
        Assert.Equal("375", Items.pack1Button.transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("900", Items.pack2Button.transform.GetChild(1).GetComponent<Text>().text);

        ShopController.instance.BuyPack1();
        Items.YesBuyPack();
        // Item 214 arriving in the list marks the pack as delivered.
        World.Until(() => SkinsInventory.itemList.Contains(214));
        World.Settle();

        Assert.Equal(0, Stored(user)[0]);
        Assert.True(ShownBought(Items.pack1Button));
    }

    [Fact]
    public void AnOfferIsShownAndSoldAtItsPrice()
    {
        // DoNotVerify returns the application data path even if the folder does not exist yet.
        string file = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.DoNotVerify) + "/database.s3db";
        // Every statement gets $item = 16 and $price = 40, so both the insert and the delete act
        // on the offer for item 16.
        void Sql(string sql)
        {
            using (SqliteConnection db = new SqliteConnection("Data Source=" + file))
            {
                db.Open();
                SqliteCommand command = db.CreateCommand();
                command.CommandText = sql;
                command.Parameters.AddWithValue("$item", 16);
                command.Parameters.AddWithValue("$price", 40);
                command.ExecuteNonQuery();
            }
        }
        World.Menu();
        // The offer row is written between the two World.Menu calls, and the checks follow the
        // second one.
        Sql("INSERT OR REPLACE INTO offers (item, price) VALUES ($item, $price)");
        // The finally block deletes the row even if an assertion fails, so later tests see no
        // offer.
        try
        {
            string user = World.Menu(60);
            Assert.Equal("40", Items.buttonDb16.transform.GetChild(2).GetChild(0).GetComponent<Text>().text);
            Assert.Equal(40, Items.CoinsNeeded(16));
            // Counts the copies of buttonDb16 in the offers list by the "(Clone)" suffix Unity
            // gives instantiated objects.
            int Shown()
            {
                int copies = 0;
                foreach (Transform child in Items.offersContent.transform)
                    copies += child.name == Items.buttonDb16.name + "(Clone)" ? 1 : 0;
                return copies;
            }
            Assert.Equal(1, Shown());

            Items.BuyAreYouSure(16);
            Items.YesBuyItem();
            World.Until(() => SkinsInventory.itemList.Contains(16));
            // 60 - 40 = 20, so the item was sold at the offer price and not its shop price.
            Assert.Equal(20, Stored(user)[0]);
            // Each listing replaces the offers shown, and a bought one goes.
            Items.ListAllItems();
            World.Settle();
            Assert.Equal(0, Shown());
        }
        finally
        {
            Sql("DELETE FROM offers WHERE item = $item");
        }
    }

    [Fact]
    public void CoinsComeFromTheBuyCoinsButtonButTheStoreChargesNothing()
    {
        string user = World.Menu();

        Object.FindObjectOfType<BuyCoins>().Buy(450);
        // Three and a half simulated seconds pass before the 450 coins are checked on the label.
        World.Run(3.5f);
        Assert.Equal(450, Coins());

        ShopController.instance.OpenBuyCoinsPanel();
        ShopController.instance.Buy1000Sumos();
        World.Settle();
        // Buy1000Sumos left the stored balance at 450.
        Assert.Equal(450, Stored(user)[0]);

        // Completing the 200-coin product through the test store raises the stored balance from
        // 450 to 650.
        Assert.Equal(PurchaseProcessingResult.Complete, Store.CompleteForTest(InAppManager.sumos200Key));
        World.Settle();
        Assert.Equal(650, Stored(user)[0]);
    }

    [Fact]
    public void AdsPayUntilTheCapThenTheNoMoreAdsPanelShows()
    {
        string user = World.Menu();
        // Each ad is settled before the next; after the daily cap the stored coins from ads come
        // to 10.
        for (int i = 0; i < SQLiteProvider.DailyAdsCap; i++)
        {
            Items.WatchVideo();
            World.Settle();
        }
        Assert.False(ShopController.instance.noMoreAdsPanel.activeSelf);
        Assert.Equal(10, Stored(user)[0]);

        Items.WatchVideo();
        World.Until(() => ShopController.instance.noMoreAdsPanel.activeSelf);
        // The ad past the cap opens the no-more-ads panel and adds nothing.
        Assert.Equal(10, Stored(user)[0]);
    }

    [Fact]
    public void TheBallPassAndItsLevelsGiveTheirRewards()
    {
        // 960 coins: the pass costs 800 and leaves the 160 checked below, and two level purchases
        // then use up the 160.
        string user = World.Menu(800 + 160);

        Items.BuyBallPass();
        World.Until(() => ItemsDb.GetBallPass() == 1);
        World.Settle();
        // The pass's rewards must be among the stored values; other stored values may be present
        // too.
        Assert.Subset(new HashSet<int>(Stored(user)), new HashSet<int> { 604, 1600, 2601, 3608 });
        Assert.Equal(160, Coins());
        Assert.Contains(604, SkinsInventory.itemList);

        Items.BuyBallPassLevel();
        World.Until(() => BallPass.instance.level == 2);
        Items.BuyBallPassLevel();
        World.Until(() => BallPass.instance.level == 3);
        World.Settle();
        Assert.Contains(3404, Stored(user));
        Assert.Equal(0, Stored(user)[0]);

        Items.BuyBallPassLevel();
        // With 0 coins a third level purchase opens the no-money panel.
        Assert.True(BallPass.instance.noMoneyForBuyLevelPanel.activeSelf);

        // Bought at level 29, the pass pays the coins of the levels reached too.
        string late = World.Menu(800);
        // Adds XP for 28 levels on top of level 1; paying 800 from 800 coins leaves a stored 1100,
        // which comes from the coin rewards of the levels already reached.
        DatabaseTests.Call<int>((ok, error) => DatabaseService.AddXp(late, 28 * BallPass.XpPerLevel, ok, error));
        World.SignIn(late);
        Items.BuyBallPass();
        World.Until(() => ItemsDb.GetBallPass() == 1);
        World.Settle();
        Assert.Equal(1100, Stored(late)[0]);
    }

    static void Choose(GameObject list, int entry)
    {
        // Clicks the entry-th button under the list's first child, as a tap on that entry would.
        list.transform.GetChild(0).GetChild(entry).GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void TheInventoryChoiceIsPreviewedAndSavedAsDefault()
    {
        string user = World.Menu(100);
        // Item 1001 is bought straight in the database, and signing in again makes the menu load
        // it.
        DatabaseTests.Call<int>((ok, error) => DatabaseService.BuyItem(user, 1001, ok, error));
        World.SignIn(user);
        MenuController.instance.OpenInventory();
        // Falls back to the panel's component when FindObjectOfType returns null.
        SkinsInventory skins = Object.FindObjectOfType<SkinsInventory>() ?? InventoryController.instance.AllMySkinsPanel.GetComponent<SkinsInventory>();
        skins.SetYourSkins();
        InventoryController.instance.OpenAllMySkinsPanel();
        skins.IventorySkins();
        Choose(InventoryController.instance.AllMySkinsPanel, 2);
        InventoryController.instance.CloseAllMySkinsPanel();
        InventoryController.instance.OpenAllMyWeaponsPanel();
        InventoryController.instance.AllMyWeaponsPanel.GetComponent<WeaponsInventory>().InventoryWeapons();
        Choose(InventoryController.instance.AllMyWeaponsPanel, 2);
        InventoryController.instance.CloseAllMyWeaponsPanel();
        InventoryController.instance.AllMyTrailsPanel.GetComponent<TrailsInventory>().InventoryTrails();
        Choose(InventoryController.instance.AllMyTrailsPanel, 1);

        // Skin entry 2, weapon entry 2 and trail entry 1 map to 9, 1001 and 10000.
        Assert.Equal(new[] { 9, 1001, 10000 }, new[] { SkinsInventory.idInstancedSkin, WeaponsInventory.idInstancedWeapon, TrailsInventory.idInstancedTrail });
        Assert.True(SkinsInventory.instantiatedSkin);
        Assert.Equal(3, SkinsInventory.instantiatedSkin.transform.childCount);

        // Two backs leave the inventory and remove the preview skin; signing in again shows the
        // choices were stored as the defaults.
        InventoryController.instance.BackToObjectsEquippedPanel();
        InventoryController.instance.BackToObjectsEquippedPanel();
        World.Settle();
        Assert.False(SkinsInventory.instantiatedSkin);
        World.SignIn(user);
        Assert.Equal(new[] { 9, 1001, 10000 }, new[] { SkinsInventory.idInstancedSkin, WeaponsInventory.idInstancedWeapon, TrailsInventory.idInstancedTrail });
    }

    [Fact]
    public void TheAchievementsPanelShowsEachTier()
    {
        string user = World.Menu();
        // The first two progress values, 150 and 10, appear as "150/500" at tier 3 and "10/1000"
        // at tier 1.
        DatabaseTests.Call<int>((ok, error) => DatabaseService.SetAchievementsAndExperience(user, 0, 0, new[] { 150, 10, 0, 0, 0, 0, 0 }, ok, error));
        World.SignIn(user);
        AchievementsController achievements = AchievementsController.instance;

        MenuController.instance.OpenAchievementsPanel();

        Assert.True(MenuController.instance.achievementPanel.activeSelf);
        Assert.True(achievements.achievement1Lvl3.activeSelf);
        Assert.Equal("150/500", achievements.progressText1lvl3.text);
        Assert.True(achievements.achievement2Lvl1.activeSelf);
        Assert.Equal("10/1000", achievements.ProgressText2lvl1.text);
    }

    [Fact]
    public void PanelsLanguageSoundAndTheQuitPanel()
    {
        World.Menu();
        MenuController menu = MenuController.instance;

        menu.OpenStore();
        Assert.True(menu.StorePanel.activeSelf && !menu.MainMenuPanel.activeSelf);
        ShopController.instance.OpenSkinsBuyPanel();
        ShopController.instance.BackToAllObjectsPanel();
        Assert.True(ShopController.instance.AllObjectsPanel.activeSelf && menu.StorePanel.activeSelf);
        // The first back returns from the skins panel to all objects; the second leaves the store
        // for the main menu.
        ShopController.instance.BackToAllObjectsPanel();
        Assert.True(!menu.StorePanel.activeSelf && menu.MainMenuPanel.activeSelf);

        SettingsController settings = Object.FindObjectOfType<SettingsController>();
        menu.OpenSettingsPanel();
        settings.OpenLanguagePanel();
        Assert.True(settings.LanguagePanel.activeSelf && settings.CloseLanguagePanelButton.activeSelf);
        settings.CloseLanguagePanel();
        Assert.False(settings.LanguagePanel.activeSelf);

        FixAudioButtons buttons = Object.FindObjectOfType<FixAudioButtons>();
        buttons.sfxOffButton.GetComponent<Button>().onClick.Invoke();
        Assert.True(AudioManager.audioSourceSfx.mute && buttons.sfxOffIMG.activeSelf && !buttons.sfxOnIMG.activeSelf);
        buttons.sfxOnButton.GetComponent<Button>().onClick.Invoke();
        Assert.False(AudioManager.audioSourceSfx.mute);

        // The key press is seen only after a frame is run.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame(World.Step);
        Assert.True(menu.openQuitGamePanel.activeSelf);
        menu.CloseQuitGamePanel();
        Assert.False(menu.openQuitGamePanel.activeSelf);
        menu.QuitGame();
        // Quitting is checked through Engine.quitRequested and not through the process exiting.
        Assert.True(Engine.quitRequested);
    }
}
