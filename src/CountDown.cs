/*
 * Shows a three-two-one countdown panel when the scene starts, activating one number object each
 * second and hiding the panel at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{
    public GameObject CountDownPanel;
    public GameObject Number3, Number2, Number1;
    public Sprite[] numerosIMG;
    float tiempoDeEspera = 4;
    // Start is called before the first frame update
    void Start()
    {
        CountDownPanel.SetActive(true);
        // The first call runs at once, so the counter drops from 4 to 3 and Number3 shows
        // immediately; later calls come every second.
        InvokeRepeating("Contando", 0f, 1f);
    }
    void Contando()
    {
        tiempoDeEspera--;

        if (tiempoDeEspera == 3)
        {
            Number3.SetActive(true);
            Number2.SetActive(false);
            Number1.SetActive(false);
        }
        if (tiempoDeEspera == 2)
        {
            Number3.SetActive(false);
            Number1.SetActive(false);
            Number2.SetActive(true);
        }
        if (tiempoDeEspera == 1)
        {
            Number3.SetActive(false);
            Number2.SetActive(false);
            Number1.SetActive(true);
        }
        if (tiempoDeEspera == 0)
        {
            CountDownPanel.SetActive(false);
            // Stops the repeating calls so the counter ends at zero.
            CancelInvoke();
        }
    }
}
