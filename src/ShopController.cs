/*
 * Switches the shop's views and forwards purchase buttons. Each of the four category Open methods
 * shows its own panel and hides the other category panels and the all-objects panel.
 * BackToAllObjectsPanel either returns to the all-objects view or, when already there, closes the
 * store through MenuController. Coin buttons go to InAppManager and item packs to ItemsDb, and the
 * coin panel fills its price labels from InAppManager each time it opens. Two coroutines that
 * start each other keep the main coin light toggling.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public static ShopController instance;
    public GameObject AllObjectsPanel;
    public GameObject SkinsPanel;
    public GameObject WeaponsPanel;
    public GameObject AccesoriesPanel;
    public GameObject TrailsPanel;
    public GameObject ContentAllObjectsBuy;
    public GameObject ContentSkinsBuy;
    public GameObject ContentWeaponsBuy;
    public GameObject ContentAccesoriesBuy;
    public GameObject buyCoinsPanel;
    public GameObject fadeOutBuyCoinsPanel;
    public GameObject backToAllObjectsPanelButton;
    public GameObject buyBallPassPanel;
    public GameObject buyBallPassPanelFadeOut;
    public Animator mainCoinLightAnim;
    public GameObject buyBallPassButton;
    public GameObject buyBallPassButtonText;
    public GameObject boughtBallPassPanel;
    public GameObject noMoreAdsPanel;

    /// <summary>
    /// These labels are filled by LocalizeSumoPrices with whatever text InAppManager returns.
    /// </summary>
    public Text sumos200LocalizedPrice;
    public Text sumos450LocalizedPrice;
    public Text sumos1000LocalizedPrice;
    public Text sumos2800LocalizedPrice;
    public Text sumos6200LocalizedPrice;
    public Text sumos14000LocalizedPrice;

    private void Awake()
    {
        instance = this;
    }

    public void LocalizeSumoPrices()
    {
        sumos200LocalizedPrice.text = InAppManager.instance.Get200SumosLocalizedPrice();
        sumos450LocalizedPrice.text = InAppManager.instance.Get450SumosLocalizedPrice();
        sumos1000LocalizedPrice.text = InAppManager.instance.Get1000SumosLocalizedPrice();
        sumos2800LocalizedPrice.text = InAppManager.instance.Get2800SumosLocalizedPrice();
        sumos6200LocalizedPrice.text = InAppManager.instance.Get6200SumosLocalizedPrice();
        sumos14000LocalizedPrice.text = InAppManager.instance.Get14000SumosLocalizedPrice();
    }

    public void OpenSkinsBuyPanel()
    {
        AllObjectsPanel.SetActive(false);
        WeaponsPanel.SetActive(false);
        AccesoriesPanel.SetActive(false);
        SkinsPanel.SetActive(true);
        TrailsPanel.SetActive(false);
        // Moves the panel's first grandchild to y -9999, keeping its x and setting z to 0.
        SkinsPanel.transform.GetChild(0).GetChild(0).position = new Vector3(SkinsPanel.transform.GetChild(0).GetChild(0).position.x, -9999, 0);
    }

    public void OpenWeaponsBuyPanel()
    {
        AllObjectsPanel.SetActive(false);
        WeaponsPanel.SetActive(true);
        AccesoriesPanel.SetActive(false);
        SkinsPanel.SetActive(false);
        TrailsPanel.SetActive(false);
        WeaponsPanel.transform.GetChild(0).GetChild(0).position = new Vector3(SkinsPanel.transform.GetChild(0).GetChild(0).position.x, -9999, 0);
    }

    public void OpenAccesoriesBuyPanel()
    {
        AllObjectsPanel.SetActive(false);
        WeaponsPanel.SetActive(false);
        AccesoriesPanel.SetActive(true);
        SkinsPanel.SetActive(false);
        TrailsPanel.SetActive(false);
        AccesoriesPanel.transform.GetChild(0).GetChild(0).position = new Vector3(SkinsPanel.transform.GetChild(0).GetChild(0).position.x, -9999, 0);
    }

    public void OpenTrailsBuyPanel()
    {
        AllObjectsPanel.SetActive(false);
        WeaponsPanel.SetActive(false);
        AccesoriesPanel.SetActive(false);
        SkinsPanel.SetActive(false);
        TrailsPanel.SetActive(true);
        TrailsPanel.transform.GetChild(0).GetChild(0).position = new Vector3(SkinsPanel.transform.GetChild(0).GetChild(0).position.x, -9999, 0);
    }

    public void OpenBuyCoinsPanel()
    {
        // Prices are refreshed before the panel shows, so the labels match InAppManager at the
        // moment of opening.
        LocalizeSumoPrices();
        fadeOutBuyCoinsPanel.SetActive(true);
        buyCoinsPanel.SetActive(true);
    }

    /// <summary>
    /// Returns to the all-objects view.
    /// </summary>
    public void CloseBuyCoinsPanel()
    {
        // Hides the coin panel and its fade together, then leaves only the all-objects panel
        // active among the five views.
        fadeOutBuyCoinsPanel.SetActive(false);
        buyCoinsPanel.SetActive(false);
        AllObjectsPanel.SetActive(true);
        WeaponsPanel.SetActive(false);
        AccesoriesPanel.SetActive(false);
        SkinsPanel.SetActive(false);
        TrailsPanel.SetActive(false);
    }

    public void BackToAllObjectsPanel()
    {
        // Works as a two-level back button. From a category it returns to all objects; from all
        // objects it plays the close click and closes the store.
        if (!AllObjectsPanel.activeSelf)
        {
            AllObjectsPanel.SetActive(true);
            WeaponsPanel.SetActive(false);
            AccesoriesPanel.SetActive(false);
            SkinsPanel.SetActive(false);
            TrailsPanel.SetActive(false);
        }
        else
        {
            AudioManager.Instance.CloseClickButtonAll();
            MenuController.instance.CloseStore();
        }
    }

    public void OpenBuyBallPassPanel()
    {
        buyBallPassPanel.SetActive(true);
        buyBallPassPanelFadeOut.SetActive(true);
    }

    public void CloseBuyBallPassPanel()
    {
        buyBallPassPanel.SetActive(false);
        buyBallPassPanelFadeOut.SetActive(false);
    }

    public void MainCoinLightAnimFunction()
    {
        StartCoroutine("MainCoinLightAnimTime");
        mainCoinLightAnim.SetBool("Animando", true);
    }

    /// <summary>
    /// MainConLight and MainCoinNoLight start each other, so one call begins an endless loop. The
    /// light turns on after 2 s and off 3 s later, a 5 s cycle, and nothing in this class stops it.
    /// </summary>
    public void StartCoroutineMainCoinLight()
    {
        StartCoroutine("MainConLight");
    }

    private IEnumerator MainConLight()
    {
        yield return new WaitForSeconds(2f);
        mainCoinLightAnim.SetBool("Animando", true);
        StartCoroutine("MainCoinNoLight");
    }

    private IEnumerator MainCoinNoLight()
    {
        yield return new WaitForSeconds(3);
        mainCoinLightAnim.SetBool("Animando", false);
        StartCoroutine("MainConLight");
    }

    /// <summary>
    /// Shows the panel for 3 s. If it is reopened at 2 s, the first timer still hides it at 3 s,
    /// and the second hides it again at 5 s.
    /// </summary>
    public void OpenNoMoreAdsPanel()
    {
        noMoreAdsPanel.SetActive(true);
        StartCoroutine(NoMoreAdsPanelCoroutine());
    }

    private IEnumerator NoMoreAdsPanelCoroutine()
    {
        yield return new WaitForSeconds(3);
        noMoreAdsPanel.SetActive(false);
    }

    /// <summary>
    /// Pack numbers here are 1 to 3. What each number means is decided in ItemsDb.
    /// </summary>
    public void BuyPack1()
    {
        ItemsDb.instance.BuyPackAreYouSure(1);
    }

    public void BuyPack2()
    {
        ItemsDb.instance.BuyPackAreYouSure(2);
    }

    public void BuyPack3()
    {
        ItemsDb.instance.BuyPackAreYouSure(3);
    }

    /// <summary>
    /// Each coin button only forwards to the matching InAppManager purchase. No result is handled
    /// here.
    /// </summary>
    public void Buy200Sumos()
    {
        InAppManager.instance.Buy200Sumos();
    }

    public void Buy450Sumos()
    {
        InAppManager.instance.Buy450Sumos();
    }

    public void Buy1000Sumos()
    {
        InAppManager.instance.Buy1000Sumos();
    }

    public void Buy2800Sumos()
    {
        InAppManager.instance.Buy2800Sumos();
    }

    public void Buy6200Sumos()
    {
        InAppManager.instance.Buy6200Sumos();
    }

    public void Buy14000Sumos()
    {
        InAppManager.instance.Buy14000Sumos();
    }
}
