/*
 * Sets up this map's looping music on load and drives a twister hazard. RandomAnimation plays the
 * twister particles, then 3 seconds later plays the twister sound and sets the animator's
 * RandomAnim integer to the given value. After 5 more seconds it stops the particles and sets
 * RandomAnim back to 0. ResetTwister can cut this sequence short at any point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArabicMapController : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this, so it always points at the most recently awakened controller.
    /// </summary>
    public static ArabicMapController instance;

    public Animator twister;
    public ParticleSystem twisterParticleSystem;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.ArabicMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();
    }

    public void RandomAnimation(int randomAnim)
    {
        StartCoroutine(StartTwister());
        StartCoroutine(TwisterAttack(randomAnim));
    }

    public void ResetTwister()
    {
        // Coroutines are stopped first so that a pending TwisterAttack or TwisterWait cannot set
        // the animator again after the reset.
        StopAllCoroutines();

        twisterParticleSystem.Stop();
        twister.SetInteger("RandomAnim", 0);
        AudioManager.audioSourceSfxCanStop.Stop();
    }

    IEnumerator StartTwister()
    {
        yield return new WaitForSeconds(0.00f);
        twisterParticleSystem.Play();
    }

    IEnumerator TwisterAttack(int randomAnim)
    {
        yield return new WaitForSeconds(3f);
        AudioManager.audioSourceSfxCanStop.PlayOneShot(AudioManager.Instance.twistwerSound, AudioManager.Instance.highVolume);
        twister.SetInteger("RandomAnim", randomAnim);
        // This runs as its own coroutine on this behaviour, so StopAllCoroutines in ResetTwister
        // cancels it too.
        StartCoroutine(TwisterWait());
    }

    IEnumerator TwisterWait()
    {
        yield return new WaitForSeconds(5f);
        twisterParticleSystem.Stop();
        twister.SetInteger("RandomAnim", 0);
    }
}
