/*
 * Builds the trail selection grid for the inventory and applies a chosen trail to the preview
 * ball. InventoryTrails lays out buttons the same way as the skin grid, using the static itemList
 * of owned trail ids. Because the trail lives as a child of SkinsInventory.instantiatedSkin, a
 * click stores the id, then destroys and rebuilds the whole preview: skin, weapon, complement and
 * trail. Only the trail slot is refreshed afterwards. The default 3000 means no trail, and 10000
 * means a random draw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrailsInventory : MonoBehaviour
{
    /// <summary>
    /// Starts at 3000, the no-trail value that SetActualTrailSprite shows as an empty slot.
    /// </summary>
    public static int idInstancedTrail = 3000;
    public GameObject bola;
    public GameObject buttonPrefab;
    /// <summary>
    /// Owned trail ids; it must be set before InventoryTrails or RandomTrail is called.
    /// </summary>
    public static List<int> itemList;
    private int itemCount;
    /// <summary>
    /// Assigned both here and by SkinsInventory; either class may replace it when it rebuilds the
    /// ball.
    /// </summary>
    public static GameObject instantiatedTrail;

    private int columnCount = 3;
    public static TrailsInventory instance;
    public Font lettersFont;

    public void Awake()
    {
        instance = this;
    }

    //InventoryLogicTrails
    //Otengo el numero de elementos en el inventario de trails
    public void InventoryTrails()
    {
        // Deferred destroy of the previous buttons in the content container.
        foreach (Transform child in transform.GetChild(0))
        {
            Destroy(child.gameObject);
        }


        itemCount = itemList.Count;
        int newHeight = 0;
        // Same row sizing as the skin grid. For example, 13 items gives aux 1, no full group and
        // one partial group, so 160 + 131 = 291.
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
            else
            {
                newHeight = 160;
                int aux = itemCount - 12;
                newHeight += (aux / 4) * 131;

                if (aux % 4 != 0)
                {
                    newHeight += 131;
                }

            }
        }

        Vector2 oldSize = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
        transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(oldSize.x, newHeight);
        transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x, -9999f, 0);
        //Instancio los botones de los trails

        for (int i = 0; i < itemCount; i++)
        {
            GameObject instatiatedButton = Instantiate(buttonPrefab, transform.GetChild(0));

            // Per-iteration copy so each listener keeps its own index. The id itself is read from
            // itemList only when the button is clicked.
            var aux = i;
            Text text = instatiatedButton.GetComponentInChildren<Text>();
            text.text = ItemsDb.instance.GetAllNames(itemList[aux]);
            text.font = lettersFont;
            text.resizeTextMinSize = 0;
            text.GetComponent<RectTransform>().offsetMax = new Vector2(-2.055f, -94f);
            text.GetComponent<RectTransform>().offsetMin = new Vector2(2.255f,2.260002f);
            text.resizeTextForBestFit = true;


            text.color = Color.white;

            instatiatedButton.transform.GetChild(0).gameObject.AddComponent<Outline>();
            Color auxColor = Color.black;
            auxColor.a = 1;
            instatiatedButton.transform.GetChild(0).GetComponent<Outline>().effectColor = auxColor;

            instatiatedButton.GetComponent<Button>().onClick.AddListener(() => ButtonClicked(itemList[aux]));
            // The image comes from the trail sprite lookup rather than the skin one.
            instatiatedButton.GetComponent<Image>().sprite = ItemsDb.instance.SetTrailSprite(itemList[aux]);

            instatiatedButton.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
    }

    public static int RandomTrail()
    {
        Debug.Log(itemList.Count);
        // Skips the first two entries: with Count 5 the index is drawn from 2 to 4. With two or
        // fewer entries it falls back to entry 0, and an empty list throws.
        if (itemList.Count > 2)
            return itemList[UnityEngine.Random.Range(2, itemList.Count)];
        else
            return itemList[0];
    }

    private void ButtonClicked(int buttonNo)
    {
        idInstancedTrail = buttonNo;

        // The trail is a child of the skin, so the skin is destroyed and rebuilt with all
        // attachments in the same order SkinsInventory uses. This keeps the trail at the index
        // that MakeTrailsWorksInventory expects.
        Destroy(SkinsInventory.instantiatedSkin);
        if (SkinsInventory.idInstancedSkin == 10000)
        {
            int aux = SkinsInventory.RandomSkin();
            SkinsInventory.instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(aux), bola.transform.position, ItemsDb.instance.GetSkinRotation(aux));
        }
        else
        {
            SkinsInventory.instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(SkinsInventory.idInstancedSkin), bola.transform.position, ItemsDb.instance.GetSkinRotation(SkinsInventory.idInstancedSkin));
        }

        if (WeaponsInventory.idInstancedWeapon == 10000)
        {
            int aux = WeaponsInventory.RandomWeapon();
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(aux), bola.transform.position + ItemsDb.instance.GetWeaponPosition(aux), ItemsDb.instance.GetWeaponRotation(aux), SkinsInventory.instantiatedSkin.transform);
        }
        else
        {
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(WeaponsInventory.idInstancedWeapon), bola.transform.position + ItemsDb.instance.GetWeaponPosition(WeaponsInventory.idInstancedWeapon), ItemsDb.instance.GetWeaponRotation(WeaponsInventory.idInstancedWeapon), SkinsInventory.instantiatedSkin.transform);
        }

        if (ComplementsInventory.idInstancedComplement == 10000)
        {
            int aux = ComplementsInventory.RandomComplement();
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(aux), bola.transform.position + ItemsDb.instance.GetComplementPosition(aux), ItemsDb.instance.GetComplementRotation(aux), SkinsInventory.instantiatedSkin.transform);
        }
        else
        {
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(ComplementsInventory.idInstancedComplement), bola.transform.position + ItemsDb.instance.GetComplementPosition(ComplementsInventory.idInstancedComplement), ItemsDb.instance.GetComplementRotation(ComplementsInventory.idInstancedComplement), SkinsInventory.instantiatedSkin.transform);
        }

        if (idInstancedTrail == 10000)
        {
            int aux = RandomTrail();
            // With 10000, a new random trail is drawn on each click while the stored selection
            // stays 10000.
            instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(aux), bola.transform.position + ItemsDb.instance.GetTrailPosition(aux), Quaternion.identity, SkinsInventory.instantiatedSkin.transform);
        }
        else
        {
            instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(idInstancedTrail), bola.transform.position + ItemsDb.instance.GetTrailPosition(idInstancedTrail), Quaternion.identity, SkinsInventory.instantiatedSkin.transform);
        }

        //eliminar el script sigue bola y separar el trail
        if (SkinsInventory.instantiatedSkin.transform.childCount == 3)
        {
            // Same index rule as SkinsInventory: index 2 with three children, otherwise 3.
            Destroy(SkinsInventory.instantiatedSkin.transform.GetChild(2).GetComponent<SigueBola>());
        }
        else
        {
            Destroy(SkinsInventory.instantiatedSkin.transform.GetChild(3).GetComponent<SigueBola>());
        }

        // Only the trail slot is refreshed; the skin, weapon and complement slots keep what they
        // showed.
        SetActualTrailSprite();
        SkinsInventory.instantiatedSkin.AddComponent<SphereCollider>();
        SkinsInventory.instantiatedSkin.AddComponent<BallRotationInventory>();
        SkinsInventory.MakeTrailsWorksInventory();
    }

    private void SetActualTrailSprite()
    {
        // 3000 shows the empty trail sprite and a blank label. Any other id, 10000 included, is
        // looked up by name and sprite.
        if (idInstancedTrail != 3000)
        {
            GameObject aux = transform.parent.GetChild(0).transform.GetChild(3).gameObject;
            aux.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(idInstancedTrail);
            aux.GetComponent<Image>().sprite = ItemsDb.instance.SetTrailSprite(idInstancedTrail);
            aux.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
        else
        {
            transform.parent.GetChild(0).transform.GetChild(3).gameObject.GetComponent<Image>().sprite = ItemsDb.instance.trail0;
            transform.parent.GetChild(0).transform.GetChild(3).gameObject.GetComponentInChildren<Text>().text = "";
        }
    }
}
