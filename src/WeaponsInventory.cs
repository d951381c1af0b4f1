/*
 * Builds a grid of weapon buttons from the static itemList and rebuilds the preview ball when a
 * button is clicked. On a click, the current skin object is destroyed and re-created at the bola
 * position. A weapon, complement and trail are then instantiated as its children, and an id of
 * 10000 for any of these picks a random item of that kind. Names, sprites, prefabs and offsets all
 * come from ItemsDb.instance by id. State is shared through static fields here and in
 * SkinsInventory, ComplementsInventory and TrailsInventory. itemList must be filled before
 * InventoryWeapons runs, and Update reads both the instantiated skin and weapon every frame.
 */
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine;
using System;
using I2.Loc;

public class WeaponsInventory : MonoBehaviour
{
    public GameObject bola;
    public GameObject buttonPrefab;
    /// <summary>
    /// Item ids shown as buttons. Because the field is static, every instance shares the same list.
    /// </summary>
    public static List<int> itemList;
    private int itemCount;
    private int columnCount = 3;
    /// <summary>
    /// The chosen weapon id. SetActualWeaponSprite treats 1000 as no weapon, and ButtonClicked
    /// treats 10000 as a random weapon.
    /// </summary>
    public static int idInstancedWeapon = 1000;
    public static GameObject instantiatedWeapon;
    public Font lettersFont;

    public static WeaponsInventory instance;

