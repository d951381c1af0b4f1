/*
 * Button handler that passes a coin amount straight to ItemsDb.instance.BuyCoins, with no store
 * purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class BuyCoins : MonoBehaviour
{
    public Sprite skin1Sprite;
    public Sprite skin2Sprite;
    public GameObject buttonPrefab;
    int itemCount = 2;
    int columnCount = 3;

    public void Buy(int cantidad) //BOTONES
    {
        ItemsDb.instance.BuyCoins(cantidad);
    }

}
