/*
 * Switches the inventory screen between the equipped-items view and the full lists of skins,
 * weapons, accessories and trails. Each list is shown by hiding the equipped panel. The back
 * action either returns to the equipped view or, from the equipped view itself, leaves the
 * inventory through MenuController.
 */
using UnityEngine;

public class InventoryController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; MenuController.CloseInventory reads the panels through it.
    /// </summary>
    public static InventoryController instance;

    public GameObject ObjectsEquippedPanel;
    public GameObject AllMySkinsPanel;
    public GameObject AllMyWeaponsPanel;
    public GameObject AllMyAccesoriesPanel;
    public GameObject AllMyTrailsPanel;

    public GameObject ContentSkins;
    public GameObject ContentWeapons;
    public GameObject ContentAccesories;



    public void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    void Update()
    {
        
    }

    /// <summary>
    /// Each Open method only hides the equipped view and shows one list; the other lists are left
    /// as they were.
    /// </summary>
    public void OpenAllMySkinsPanel()
    {
        ObjectsEquippedPanel.SetActive(false);
        AllMySkinsPanel.SetActive(true);
    }

    public void OpenAllMyWeaponsPanel()
    {
        ObjectsEquippedPanel.SetActive(false);
        AllMyWeaponsPanel.SetActive(true);
    }

    public void OpenAllMyAccesoriesPanel()
    {
        ObjectsEquippedPanel.SetActive(false);
        AllMyAccesoriesPanel.SetActive(true);
    }

    public void OpenAllMyTrailsPanel()
    {
        ObjectsEquippedPanel.SetActive(false);
        AllMyTrailsPanel.SetActive(true);
    }

    public void CloseAllMySkinsPanel()
    {
        AllMySkinsPanel.SetActive(false);
        ObjectsEquippedPanel.SetActive(true);
    }

    public void CloseAllMyWeaponsPanel()
    {
        AllMyWeaponsPanel.SetActive(false);
        ObjectsEquippedPanel.SetActive(true);
    }

    public void CloseAllMyAccesoriesPanel()
    {
        AllMyAccesoriesPanel.SetActive(false);
        ObjectsEquippedPanel.SetActive(true);
    }


    /// <summary>
    /// Acts as a two-step back button. From a list it returns to the equipped view and hides all
    /// four lists. From the equipped view it closes the whole inventory and calls ItemsDb and
    /// SkinsInventory. activeInHierarchy is also false when a parent is inactive, so the check
    /// reads the panel as really visible, not just its own flag.
    /// </summary>
    public void BackToObjectsEquippedPanel()
    {
        if(ObjectsEquippedPanel.activeInHierarchy)
        {
            MenuController.instance.CloseInventory();
            ItemsDb.instance.SetDefaultSkins();
            SkinsInventory.DestroySkins();
        }
        else
        {
            ObjectsEquippedPanel.SetActive(true);
            AllMySkinsPanel.SetActive(false);
            AllMyWeaponsPanel.SetActive(false);
            AllMyAccesoriesPanel.SetActive(false);
            AllMyTrailsPanel.SetActive(false);
        }
        
    }
}