    public void Awake()
    {
        instance = this;
    }
    void Update()
    {
        // Logs the sum of the differences between the absolute x and absolute z coordinates of the
        // skin and the weapon, followed by the weapon id.
        Debug.Log(Math.Abs(Math.Abs(SkinsInventory.instantiatedSkin.transform.position.x) - Math.Abs(WeaponsInventory.instantiatedWeapon.transform.position.x)) + Math.Abs(Math.Abs(SkinsInventory.instantiatedSkin.transform.position.z) - Math.Abs(WeaponsInventory.instantiatedWeapon.transform.position.z)));
        Debug.Log(WeaponsInventory.idInstancedWeapon);
    }
    public void InventoryWeapons()
    {
        // Old buttons are removed so repeated calls do not stack duplicates. Unity's Destroy takes
        // effect at the end of the frame.
        foreach (Transform child in transform.GetChild(0))
        {
            GameObject.Destroy(child.gameObject);
        }

        itemCount = itemList.Count;
        int newHeight = 0;
        // Up to 4 items gives a height of 0, 5 to 8 gives 26, and 9 to 12 gives 160. Above 12,
        // each further row of 4 adds 131, counting a partial row as full. For example, 17 items
        // gives i = 5, so the height is 160 + 131 = 291, and the remainder of 1 adds another 131
        // for 422.
        if (itemCount > 4)
        {
            if (itemCount <= 8)
            {
                newHeight = 26;
            }
            else if (itemCount <= 12)
            {
                newHeight = 160;
            }
            else if (itemCount > 12)
            {
                newHeight = 160;
                int i = itemCount - 12;
                newHeight = newHeight + (131 * (i / 4));
                if (i % 4 != 0)
                {
                    newHeight = newHeight + 131;
                }

            }
        }

        Vector2 oldSize = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
        transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(oldSize.x, newHeight);

        transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x, -9999f, 0f);
        for (int i = 0; i < itemCount; i++)
        {
            GameObject newButton = Instantiate(buttonPrefab);

            newButton.transform.SetParent(transform.GetChild(0));

            // The loop index is copied because C# for loops share one variable; capturing i
            // directly would leave every listener reading itemList[itemCount].
            int aux = i;
            Text buttonText = newButton.GetComponentInChildren<Text>();
            buttonText.text = ItemsDb.instance.GetAllNames(itemList[i]);
            buttonText.font = lettersFont;
            buttonText.resizeTextMinSize = 0;
            // These values set the text's inset from the button's top-right and bottom-left
            // corners.
            buttonText.GetComponent<RectTransform>().offsetMax = new Vector2(-2.055f, -94);
            buttonText.GetComponent<RectTransform>().offsetMin = new Vector2(2.255f, 2.260002f);
            buttonText.resizeTextForBestFit = true;
            buttonText.color = Color.white;

            newButton.transform.GetChild(0).gameObject.AddComponent<Outline>();
            Color outlineColor = Color.black;
            outlineColor.a = 1f;
            newButton.transform.GetChild(0).GetComponent<Outline>().effectColor = outlineColor;
            // The lambda reads itemList when the button is clicked, so if the list changes
            // afterwards it uses whatever id is then at that index.
            newButton.GetComponent<Button>().onClick.AddListener(() => ButtonClicked(itemList[aux]));

            newButton.GetComponent<Image>().sprite = ItemsDb.instance.SetWeaponSprite(itemList[i]);

            newButton.transform.GetChild(0).gameObject.AddComponent<Localize>();
            
        }

    }

    /// <summary>
    /// With more than two items, this returns a random id from index 2 upward; for example, Count 5
    /// draws index 2, 3 or 4. With one or two items it returns the first id, and with an empty list
    /// the indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public static int RandomWeapon()
    {
        Debug.Log(itemList.Count);
        if (WeaponsInventory.itemList.Count > 2)
        { 
        return WeaponsInventory.itemList[UnityEngine.Random.Range(2, WeaponsInventory.itemList.Count)];
        }

       return WeaponsInventory.itemList[0];
    }

    /// <summary>
    /// The skin is rebuilt first because the weapon, complement and trail are all parented to it.
    /// Destroying the old skin also removes the children that were parented to it.
    /// </summary>
    void ButtonClicked(int buttonNo)
    {
        idInstancedWeapon = buttonNo;
        Destroy(SkinsInventory.instantiatedSkin);

        if (SkinsInventory.idInstancedSkin == 10000)
        {
            int randomPull = SkinsInventory.RandomSkin();
            SkinsInventory.instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(randomPull), bola.transform.position, ItemsDb.instance.GetSkinRotation(randomPull));
        }
        else
        {
            SkinsInventory.instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(SkinsInventory.idInstancedSkin), bola.transform.position, ItemsDb.instance.GetSkinRotation(SkinsInventory.idInstancedSkin));
        }

        if (idInstancedWeapon == 10000)
        {
            int randomPull = RandomWeapon();
            // The weapon is placed at the bola position plus a per-item offset from ItemsDb, with
            // ItemsDb's rotation.
            instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(randomPull), bola.transform.position + ItemsDb.instance.GetWeaponPosition(randomPull), ItemsDb.instance.GetWeaponRotation(randomPull), SkinsInventory.instantiatedSkin.transform);
        }
        else
        {
            instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(idInstancedWeapon), bola.transform.position + ItemsDb.instance.GetWeaponPosition(idInstancedWeapon), ItemsDb.instance.GetWeaponRotation(idInstancedWeapon), SkinsInventory.instantiatedSkin.transform);
        }
        if (ComplementsInventory.idInstancedComplement == 10000)
        {
            int randomPull = ComplementsInventory.RandomComplement();
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(randomPull), bola.transform.position + ItemsDb.instance.GetComplementPosition(randomPull), ItemsDb.instance.GetComplementRotation(randomPull), SkinsInventory.instantiatedSkin.transform);
        }
        else
        {
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(ComplementsInventory.idInstancedComplement), bola.transform.position + ItemsDb.instance.GetComplementPosition(ComplementsInventory.idInstancedComplement), ItemsDb.instance.GetComplementRotation(ComplementsInventory.idInstancedComplement), SkinsInventory.instantiatedSkin.transform);
        }
        if (TrailsInventory.idInstancedTrail == 10000)
        {
            int randomPull = TrailsInventory.RandomTrail();
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(randomPull), bola.transform.position + ItemsDb.instance.GetTrailPosition(randomPull), Quaternion.identity, SkinsInventory.instantiatedSkin.transform);
        }
        else
        {
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(TrailsInventory.idInstancedTrail), bola.transform.position + ItemsDb.instance.GetTrailPosition(TrailsInventory.idInstancedTrail), Quaternion.identity, SkinsInventory.instantiatedSkin.transform);
        }

        // Removes the SigueBola component from the skin's child at index 2 when the skin has
        // exactly three children, and from index 3 otherwise.
        if (SkinsInventory.instantiatedSkin.transform.childCount == 3)
        {
            Destroy(SkinsInventory.instantiatedSkin.transform.GetChild(2).GetComponent<SigueBola>());
        }
        else
        {
            Destroy(SkinsInventory.instantiatedSkin.transform.GetChild(3).GetComponent<SigueBola>());
        }
        
        SetActualWeaponSprite();
        // The collider and BallRotationInventory are added only after all the children exist, and
        // then SkinsInventory.MakeTrailsWorksInventory is called.
        SkinsInventory.instantiatedSkin.AddComponent<SphereCollider>();
        SkinsInventory.instantiatedSkin.AddComponent<BallRotationInventory>();
        SkinsInventory.MakeTrailsWorksInventory();

        Debug.Log(Math.Abs(Math.Abs(SkinsInventory.instantiatedSkin.transform.position.x) - Math.Abs(WeaponsInventory.instantiatedWeapon.transform.position.x)) + Math.Abs(Math.Abs(SkinsInventory.instantiatedSkin.transform.position.z) - Math.Abs(WeaponsInventory.instantiatedWeapon.transform.position.z)));
        Debug.Log(WeaponsInventory.idInstancedWeapon);
    }

    /// <summary>
    /// Updates the current-weapon slot, found as the second child of the first child of this
    /// object's parent. Id 1000 shows ItemsDb's weapon0 sprite with empty text; any other id shows
    /// that weapon's name and sprite.
    /// </summary>
    private void SetActualWeaponSprite()
    {
        if (WeaponsInventory.idInstancedWeapon != 1000)
        {
            GameObject actual = transform.parent.GetChild(0).transform.GetChild(1).gameObject;
            actual.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(WeaponsInventory.idInstancedWeapon);
            actual.GetComponent<Image>().sprite = ItemsDb.instance.SetWeaponSprite(WeaponsInventory.idInstancedWeapon);
            actual.transform.GetChild(0).gameObject.AddComponent<Localize>();
        }
        else
        {
            transform.parent.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Image>().sprite = ItemsDb.instance.weapon0;
            transform.parent.GetChild(0).transform.GetChild(1).gameObject.GetComponentInChildren<Text>().text = String.Empty;
        }
    }

}
