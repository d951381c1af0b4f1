/*
 * Runs one timed spin: StartRoullete sets startSpin, resets Reel.instance and starts Spinning,
 * which spins reel[0] for four seconds and stops it at a random position, then clears startSpin at
 * once or after a further three-second wait that switches controls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Slots : MonoBehaviour
{
    public static Slots instance;
    public Reel[] reel;
    public bool startSpin;

    public void Awake()
    {
        instance = this;
    }

    void Start()
    {
        startSpin = false;
    }

    public void StartRoullete()
    {
        startSpin = true;
        Reel.instance.Reset();
        StartCoroutine(Spinning());
    }

    IEnumerator Spinning()
    {
        reel[0].spin = true;
        yield return new WaitForSeconds(4);
        reel[0].spin = false;
        reel[0].RandomPosition();

        // Uses the world-space y of the reel's third child after RandomPosition; a positive y
        // delays clearing startSpin.
        if (reel[0].gameObject.transform.GetChild(2).gameObject.GetComponent<RectTransform>().transform.position.y > 0)
        {
            StartCoroutine(LlamandoCoroutineChangeControlls2000());
        }
        else
        {
            startSpin = false;
        }
    }

    IEnumerator LlamandoCoroutineChangeControlls2000()
    {
        yield return new WaitForSeconds(3);
        // startSpin stays true through the extra wait, until just before the controls change.
        startSpin = false;
        ChangeControlls2000.instance.ChangeControlls2000Button();
    }
}
