/*
 * Starts the stump map's looping music and runs a timed axe strike whose animation number the
 * caller chooses. RandomAnimation sets that number on the stump animator first and the axe
 * animator later, while allowCollision stays true for the first 2.3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StumpMapController : MonoBehaviour
{
    #region Variables
    public Animator axeAnimator;
    public Animator stumpArañazo;
    /// <summary>
    /// Set in Awake so other scripts can reach this component; the last one to awake is kept.
    /// </summary>
    public static StumpMapController instance;
    public bool allowCollision;
    #endregion
    #region Methods
    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.StumpMapMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();
    }
    /// <summary>
    /// Timing for a call at 0 s: stump Animando is set to the value, the sound plays at 1.5 s, the
    /// stump goes back to 0 and the axe gets the value at 2 s, allowCollision turns off at 2.3 s,
    /// and the axe returns to 0 at 3 s. Calls have no guard.
    /// </summary>
    public void RandomAnimation(int randomAnimation)
    {
        stumpArañazo.SetInteger("Animando", randomAnimation);
        StartCoroutine(RandomAnimationCoroutine(randomAnimation));
    }
    IEnumerator RandomAnimationCoroutine(int randomAnimation)
    {
        allowCollision = true;
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hachaCayendo, AudioManager.Instance.highVolume);
        yield return new WaitForSeconds(0.5f);
        stumpArañazo.SetInteger("Animando", 0);
        axeAnimator.SetInteger("RandomAnim", randomAnimation);
        yield return new WaitForSeconds(0.3f);
        allowCollision = false;
        Debug.Log("Colision quitada");
        StartCoroutine(AxeWait());
    }
    IEnumerator AxeWait()
    {
        yield return new WaitForSeconds(0.7f);
        axeAnimator.SetInteger("RandomAnim", 0);
    }
    #endregion
}
