/*
 * Sets up this map's looping music on load and plays a paw attack. PawAnimation sets the
 * animator's RandomAnim integer to the given value and starts two independent coroutines. One puts
 * RandomAnim back to 0 after 1 second, and the other plays the paw sound 3 seconds after the call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CatMapController : MonoBehaviour
{
    public static CatMapController instance;

    public Animator pawAnimator;




    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.CatMapMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();
    }

    public void PawAnimation(int paw)
    {
        Debug.Log("Animacion " + paw);

        pawAnimator.SetInteger("RandomAnim", paw);

        StartCoroutine(AttackSound());

        // Both coroutines start together, so the attack sound comes 2 seconds after RandomAnim has
        // returned to 0.
        StartCoroutine(CatWait());
    }

    IEnumerator CatWait()
    {
        yield return new WaitForSeconds(1f);
        pawAnimator.SetInteger("RandomAnim", 0);
    }

    IEnumerator AttackSound()
    {
        yield return new WaitForSeconds(3f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.pawAttack, AudioManager.Instance.highVolume);
    }
}
