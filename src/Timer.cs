/*
 * Counts time down every frame and shows it as minutes:seconds; for example, 125.7 is shown as
 * 2:05.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text textTimer;
    public float time;   
    void Start()
    {
        textTimer.text = "03:00";
    }
    void Update()
    {
        time -= Time.deltaTime;
        int minutes = (int)time / 60;
        int seconds = (int)time % 60;
        textTimer.text = minutes + ":" + seconds.ToString().PadLeft(2, '0');
    }
}
