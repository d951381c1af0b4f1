using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ComplementsInventory : MonoBehaviour
{
    public GameObject bola;
    public GameObject buttonPrefab;
    /// <summary>
    /// 2000 is treated as the basic complement by SetActualComplementSprite, and 10000 means pick a
    /// random one on every rebuild.
    /// </summary>
    public static int idInstancedComplement = 2000;
    /// <summary>
    /// Must be assigned before InventoryComplements or RandomComplement runs; nothing in this class
    /// creates it.
    /// </summary>
    public static List<int> itemList;
    int itemCount;
    public static GameObject instantiatedComplement; //skin instanciada, hace falta porque necesitamos recordar la transformacion

    public Font lettersFont;
    public static ComplementsInventory instance;
    int columnCount = 3;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Rebuilds the grid from itemList. Old buttons are destroyed first, then the content height is
    /// set, then one button is created per entry in list order.
    /// </summary>
    public void InventoryComplements()
    {
        foreach (Transform child in transform.GetChild(0))
        {
            Destroy(child.gameObject);
        }

        itemCount = itemList.Count;

        // Content height by item count: up to 4 gives 0, 5 to 8 gives 26, 9 to 12 gives 160, then
        // 131 per started row of 4. For example, 17 items gives cont 5, so 160 + 131 + 131 = 422.
        int rowsHuecos = 0;
        if (itemCount > 4)
        {
            if (itemCount <= 8)
            {
                rowsHuecos = 26;
            }
            else if (itemCount <= 12)
            {
                rowsHuecos = 160;
            }
            else
            {
                rowsHuecos = 160; //empiezas con 4 huecos
                int cont = itemCount - 12; //elementos - 12
                rowsHuecos += ((cont / 4) * 131);  //por cada 4 elementos mandamos 131 huecos
                if (cont % 4 != 0) //si es resto es 0, se ha quedado entero, lo dejamos asi
                    rowsHuecos += 131; //si es resto 1, 2, o 3, cuenta como fila entera
            }
        }
        Vector2 tamañoActual = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
        transform.GetChild(0).GetComponent<RectTransform>().sizeDelta= new Vector2(tamañoActual.x,rowsHuecos); //aumenta para evitar overflow

        transform.GetChild(0).position=new Vector3(transform.GetChild(0).position.x,-9999,0);
        for (int i = 0; i < itemCount; ++i)
        {
            GameObject button = Instantiate(buttonPrefab, transform.GetChild(0));
            // Each click listener needs its own copy of the index; capturing i would hand every
            // button itemCount. The list is read at click time, so it must still hold that index
            // then.
            int aux = i;
            Text letras = button.GetComponentInChildren<Text>();
            letras.text = ItemsDb.instance.GetAllNames(itemList[aux]);
            letras.font = lettersFont;
            letras.resizeTextMinSize = 0;
            letras.GetComponent<RectTransform>().offsetMax = new Vector2(-2.055f, -94); //estas 2 me marcan los límites del autoajuste de texto
            letras.GetComponent<RectTransform>().offsetMin = new Vector2(2.255f, 2.260002f);
            letras.resizeTextForBestFit = true;
            letras.color = Color.white;
            button.transform.GetChild(0).gameObject.AddComponent<Outline>();
            Color outlineColor = Color.black;
            outlineColor.a = 1f;
            button.transform.GetChild(0).GetComponent<Outline>().effectColor = outlineColor;
            button.GetComponent<Button>().onClick.AddListener(() => ButtonClicked(itemList[aux]));
            button.GetComponent<Image>().sprite = ItemsDb.instance.SetComplementSprite(itemList[aux]);
            button.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so the pick comes from index 2 to the last
    /// entry and never returns the first two. An empty list throws at itemList[0].
    /// </summary>
    public static int RandomComplement()
    {
        Debug.Log(itemList.Count);
        if (itemList.Count > 2)
        {
            return itemList[Random.Range(2, itemList.Count)]; //aleatorio menos el basico es por eso que el player podrá controlar 1 basico
        }
        else
            return itemList[0]; //caso raro por si acaso aunq no pasará
    }
    /// <summary>
    /// The complement, weapon and trail are all parented to the skin, so the skin is destroyed and
    /// recreated first and the other three are rebuilt on it. Any slot set to 10000 rolls a new
    /// random item.
    /// </summary>
    void ButtonClicked(int buttonNo)
    {
        idInstancedComplement = buttonNo;
        Destroy(SkinsInventory.instantiatedSkin); //destruimos la skin para volverla a instanciar con los nuevos complementos

        if (SkinsInventory.idInstancedSkin == 10000)
        {
            int aux = SkinsInventory.RandomSkin();
            SkinsInventory.instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(aux), bola.transform.position, ItemsDb.instance.GetSkinRotation(aux));
        }         //aux será la skin equipada anteriormente, si tenemos aleatorio equipado NO tendremos que seguir devolviendo la anterior aleatoria que coincidirá con la nueva random. Por ello escogemos NUEVA random que se asemeje con el tipo de skin que quieres
        else
            SkinsInventory.instantiatedSkin = Instantiate(ItemsDb.instance.GetSkin(SkinsInventory.idInstancedSkin), bola.transform.position, ItemsDb.instance.GetSkinRotation(SkinsInventory.idInstancedSkin)); //SkinsInventory.idInstancedSkin objeto equipado actual


        if (WeaponsInventory.idInstancedWeapon == 10000)
        {
            int aux = WeaponsInventory.RandomWeapon();
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(aux), bola.transform.position + ItemsDb.instance.GetWeaponPosition(aux), ItemsDb.instance.GetWeaponRotation(aux), SkinsInventory.instantiatedSkin.transform);
        }
        else
            WeaponsInventory.instantiatedWeapon = Instantiate(ItemsDb.instance.GetWeapon(WeaponsInventory.idInstancedWeapon), bola.transform.position + ItemsDb.instance.GetWeaponPosition(WeaponsInventory.idInstancedWeapon), ItemsDb.instance.GetWeaponRotation(WeaponsInventory.idInstancedWeapon), SkinsInventory.instantiatedSkin.transform);


        if (idInstancedComplement == 10000)
        {
            int aux = RandomComplement();
            instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(aux), bola.transform.position + ItemsDb.instance.GetComplementPosition(aux), ItemsDb.instance.GetComplementRotation(aux), SkinsInventory.instantiatedSkin.transform);
        }
        else
            instantiatedComplement = Instantiate(ItemsDb.instance.GetComplement(idInstancedComplement), bola.transform.position + ItemsDb.instance.GetComplementPosition(idInstancedComplement), ItemsDb.instance.GetComplementRotation(idInstancedComplement), SkinsInventory.instantiatedSkin.transform);

        if (TrailsInventory.idInstancedTrail == 10000)
        {
            int aux = TrailsInventory.RandomTrail();
       
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(aux), bola.transform.position + ItemsDb.instance.GetTrailPosition(aux), Quaternion.identity, SkinsInventory.instantiatedSkin.transform);
        }
        else
            TrailsInventory.instantiatedTrail = Instantiate(ItemsDb.instance.GetTrail(TrailsInventory.idInstancedTrail), bola.transform.position + ItemsDb.instance.GetTrailPosition(TrailsInventory.idInstancedTrail), Quaternion.identity, SkinsInventory.instantiatedSkin.transform);

        //Destruir seguimiento de la bola original
        if (SkinsInventory.instantiatedSkin.transform.childCount == 3)
        {
            Destroy(SkinsInventory.instantiatedSkin.transform.GetChild(2).GetComponent<SigueBola>());
        }
        else
        {
            Destroy(SkinsInventory.instantiatedSkin.transform.GetChild(3).GetComponent<SigueBola>());
        }


        SetActualComplementSprite();
        // The new skin comes fresh from the prefab, so it needs the collider and rotation added
        // again after every rebuild.
        SkinsInventory.instantiatedSkin.AddComponent<SphereCollider>();
        SkinsInventory.instantiatedSkin.AddComponent<BallRotationInventory>();
        SkinsInventory.MakeTrailsWorksInventory();
    }

    void SetActualComplementSprite() 
    {
        // For the basic id (2000), the slot shows complement0 with blank text instead of a name.
        if (idInstancedComplement != 2000)
        {
            // Relies on the current-complement button being child 2 of the parent's first child;
            // reordering the hierarchy breaks this.
            GameObject thisButton = transform.parent.GetChild(0).transform.GetChild(2).gameObject;  //accede al botón de actual complemento para cambiar link y nombre
            thisButton.GetComponentInChildren<Text>().text = ItemsDb.instance.GetAllNames(idInstancedComplement);
            thisButton.GetComponent<Image>().sprite = ItemsDb.instance.SetComplementSprite(idInstancedComplement);
            thisButton.transform.GetChild(0).gameObject.AddComponent<I2.Loc.Localize>();
        }
        else //si es basico nos ocultará texto y la imagen que porta
        {
            transform.parent.GetChild(0).transform.GetChild(2).gameObject.GetComponent<Image>().sprite = ItemsDb.instance.complement0;
            transform.parent.GetChild(0).transform.GetChild(2).gameObject.GetComponentInChildren<Text>().text = string.Empty;
        }
    }
}
