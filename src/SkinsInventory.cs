/*
 * Builds the skin selection grid and the preview ball for the inventory screen. IventorySkins
 * fills a content container with one button per id in the static itemList. Each button stores its
 * id in idInstancedSkin, destroys the shown skin and rebuilds it with the current weapon,
 * complement and trail parented under it. The static instantiatedSkin is shared with
 * TrailsInventory, which rebuilds it the same way. MakeTrailsWorksInventory must run after the
 * attachments exist, because it reaches into the skin's children by index. An id of 10000 stands
 * for a random pick from the owned list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinsInventory : MonoBehaviour
{
    /// <summary>
    /// Currently selected skin id, also read by TrailsInventory when it rebuilds the ball; 10000
    /// means draw one with RandomSkin each time the preview is built.
    /// </summary>
    public static int idInstancedSkin=1;
    /// <summary>
    /// Its position is the point the preview skin is placed at and the point every attachment
    /// offset is added to.
    /// </summary>
    public GameObject bola;
    public GameObject buttonPrefab;
    /// <summary>
    /// Static list of owned skin ids; it must be assigned before IventorySkins or RandomSkin runs.
    /// Buttons read it again when clicked, so changing the list later changes what an existing
    /// button selects.
    /// </summary>
    public static List<int> itemList;
    private int itemCount;
    /// <summary>
    /// Preview skin currently in the scene. Weapon, complement and trail are instantiated as its
    /// children, so destroying it removes them as well.
    /// </summary>
    public static GameObject instantiatedSkin;
    private int columnCount = 3;
    public static SkinsInventory instance;
    public Font lettersFont;

    public void Awake()
    {
        // The last instance to wake becomes the static access point.
        instance = this;
    }

    //InventoryLogic
    //Otengo el numero de elementos en el inventario 
    public void IventorySkins()
    {
        // Clears the buttons from an earlier build out of the content container, which is the
        // first child. Destroy is deferred to the end of the frame, so the old buttons still exist
        // while the new ones are added.
        foreach (Transform child in transform.GetChild(0))
        {
            Destroy(child.gameObject);
        }


        itemCount = itemList.Count;

        int newHeight = 0;
        // Content height grows with rows of four: up to 4 items stays 0, 5 to 8 gives 26, 9 to 12
        // gives 160, and past 12 adds 131 for each started group of four. Example: 17 items gives
        // aux 5, one full group (131) plus a partial one (131), so 160 + 262 = 422.
        if(itemCount > 4)
        {
            if(itemCount <= 8)
            {
                newHeight = 26;
            }
            else if(itemCount <= 12)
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

        // Keeps the container width, applies the computed height, then moves it to world y -9999
        // with z set to 0.
        Vector2 oldSize = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
        transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(oldSize.x, newHeight);
        transform.GetChild(0).position = new Vector3(transform.GetChild(0).position.x, -9999f, 0);
        //Instancio los botones de los skins

        for (int i = 0; i < itemCount; i++)
        {
            GameObject instatiatedButton = Instantiate(buttonPrefab,transform.GetChild(0));

            // Copy of i so each click lambda captures its own index rather than the single loop
            // variable shared by all iterations.
            var aux = i;
            Text text = instatiatedButton.GetComponentInChildren<Text>();
            text.text = ItemsDb.instance.GetAllNames(itemList[aux]);
            text.font = lettersFont;
            text.resizeTextMinSize = 0;
            // Fixed insets inside the button. With best fit on and a minimum size of 0, the label
            // can shrink as far as needed to fit the name.
            text.GetComponent<RectTransform>().offsetMax = new Vector2(-2.055f, -94f);
            text.GetComponent<RectTransform>().offsetMin = new Vector2(2.255f,2.260002f);

            text.resizeTextForBestFit = true;

            text.color = Color.white;

            // Black outline on the button's first child, the same object that receives the
            // localization component at the end of the loop.
            instatiatedButton.transform.GetChild(0).gameObject.AddComponent<Outline>();
            Color auxColor = Color.black;
            auxColor.a = 1;
            instatiatedButton.transform.GetChild(0).GetComponent<Outline>().effectColor = auxColor;

            instatiatedButton.GetComponent<Button>().onClick.AddListener(() => ButtonClicked(itemList[aux]));
            // The button image comes from the skin sprite lookup, keyed by the same id as the
            // label.
            instatiatedButton.GetComponent<Image>().sprite = ItemsDb.instance.SetSkinSprite(itemList[aux]);

            instatiatedButton.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
    }

    public static int RandomSkin()
    {
        // Picks uniformly from index 1 to Count-1, since Range's int upper bound is exclusive, so
        // entry 0 is never chosen while another entry exists. With one entry it returns that
        // entry, and an empty list throws.
        if (itemList.Count > 1)
            return itemList[UnityEngine.Random.Range(1, itemList.Count)];
        else
            return itemList[0];
    }

    private void ButtonClicked(int buttonNo)
    {
        // The choice is stored first so SetActualSkinSprite below shows it. Selecting 10000 keeps
        // the random entry as the selection and draws a new skin on every click.
        idInstancedSkin = buttonNo;
        //se comprueba si es random, si no, se instancia normal

        Destroy(instantiatedSkin);
        if (idInstancedSkin == 10000)
        {
            int aux = RandomSkin();
            instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(aux), bola.transform.position, ItemsDb.instance.GetSkinRotation(aux));
        }
        else
        {
            instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(idInstancedSkin), bola.transform.position, ItemsDb.instance.GetSkinRotation(idInstancedSkin));
        }

        // The old skin's children went with it, so weapon, complement and trail are rebuilt from
        // the other inventories' stored ids. Each is offset from bola and parented to the new
        // skin, and 10000 again means a random draw.
        if (WeaponsInventory.idInstancedWeapon == 10000)
        {
            int aux = WeaponsInventory.RandomWeapon();
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(aux), bola.transform.position + ItemsDb.instance.GetWeaponPosition(aux), ItemsDb.instance.GetWeaponRotation(aux), instantiatedSkin.transform);
        }
        else
        {
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(WeaponsInventory.idInstancedWeapon), bola.transform.position + ItemsDb.instance.GetWeaponPosition(WeaponsInventory.idInstancedWeapon), ItemsDb.instance.GetWeaponRotation(WeaponsInventory.idInstancedWeapon), instantiatedSkin.transform);
        }

        if (ComplementsInventory.idInstancedComplement == 10000)
        {
            int aux = ComplementsInventory.RandomComplement();
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(aux), bola.transform.position + ItemsDb.instance.GetComplementPosition(aux), ItemsDb.instance.GetComplementRotation(aux), instantiatedSkin.transform);
        }
        else
        {
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(ComplementsInventory.idInstancedComplement), bola.transform.position + ItemsDb.instance.GetComplementPosition(ComplementsInventory.idInstancedComplement), ItemsDb.instance.GetComplementRotation(ComplementsInventory.idInstancedComplement), instantiatedSkin.transform);
        }

        if (TrailsInventory.idInstancedTrail == 10000)
        {
            int aux = TrailsInventory.RandomTrail();
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(aux), bola.transform.position + ItemsDb.instance.GetTrailPosition(aux), Quaternion.identity,instantiatedSkin.transform);
        }
        else
        {
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(TrailsInventory.idInstancedTrail), bola.transform.position + ItemsDb.instance.GetTrailPosition(TrailsInventory.idInstancedTrail), Quaternion.identity, instantiatedSkin.transform);
        }


        //eliminar el script sigue bola y separar el trail
        if (instantiatedSkin.transform.childCount == 3)
        {
            // With exactly three children the trail sits at index 2; otherwise index 3 is assumed.
            // MakeTrailsWorksInventory relies on the same rule.
            Destroy(instantiatedSkin.transform.GetChild(2).GetComponent<SigueBola>());
        }
        else
        {
            Destroy(instantiatedSkin.transform.GetChild(3).GetComponent<SigueBola>());
        }

        SetActualSkinSprite();

        // A collider and the inventory rotation component are added at runtime before layers and
        // attractors are set. The last call needs the children created above.
        instantiatedSkin.AddComponent<SphereCollider>();
        instantiatedSkin.AddComponent<BallRotationInventory>();
        MakeTrailsWorksInventory();
    }

    /// <summary>
    /// Builds the preview from the stored ids without destroying instantiatedSkin first, so a skin
    /// already shown stays in the scene unless DestroySkins ran. Unlike ButtonClicked, it refreshes
    /// all four preview slots.
    /// </summary>
    public void SetYourSkins()
    {
        if (idInstancedSkin == 10000)
        {
            int aux = RandomSkin();
            instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(aux), bola.transform.position, ItemsDb.instance.GetSkinRotation(aux));
        }
        else
        {
            instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(idInstancedSkin), bola.transform.position, ItemsDb.instance.GetSkinRotation(idInstancedSkin));
        }

        if(WeaponsInventory.idInstancedWeapon == 10000)
        {
            int aux = WeaponsInventory.RandomWeapon();
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(aux), bola.transform.position + ItemsDb.instance.GetWeaponPosition(aux), ItemsDb.instance.GetWeaponRotation(aux), instantiatedSkin.transform);
        }
        else
        {
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(WeaponsInventory.idInstancedWeapon), bola.transform.position + ItemsDb.instance.GetWeaponPosition(WeaponsInventory.idInstancedWeapon), ItemsDb.instance.GetWeaponRotation(WeaponsInventory.idInstancedWeapon), instantiatedSkin.transform);
        }

        if (ComplementsInventory.idInstancedComplement == 10000)
        {
            int aux = ComplementsInventory.RandomComplement();
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(aux), bola.transform.position + ItemsDb.instance.GetComplementPosition(aux), ItemsDb.instance.GetComplementRotation(aux), instantiatedSkin.transform);
        }
        else
        {
            ComplementsInventory.instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(ComplementsInventory.idInstancedComplement), bola.transform.position + ItemsDb.instance.GetComplementPosition(ComplementsInventory.idInstancedComplement), ItemsDb.instance.GetComplementRotation(ComplementsInventory.idInstancedComplement), instantiatedSkin.transform);
        }


        if (TrailsInventory.idInstancedTrail == 10000)
        {
            int aux = TrailsInventory.RandomTrail();
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(aux), bola.transform.position + ItemsDb.instance.GetTrailPosition(aux), Quaternion.identity,instantiatedSkin.transform);
        }
        else
        {
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(TrailsInventory.idInstancedTrail), bola.transform.position + ItemsDb.instance.GetTrailPosition(TrailsInventory.idInstancedTrail), Quaternion.identity, instantiatedSkin.transform);
        }

        //eliminar el script sigue bola y separar el trail
        if (instantiatedSkin.transform.childCount == 3)
        {
            Destroy(instantiatedSkin.transform.GetChild(2).GetComponent<SigueBola>());
        }
        else
        {
            Destroy(instantiatedSkin.transform.GetChild(3).GetComponent<SigueBola>());
        }
        SetActualSkinSprite();
        SetActualWeaponSprite();
        SetActualComplementSprite();
        SetActualTrailSprite();

        instantiatedSkin.AddComponent<SphereCollider>();
        instantiatedSkin.AddComponent<BallRotationInventory>();
        MakeTrailsWorksInventory();
    }

    public void SetActualSkinSprite()
    {
        // Preview slots live under the parent's first child: index 0 is the skin, 1 the weapon, 2
        // the complement and 3 the trail. With id 10000 the slot shows the random entry's own name
        // and sprite, not the skin that was drawn.
        GameObject aux = transform.parent.GetChild(0).transform.GetChild(0).gameObject;
        aux.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(idInstancedSkin);
        aux.GetComponent<Image>().sprite = ItemsDb.instance.SetSkinSprite(idInstancedSkin);
        aux.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
    }

    private void SetActualWeaponSprite()
    {
        // 1000 marks no weapon, so the slot gets the empty sprite and a blank label instead of a
        // lookup.
        if (WeaponsInventory.idInstancedWeapon != 1000)
        {
            GameObject aux = transform.parent.GetChild(0).transform.GetChild(1).gameObject;
            aux.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(WeaponsInventory.idInstancedWeapon);
            aux.GetComponent<Image>().sprite = ItemsDb.instance.SetWeaponSprite(WeaponsInventory.idInstancedWeapon);
            aux.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
        else
        {
            transform.parent.GetChild(0).transform.GetChild(1).gameObject.GetComponent<Image>().sprite = ItemsDb.instance.weapon0;
            transform.parent.GetChild(0).transform.GetChild(1).gameObject.GetComponentInChildren<Text>().text = "";
        }
    }

    private void SetActualComplementSprite()
    {
        // 2000 marks no complement and is handled the same way as the empty weapon slot.
        if (ComplementsInventory.idInstancedComplement != 2000)
        {
            GameObject aux = transform.parent.GetChild(0).transform.GetChild(2).gameObject;
            aux.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(ComplementsInventory.idInstancedComplement);
            aux.GetComponent<Image>().sprite = ItemsDb.instance.SetComplementSprite(ComplementsInventory.idInstancedComplement);
            aux.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
        else
        {
            transform.parent.GetChild(0).transform.GetChild(2).gameObject.GetComponent<Image>().sprite = ItemsDb.instance.complement0;
            transform.parent.GetChild(0).transform.GetChild(2).gameObject.GetComponentInChildren<Text>().text = "";
        }
    }

    private void SetActualTrailSprite()
    {
        // 3000 marks no trail. Any other id, including 10000, is looked up by name and sprite.
        if (TrailsInventory.idInstancedTrail != 3000)
        {
            GameObject aux = transform.parent.GetChild(0).transform.GetChild(3).gameObject;
            aux.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(TrailsInventory.idInstancedTrail);
            aux.GetComponent<Image>().sprite = ItemsDb.instance.SetTrailSprite(TrailsInventory.idInstancedTrail);
            aux.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
        else
        {
            transform.parent.GetChild(0).transform.GetChild(3).gameObject.GetComponent<Image>().sprite = ItemsDb.instance.trail0;
            transform.parent.GetChild(0).transform.GetChild(3).gameObject.GetComponentInChildren<Text>().text = "";
        }
    }

    public static void DestroySkins()
    {
        // Removes the preview and, as its children, every attachment. The static field still
        // refers to the destroyed object, which Unity compares equal to null afterwards.
        Destroy(instantiatedSkin);
    }

    //para cerrar el menu
    public void DestroySkinsButton()
    {
        Destroy(instantiatedSkin);
    }

    public static void MakeTrailsWorksInventory()
    {
        // Puts the skin and its first three children on layer 26. The skin needs at least three
        // children, or GetChild throws.
        instantiatedSkin.layer = 26;
        instantiatedSkin.transform.GetChild(0).gameObject.layer = 26;
        instantiatedSkin.transform.GetChild(1).gameObject.layer = 26;
        instantiatedSkin.transform.GetChild(2).gameObject.layer = 26;

        if (instantiatedSkin.transform.childCount == 3)
        {
            // Three children: the trail is child 2, and it and each of its direct children get
            // particleAttractorMove and layer 26.
            instantiatedSkin.transform.GetChild(2).gameObject.AddComponent<particleAttractorMove>();

            if (instantiatedSkin.transform.GetChild(2).transform.childCount > 0)
            {
                for (int i = 0; i < instantiatedSkin.transform.GetChild(2).transform.childCount; i++)
                {
                    instantiatedSkin.transform.GetChild(2).transform.GetChild(i).gameObject.AddComponent<particleAttractorMove>();
                    instantiatedSkin.transform.GetChild(2).transform.GetChild(i).gameObject.layer = 26;
                }
            }
        }
        else
        {
            // Otherwise the trail is child 3 and gets the same treatment, and the direct children
            // of child 0 are also moved to layer 26.
            instantiatedSkin.transform.GetChild(3).gameObject.AddComponent<particleAttractorMove>();


            if (instantiatedSkin.transform.GetChild(3).transform.childCount > 0)
            {
                for (int i = 0; i < instantiatedSkin.transform.GetChild(3).transform.childCount; i++)
                {
                    instantiatedSkin.transform.GetChild(3).transform.GetChild(i).gameObject.AddComponent<particleAttractorMove>();
                    instantiatedSkin.transform.GetChild(3).transform.GetChild(i).gameObject.layer = 26;
                }
            }

            if (instantiatedSkin.transform.GetChild(0).transform.childCount > 0)
            {
                for (int i = 0; i < instantiatedSkin.transform.GetChild(0).transform.childCount; i++)
                {
                    instantiatedSkin.transform.GetChild(0).transform.GetChild(i).gameObject.layer = 26;
                }
            }
        }
    }
}
