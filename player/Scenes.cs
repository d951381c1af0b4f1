// The scenes of the game: which objects and scripts each holds. The engine's scene files are not
// in the sources; the engine stand-in gives every reference left null a blank placeholder, so a
// scene only makes the objects that carry a script and points at them the fields the code reads.
using System.Reflection;
using MasterServerKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    public static void RegisterAll()
    {
        SceneManager.Register("Loading", Loading);
        SceneManager.Register("Master", Master);
        SceneManager.Register("MainMenu", MainMenu);
        SceneManager.Register("Game", Game);
        string[] maps = { "CatMap", "IceMap", "ChessMap", "DartMap", "StumpMap", "ArabicMap", "StadiumMap" };
        for (int i = 0; i < maps.Length; i++)
        {
            int map = i + 1;
            SceneManager.Register(maps[i], () => Map(map));
        }
    }

    static string Setting(string name, string otherwise)
    {
        return Program.settings.TryGetValue(name, out string value) ? value : otherwise;
    }

    /// <summary>An ip:port setting (--master): the address part and the port part.</summary>
    static (string, int) Address(string name)
    {
        string[] parts = Setting(name, ":0").Split(':');
        return (parts[0], int.Parse(parts[1]));
    }

    /// <summary>A scene object: its art and children are not in the sources, so it is a blank
    /// placeholder, as the references the scene leaves null are.</summary>
    static GameObject Blank(string name)
    {
        return new GameObject(name) { placeholder = true };
    }

    /// <summary>A panel that the scene shows only when the code opens it.</summary>
    static GameObject Hidden(string name)
    {
        GameObject panel = Blank(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Points the named GameObject fields of script at hidden panels.</summary>
    static T Hide<T>(T script, params string[] fields)
    {
        foreach (string field in fields)
            typeof(T).GetField(field).SetValue(script, Hidden(field));
        return script;
    }

    static GameObject List<T>(string name, Transform parent) where T : MonoBehaviour
    {
        GameObject list = Hidden(name);
        list.AddComponent<T>();
        list.transform.SetParent(parent);
        return list;
    }

    static T HideAll<T>(T script)
    {
        foreach (FieldInfo field in typeof(T).GetFields())
            if (!field.IsStatic && field.FieldType == typeof(GameObject))
                field.SetValue(script, Hidden(field.Name));
        return script;
    }

    /// <summary>The main menu: profile, shop, packs, offers, coins, ball pass, inventory,
    /// achievements, settings and the Play button. The panels that the code opens start hidden.</summary>
    static void MainMenu()
    {
        Hide(Blank("Menu").AddComponent<MenuController>(), "StorePanel", "InventoryPanel", "TrailsPanel", "friendsPanel",
            "achievementPanel", "rankPanel", "SphereInventory", "BallPassPanel", "FadeOutAllPanels", "SettingsPanel",
            "errorConnectingPanelInGame", "expAumentadaText", "backGroundMenuIMG", "FadeOutInventoryPanel", "openQuitGamePanel",
            "howToPlayGuidePanel");
        ItemsDb items = Hide(Blank("ItemsDb").AddComponent<ItemsDb>(), "areYouSureItemsPanel", "areYouSureItemsPackPanel",
            "areYouSurePanelFadeOut", "buySumosOrWatchVideoPanel", "buyOrVideoFadeOutPanel");
        items.PanelComprado = Blank("PanelComprado");
        items.PanelComprado.tag = "GreyPanel";
        Hide(Blank("Shop").AddComponent<ShopController>(), "SkinsPanel", "WeaponsPanel", "AccesoriesPanel", "TrailsPanel",
            "buyCoinsPanel", "fadeOutBuyCoinsPanel", "backToAllObjectsPanelButton", "buyBallPassPanel", "buyBallPassPanelFadeOut",
            "boughtBallPassPanel", "noMoreAdsPanel");
        Blank("BuyCoins").AddComponent<BuyCoins>();
        Blank("InAppManager").AddComponent<InAppManager>();
        // The four lists share a parent whose first child holds the equipped slots (look, weapon,
        // complement, trail); each list is the panel the inventory opens for it, hidden until then,
        // and its first child is its scrolled content.
        InventoryController inventory = Blank("Inventory").AddComponent<InventoryController>();
        Transform lists = Blank("InventoryLists").transform;
        inventory.ObjectsEquippedPanel = Blank("EquippedSlots");
        inventory.ObjectsEquippedPanel.transform.SetParent(lists);
        inventory.AllMySkinsPanel = List<SkinsInventory>("AllMySkinsPanel", lists);
        inventory.AllMyWeaponsPanel = List<WeaponsInventory>("AllMyWeaponsPanel", lists);
        inventory.AllMyAccesoriesPanel = List<ComplementsInventory>("AllMyAccesoriesPanel", lists);
        inventory.AllMyTrailsPanel = List<TrailsInventory>("AllMyTrailsPanel", lists);
        HideAll(Blank("Achievements").AddComponent<AchievementsController>());
        HideAll(Blank("BallPass").AddComponent<BallPass>());
        Hide(Blank("Settings").AddComponent<SettingsController>(), "LanguagePanel", "CloseLanguagePanelButton");
        Hide(Blank("AudioButtons").AddComponent<FixAudioButtons>(), "sfxOffIMG", "musicOffIMG");
        Hide(Blank("Play").AddComponent<PlayGame>(), "queuePanel");
    }

    /// <summary>A game server: the kit's (MyGameServer), registered with the master, and the ball
    /// game's server logic.</summary>
    static void Game()
    {
        GameObject game = Blank("GameServer");
        MyGameServer server = game.AddComponent<MyGameServer>();
        server.port = int.Parse(Setting("port", "7780"));
        server.ip = Setting("host", "127.0.0.1");
        (server.masterServerIp, server.masterServerPort) = Address("master");
        BallGameServer ball = game.AddComponent<BallGameServer>();
        ball.mapId = int.Parse(Setting("map", "0"));
        ball.arenaRadius = float.Parse(Setting("radius", "8"), System.Globalization.CultureInfo.InvariantCulture);
        ball.roundSeconds = float.Parse(Setting("round", "90"), System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>A map scene (1 cat, 2 ice, 3 chess, 4 dart, 5 stump, 6 arabic, 7 stadium): the
    /// ball controller with the four balls at the game server's spawn points, the joystick, the
    /// items, the roulette, the great gift, the start countdown and the map's controller.</summary>
    static void Map(int map)
    {
        BallController game = Hide(Blank("BallController").AddComponent<BallController>(), "rankingPanel");
        GameObject[] players = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            players[i] = Blank("client_player" + (i + 1));
            players[i].tag = "Player" + (i + 1);
            players[i].transform.position = BallGameServer.spawnPoints[i];
            players[i].AddComponent<Rigidbody>();
        }
        (game.client_player1, game.client_player2, game.client_player3, game.client_player4) = (players[0], players[1], players[2], players[3]);
        game.joystick = Blank("Joystick").AddComponent<Joystick>();
        game.bomb = Item<Bomb>("bomb");
        game.thunderClap = Item<ThunderClap>("thunderClap");
        game.changeControlls2000 = Item<ChangeControlls2000>("changeControlls2000");
        game.ghost = Item<Ghost>("ghost");
        game.banana = Item<Banana>("banana");
        game.banana.GetComponent<Banana>().bananaPrefab = Prefab<BananaColliders>("bananaPrefab", "Banana");
        game.cake = Item<Cake>("cake");
        game.ultraSweetCandy = Item<UltraSweetCandy>("ultraSweetCandy");
        game.star = Item<Star>("star");
        game.changeSize = Item<ChangeSize>("changeSize");
        // The roulette: one reel of seven symbols on a panel high on the screen.
        Slots slots = Blank("Slots").AddComponent<Slots>();
        slots.transform.position = new Vector3(0, 450, 0);
        Reel reel = Blank("Reel").AddComponent<Reel>();
        reel.transform.SetParent(slots.transform, false);
        for (int i = 0; i < 7; i++)
            Blank("Symbol" + i).transform.SetParent(reel.transform, false);
        slots.reel = new[] { reel };
        Blank("GreatGift").AddComponent<GreatGift>().GreatGiftPrefab = Prefab<GreatGiftColliders>("GreatGiftPrefab", "GreatGift");
        Blank("CountDown").AddComponent<CountDown>();
        GameObject controller = Blank("MapController");
        switch (map)
        {
            case BallController.CAT:
                controller.AddComponent<CatMapController>();
                break;
            case BallController.ICE:
                IceMapController ice = controller.AddComponent<IceMapController>();
                for (int i = 0; i < 6; i++)
                    ice.anim.Add(Blank("floor" + i).AddComponent<Animator>());
                for (int i = 0; i < 4; i++)
                    ice.animFase2.Add(Blank("penguinSide" + i).AddComponent<Animator>());
                break;
            case BallController.CHESS:
                controller.AddComponent<ChessMap>();
                break;
            case BallController.DART:
                controller.AddComponent<DartMapController>();
                break;
            case BallController.STUMP:
                controller.AddComponent<StumpMapController>();
                break;
            case BallController.ARABIC:
                controller.AddComponent<ArabicMapController>();
                break;
            default:
                controller.AddComponent<StadiumMapController>();
                break;
        }
    }

    static GameObject Item<T>(string name) where T : MonoBehaviour
    {
        return Blank(name).AddComponent<T>().gameObject;
    }

    /// <summary>A prefab, an asset outside the scene that the code instantiates: a tagged object
    /// whose child carries the script (the script removes its parent).</summary>
    static GameObject Prefab<T>(string name, string tag) where T : MonoBehaviour
    {
        GameObject prefab = Engine.MakeAsset(Blank(name));
        prefab.tag = tag;
        GameObject child = Engine.MakeAsset(Blank(name + "Collider"));
        child.transform.SetParent(prefab.transform);
        child.AddComponent<T>();
        return prefab;
    }

    /// <summary>The master server: sign-in, the players' database, matchmaking.</summary>
    static void Master()
    {
        Blank("MasterServer").AddComponent<MasterServer>().port = int.Parse(Setting("port", "7777"));
    }

    /// <summary>The client's first scene: one object, kept across scenes by ClientAPI, with the
    /// client API, the sign-in, and the sound manager with its five sources (sfx, menu music, game
    /// music, stoppable sfx, thunder/bomb, in that order).</summary>
    static void Loading()
    {
        GameObject loading = Blank("Loading");
        for (int i = 0; i < 5; i++)
            loading.AddComponent<AudioSource>();
        loading.AddComponent<AudioManager>();
        MyGameClientApi api = loading.AddComponent<MyGameClientApi>();
        (api.masterServerIp, api.masterServerPort) = Address("master");
        loading.AddComponent<GooglePlayServices>().user = Setting("user", "");
        loading.AddComponent<ConnectServer>().errorConnectingPanelLoading = Hidden("errorConnectingPanelLoading");
    }
}
