/*
 * Drives the main menu. Its public Open and Close methods toggle whole panels, a shared fade
 * overlay and lists of scene objects that are hidden while a full-screen panel is up. Store,
 * inventory, ball pass, rank, achievement, settings, friends, quit and guide panels each have a
 * matching pair. It also switches menu and store music through AudioManager unless music is muted.
 * Looping coroutines run the wind-line animation, and a delayed one removes the door animators.
 * Other scripts reach it through the static instance, for example to show the achievement-unlocked
 * notice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public static MenuController instance;

    public GameObject MainMenuPanel;
    public GameObject StorePanel;
    public GameObject InventoryPanel;
    public GameObject TrailsPanel;
    public GameObject friendsPanel;
    public GameObject achievementPanel;
    public GameObject rankPanel;
    public GameObject SphereInventory;
    public GameObject BallPassPanel;
    public GameObject FadeOutAllPanels;
    public Animator SettingsPanelAnim;
    public GameObject SettingsPanel;
    public Animator achievementUnlockedPanel;
    public GameObject errorConnectingPanelInGame;
    public GameObject expAumentadaText;
    public GameObject backGroundMenuIMG;
    public GameObject FadeOutInventoryPanel;
    public GameObject openQuitGamePanel;
    public GameObject howToPlayGuidePanel;
    /// <summary>
    /// Objects hidden while store, ball pass, rank or achievements is open and shown again on
    /// close; the inventory uses the second list instead.
    /// </summary>
    [SerializeField] public List<GameObject> objectsOptimization;
    [SerializeField] public List<GameObject> objectsOptimizationInventory;

    public Animator windLines;
    public Animator door4Left;
    public Animator door4Right;

    public void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Escape only opens the quit panel; pressing it again leaves it open, and
        // CloseQuitGamePanel hides it together with the overlay.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            openQuitGamePanel.SetActive(true);
            FadeOutAllPanels.SetActive(true);
        }
    }


    /// <summary>
    /// Shows the unlock notice for three seconds. Each call starts its own reset coroutine, so two
    /// calls one second apart clear the notice three seconds after the first.
    /// </summary>
    public void AchievementGained()
    {
        achievementUnlockedPanel.SetBool("Animando", true);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.achievementUnlockedSound);
        StartCoroutine(AchievementUnlockedToFalse());
    }

    IEnumerator AchievementUnlockedToFalse()
    {
        yield return new WaitForSeconds(3f);
        achievementUnlockedPanel.SetBool("Animando", false);
    }
    void Start()
    {
        // Caps the menu at 60 frames per second.
        Application.targetFrameRate = 60;

        if (!AudioManager.audioMusicMuted)
        {
            AudioManager.audioSourceMusicMenu.clip = AudioManager.Instance.MenuMusic;
            AudioManager.audioSourceMusicMenu.volume = AudioManager.Instance.highVolume;
            AudioManager.audioSourceMusicMenu.loop = true;
            AudioManager.audioSourceMusicMenu.Play();
        }
        // The names are strings, so renaming a coroutine method breaks these calls without a
        // compile error.
        StartCoroutine("WindLineAnimPlay");
        StartCoroutine("StopAnimationToTrue");
        // Turning the lines on here and starting WindLineAnimTime runs a second on/off chain
        // alongside the WindLineAnimPlay chain started above, so two loops drive the same bool.
        windLines.SetBool("Animando", true);
        StartCoroutine("WindLineAnimTime");
    }

    /// <summary>
    /// After three seconds the Animator components on both door objects are destroyed, so the doors
    /// stay in whatever pose their animation reached.
    /// </summary>
    IEnumerator StopAnimationToTrue()
    {

        yield return new WaitForSeconds(3f);
        Destroy(door4Left.GetComponent<Animator>());
        Destroy(door4Right.GetComponent<Animator>());
    }
    /// <summary>
    /// Always resets the shop to its all-objects view with every category panel hidden, whatever
    /// was open before.
    /// </summary>
    public void OpenStore()
    {
        MainMenuPanel.SetActive(false);
        InventoryPanel.SetActive(false);
        BallPassPanel.SetActive(false);
        TrailsPanel.SetActive(false);
        StorePanel.SetActive(true);
        ShopController.instance.backToAllObjectsPanelButton.SetActive(true);
        ShopController.instance.AllObjectsPanel.SetActive(true);
        ShopController.instance.SkinsPanel.SetActive(false);
        ShopController.instance.WeaponsPanel.SetActive(false);
        ShopController.instance.AccesoriesPanel.SetActive(false);
        ShopController.instance.TrailsPanel.SetActive(false);
        FadeOutAllPanels.SetActive(true);

        ShopController.instance.StartCoroutineMainCoinLight();
        backGroundMenuIMG.SetActive(true);
        OpenOptimization();

        // A stored ball-pass value of 1 disables the buy button and shows the bought panel;
        // nothing here turns them back on.
        if (ItemsDb.GetBallPass() == 1)
        {
            ShopController.instance.buyBallPassButton.GetComponent<UnityEngine.UI.Button>().enabled = false;
            ShopController.instance.buyBallPassButtonText.SetActive(false);
            ShopController.instance.boughtBallPassPanel.SetActive(true);
        }

        if (!AudioManager.audioMusicMuted)
        {
            AudioManager.audioSourceMusicMenu.Stop();
            AudioManager.audioSourceMusicMenu.clip = AudioManager.Instance.StoreMusic;
            AudioManager.audioSourceMusicMenu.volume = AudioManager.Instance.highVolume;
            AudioManager.audioSourceMusicMenu.loop = true;
            AudioManager.audioSourceMusicMenu.Play();
        }
    }

    /// <summary>
    /// Mirrors OpenStore, restores the hidden scene objects and switches back to the menu music.
    /// </summary>
    public void CloseStore()
    {
        StorePanel.SetActive(false);
        BallPassPanel.SetActive(false);
        InventoryPanel.SetActive(false);
        TrailsPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        ShopController.instance.backToAllObjectsPanelButton.SetActive(false);
        ShopController.instance.AllObjectsPanel.SetActive(true);
        ShopController.instance.SkinsPanel.SetActive(false);
        ShopController.instance.WeaponsPanel.SetActive(false);
        ShopController.instance.AccesoriesPanel.SetActive(false);
        ShopController.instance.TrailsPanel.SetActive(false);
        FadeOutAllPanels.SetActive(false);
        backGroundMenuIMG.SetActive(false);
        CloseOptimization();

        if (!AudioManager.audioMusicMuted)
        {
            AudioManager.audioSourceMusicMenu.Stop();
            AudioManager.audioSourceMusicMenu.clip = AudioManager.Instance.MenuMusic;
            AudioManager.audioSourceMusicMenu.volume = AudioManager.Instance.highVolume;
            AudioManager.audioSourceMusicMenu.loop = true;
            AudioManager.audioSourceMusicMenu.Play();
        }
    }

    /// <summary>
    /// Uses its own overlay and hide list rather than the ones shared by the other full-screen
    /// panels.
    /// </summary>
    public void OpenInventory()
    {
        StorePanel.SetActive(false);
        BallPassPanel.SetActive(false);
        MainMenuPanel.SetActive(false);
        InventoryPanel.SetActive(true);
        SphereInventory.SetActive(true);
        FadeOutInventoryPanel.SetActive(true);
        OpenOptimizationInventory();
    }

    /// <summary>
    /// Resets the inventory to its equipped-items view so the next opening starts there;
    /// InventoryController calls this from its back action.
    /// </summary>
    public void CloseInventory()
    {
        StorePanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        InventoryPanel.SetActive(false);
        SphereInventory.SetActive(false);
        BallPassPanel.SetActive(false);
        InventoryController.instance.AllMySkinsPanel.SetActive(false);
        InventoryController.instance.AllMyAccesoriesPanel.SetActive(false);
        InventoryController.instance.AllMyWeaponsPanel.SetActive(false);
        InventoryController.instance.AllMyTrailsPanel.SetActive(false);
        InventoryController.instance.ObjectsEquippedPanel.SetActive(true);
        FadeOutInventoryPanel.SetActive(false);
        CloseOptimizationInventory();
    }

    /// <summary>
    /// With the pass owned, the first child under the panel's child 0, child 5 is destroyed on each
    /// opening, one per call until that node is empty. The path depends on the panel's child order
    /// in the hierarchy.
    /// </summary>
    public void OpenBallPass()
    {
        StorePanel.SetActive(false);
        MainMenuPanel.SetActive(false);
        InventoryPanel.SetActive(false);
        BallPassPanel.SetActive(true);
        FadeOutAllPanels.SetActive(true);

        if (ItemsDb.GetBallPass() == 1)
        {
            if(BallPassPanel.transform.GetChild(0).GetChild(5).transform.childCount > 0)
            {
                Destroy(BallPassPanel.transform.GetChild(0).GetChild(5).GetChild(0).gameObject);
            }
        }
        backGroundMenuIMG.SetActive(true);
        OpenOptimization();
    }

    public void CloseBallPass()
    {
        BallPassPanel.SetActive(false);
        StorePanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        InventoryPanel.SetActive(false);
        FadeOutAllPanels.SetActive(false);
        backGroundMenuIMG.SetActive(false);
        CloseOptimization();
    }

    public void OpenSettingsPanel()
    {
        SettingsPanel.SetActive(true);
        SettingsPanelAnim.SetBool("Open", true);
        SettingsPanelAnim.SetBool("Close", false);
        FadeOutAllPanels.SetActive(true);
    }

    /// <summary>
    /// Only flips the animator bools; SettingsPanel itself stays active and the animator carries
    /// out the closing.
    /// </summary>
    public void CloseSettingsPanel()
    {
        SettingsPanelAnim.SetBool("Close", true);
        SettingsPanelAnim.SetBool("Open", false);
        FadeOutAllPanels.SetActive(false);
    }

    /// <summary>
    /// Goes straight to the store's buy panel without OpenStore, so the store's music, overlay and
    /// hidden-object handling are not run here.
    /// </summary>
    public void BuyBallPassWhenYouClickButtonFromBallPassPanel()
    {
        BallPassPanel.SetActive(false);
        StorePanel.SetActive(true);
        ShopController.instance.OpenBuyBallPassPanel();
    }

    public void OpenFriendsPanel()
    {
        friendsPanel.SetActive(true);
        friendsPanel.GetComponent<Animator>().SetBool("OpenFriendsPanel", true);
    }
    /// <summary>
    /// The friends panel is left active; only the animator bool is cleared.
    /// </summary>
    public void CloseFriendsPanel()
    {
        friendsPanel.GetComponent<Animator>().SetBool("OpenFriendsPanel", false);
    }

    /// <summary>
    /// Rank and achievements follow the same pattern as the store: overlay and background on, other
    /// panels off, scene objects hidden.
    /// </summary>
    public void OpenRankPanel()
    {
        rankPanel.SetActive(true);
        FadeOutAllPanels.SetActive(true);
        StorePanel.SetActive(false);
        BallPassPanel.SetActive(false);
        MainMenuPanel.SetActive(false);
        InventoryPanel.SetActive(false);
        SphereInventory.SetActive(false);
        backGroundMenuIMG.SetActive(true);
        OpenOptimization();


    }
    /// <summary>
    /// Restores the scene objects before bringing the main menu back.
    /// </summary>
    public void CloseRankPanel()
    {
        rankPanel.SetActive(false);
        FadeOutAllPanels.SetActive(false);
        backGroundMenuIMG.SetActive(false);
        CloseOptimization();

        StorePanel.SetActive(false);
        BallPassPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        InventoryPanel.SetActive(false);
        SphereInventory.SetActive(false);
    }

    public void OpenAchievementsPanel()
    {
        achievementPanel.SetActive(true);
        FadeOutAllPanels.SetActive(true);
        StorePanel.SetActive(false);
        BallPassPanel.SetActive(false);
        MainMenuPanel.SetActive(false);
        InventoryPanel.SetActive(false);
        SphereInventory.SetActive(false);
        backGroundMenuIMG.SetActive(true);
        OpenOptimization();
    }
    public void CloseAchievementsPanel()
    {
        achievementPanel.SetActive(false);
        FadeOutAllPanels.SetActive(false);
        backGroundMenuIMG.SetActive(false);
        CloseOptimization();

        StorePanel.SetActive(false);
        BallPassPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        InventoryPanel.SetActive(false);
        SphereInventory.SetActive(false);
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so the wait is 8 to 12 seconds; then the
    /// lines are turned on and WindLineAnimTime takes over.
    /// </summary>
    IEnumerator WindLineAnimPlay()
    {
        yield return new WaitForSeconds(Random.Range(8, 13));
        windLines.SetBool("Animando", true);
        StartCoroutine("WindLineAnimTime");
    }

    /// <summary>
    /// Turns the lines off after two seconds and starts the next wait, so one cycle lasts 10 to 14
    /// seconds.
    /// </summary>
    IEnumerator WindLineAnimTime()
    {
        yield return new WaitForSeconds(2);
        windLines.SetBool("Animando", false);
        StartCoroutine("WindLineAnimPlay");
    }

    /// <summary>
    /// Every Open of a full-screen panel must be paired with CloseOptimization, or the listed
    /// objects stay hidden.
    /// </summary>
    void OpenOptimization()
    {
        foreach (GameObject g in objectsOptimization)
        {
            g.SetActive(false);
        }
    }

    public void CloseOptimization()
    {
        foreach (GameObject g in objectsOptimization)
        {
            g.SetActive(true);
        }
    }

    void OpenOptimizationInventory()
    {
        foreach (GameObject g in objectsOptimizationInventory)
        {
            g.SetActive(false);
        }
    }
    void CloseOptimizationInventory()
    {
        foreach (GameObject g in objectsOptimizationInventory)
        {
            g.SetActive(true);
        }
    }

    public void CloseQuitGamePanel()
    {
        openQuitGamePanel.SetActive(false);
        FadeOutAllPanels.SetActive(false);
    }

    public void OpenHowToPlayPanel()
    {
        howToPlayGuidePanel.SetActive(true);
    }

    public void CloseHowToPlayPanel()
    {
        howToPlayGuidePanel.SetActive(false);
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor.
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
}
