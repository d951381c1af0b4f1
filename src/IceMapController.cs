/*
 * Drives the ice arena: it starts the looping music, breaks and restores six floor tiles on
 * request, runs timed penguin animations and plays the matching sounds. FloorMechanic and
 * PenguinMechanic are the public entry points. Each takes an index and starts a chain of
 * coroutines that step Animator parameters, particle systems and colliders on fixed delays. Those
 * chains share the six busy flags and the anim and animFase2 lists, and ResetNewRonda clears all
 * of it at once and halts every coroutine on this component. A separate penguin idle, stand-up and
 * dive cycle starts in Start and starts again after each reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceMapController : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Set in Awake so other scripts can reach this component as IceMapController.instance; if more
    /// than one exists, the one that awakes last is kept.
    /// </summary>
    public static IceMapController instance;
    public Animator penguin;

    /// <summary>
    /// Each FireFrost is played by two neighbouring tile indices: tile i plays FireFrost i+1 and
    /// i+2, wrapping at the end, so tile 5 plays FireFrost6 and FireFrost1.
    /// </summary>
    public ParticleSystem FireFrost1;
    public ParticleSystem FireFrost2;
    public ParticleSystem FireFrost3;
    public ParticleSystem FireFrost4;
    public ParticleSystem FireFrost5;
    public ParticleSystem FireFrost6;
    /// <summary>
    /// FireFrostCircle n is played only by tile n-1; for example, FireFrostCircle3 is played by
    /// tile 2.
    /// </summary>
    public ParticleSystem FireFrostCircle1;
    public ParticleSystem FireFrostCircle2;
    public ParticleSystem FireFrostCircle3;
    public ParticleSystem FireFrostCircle4;
    public ParticleSystem FireFrostCircle5;
    public ParticleSystem FireFrostCircle6;
    public Animator Penguin2;
    /// <summary>
    /// One busy flag per tile, indexed like anim. A flag goes up as soon as its tile is called, so
    /// a second call for the same tile does nothing until the cycle ends.
    /// </summary>
    bool animando0;
    bool animando1;
    bool animando2;
    bool animando3;
    bool animando4;
    bool animando5;
    /// <summary>
    /// The six breakable tiles, indexed 0 to 5. Every entry needs a MeshCollider on its own
    /// GameObject, and a list shorter than six makes the missing indices throw.
    /// </summary>
    public List<Animator> anim = new List<Animator>();
    public bool fase1 = true;
    /// <summary>
    /// Four attack animators indexed by PenguinMechanic's argument 0 to 3; each has an Animando
    /// bool that stays on for the 2 second wind-up before the attack plays.
    /// </summary>
    public List<Animator> animFase2 = new List<Animator>();
    
    #endregion

    #region Methods
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        
        // Switches the shared game music source to this map's track and loops it.
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.IceMapMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();
        // Starts the penguin idle cycle: Idle is on now, and PenguinStopIdle ends it 30 seconds
        // later.
        StartCoroutine(PenguinStopIdle());
        penguin.SetBool("Idle", true);
        
    }


    /// <summary>
    /// Starts the break sequence for tile rand only if that tile is not already busy. Values
    /// outside 0 to 5, or a busy tile, do nothing and play no cracking sound. The sound plays at
    /// the call, one second before the tile starts to break.
    /// </summary>
    public void FloorMechanic(int rand)
    {
        if (rand == 0 && !animando0)
        {   
            StartCoroutine(Coroutine0());
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloRompiendose, AudioManager.Instance.highVolume);
        }
        if (rand == 1 && !animando1)
        {   
            StartCoroutine(Coroutine1());
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloRompiendose, AudioManager.Instance.highVolume);
        }
        if (rand == 2 && !animando2)
        {   
            StartCoroutine(Coroutine2());
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloRompiendose, AudioManager.Instance.highVolume);
        }
        if (rand == 3 && !animando3)
        {   
            StartCoroutine(Coroutine3());
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloRompiendose, AudioManager.Instance.highVolume);
        }
        if (rand == 4 && !animando4)
        {   
            StartCoroutine(Coroutine4());
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloRompiendose, AudioManager.Instance.highVolume);
        }
        if (rand == 5 && !animando5)
        {   
            StartCoroutine(Coroutine5());
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloRompiendose, AudioManager.Instance.highVolume);
        }
    }
    /// <summary>
    /// Full cycle for tile 0, counted from the call: busy flag at 0 s, particles and Animando at 1
    /// s, collider off at 2.5 s, Animando off and collider on at 11 s, rising sound and Reset at
    /// 12.5 s, flag cleared at 14 s. Coroutine1 to Coroutine5 follow the same timing for their own
    /// index.
    /// </summary>
    IEnumerator Coroutine0()
    {   
        // Raised before the wait, so a repeat call during the one second delay is already blocked.
        animando0 = true;
        yield return new WaitForSeconds(1f);
        FireFrost1.Play();
        FireFrost2.Play();
        FireFrostCircle1.Play();
        StartCoroutine(StructureReset0());
        anim[0].SetBool("Animando", true);
    }
    IEnumerator Coroutine1()
    {      
        animando1 = true;
        yield return new WaitForSeconds(1f);
        FireFrost2.Play();
        FireFrost3.Play();
        FireFrostCircle2.Play();
        StartCoroutine(StructureReset1());
        anim[1].SetBool("Animando", true);
    }
    IEnumerator Coroutine2()
    {     
        animando2 = true;
        yield return new WaitForSeconds(1f);
        FireFrost3.Play();
        FireFrost4.Play();
        FireFrostCircle3.Play();
        StartCoroutine(StructureReset2());
        anim[2].SetBool("Animando", true);
    }
    IEnumerator Coroutine3()
    {     
        animando3 = true;
        yield return new WaitForSeconds(1f);
        FireFrost4.Play();
        FireFrost5.Play();
        FireFrostCircle4.Play();
        StartCoroutine(StructureReset3());
        anim[3].SetBool("Animando", true);
    }
    IEnumerator Coroutine4()
    {     
        animando4 = true;
        yield return new WaitForSeconds(1f);
        FireFrost5.Play();
        FireFrost6.Play();
        FireFrostCircle5.Play();
        StartCoroutine(StructureReset4());
        anim[4].SetBool("Animando", true);
    }
    IEnumerator Coroutine5()
    {     
        animando5 = true;
        yield return new WaitForSeconds(1f);
        FireFrost6.Play();
        FireFrost1.Play();
        FireFrostCircle6.Play();
        StartCoroutine(StructureReset5());
        anim[5].SetBool("Animando", true);
    }
    /// <summary>
    /// Plays one of four penguin attacks, with no busy guard. rand2 picks animFase2 index rand2
    /// and, after 2 seconds, sets AttackAnim to rand2 + 1; for example, 2 runs TopAttack with
    /// AttackAnim 3. Any other value does nothing.
    /// </summary>
    public void PenguinMechanic(int rand2)
    {
        if (rand2 == 0)
        {
            animFase2[0].SetBool("Animando", true);
            StartCoroutine(RightAttack());
        }
        if (rand2 == 1)
        {
            animFase2[1].SetBool("Animando", true);
            StartCoroutine(LeftAttack());
        }
        if (rand2 == 2)
        {
            animFase2[2].SetBool("Animando", true);
            StartCoroutine(TopAttack());
        }
        if (rand2 == 3)
        {
            animFase2[3].SetBool("Animando", true);
            StartCoroutine(BotAttack());
        }

    }
    /// <summary>
    /// Returns every tile, attack animator and the penguin to their starting state for a new round.
    /// The busy flags are cleared here by hand because StopAllCoroutines below halts any pending
    /// StructureReset or WaitForEndAnimation that would otherwise clear them.
    /// </summary>
    public void ResetNewRonda()
    {
        //1
        anim[0].GetComponent<MeshCollider>().enabled = false;
        anim[0].SetBool("Animando", false);
        anim[0].SetBool("Reset", true);
        anim[0].GetComponent<MeshCollider>().enabled = true;
        animando0 = false;
        //2
        anim[1].GetComponent<MeshCollider>().enabled = false;
        anim[1].SetBool("Animando", false);
        anim[1].SetBool("Reset", true);
        anim[1].GetComponent<MeshCollider>().enabled = true;
        animando1 = false;
        //3
        anim[2].GetComponent<MeshCollider>().enabled = false;
        anim[2].SetBool("Animando", false);
        anim[2].SetBool("Reset", true);
        anim[2].GetComponent<MeshCollider>().enabled = true;
        animando2 = false;
        //4
        anim[3].GetComponent<MeshCollider>().enabled = false;
        anim[3].SetBool("Animando", false);
        anim[3].SetBool("Reset", true);
        anim[3].GetComponent<MeshCollider>().enabled = true;
        animando3 = false;
        //5
        anim[4].GetComponent<MeshCollider>().enabled = false;
        anim[4].SetBool("Animando", false);
        anim[4].SetBool("Reset", true);
        anim[4].GetComponent<MeshCollider>().enabled = true;
        animando4 = false;
        //6
        anim[5].GetComponent<MeshCollider>().enabled = false;
        anim[5].SetBool("Animando", false);
        anim[5].SetBool("Reset", true);
        anim[5].GetComponent<MeshCollider>().enabled = true;
        animando5 = false;




        penguin.SetBool("Idle", false);
        penguin.SetBool("StandUp", false);
        penguin.SetBool("MovingToWater", false);
        Penguin2.SetInteger("AttackAnim", 0);
        animFase2[0].SetBool("Animando", false);
        animFase2[1].SetBool("Animando", false);
        animFase2[2].SetBool("Animando", false);
        animFase2[3].SetBool("Animando", false);
        // Places the penguin back at a fixed world position.
        penguin.transform.position = new Vector3(8.27f, 1.245f, 1.16f);
        // Halts every coroutine on this component, including the penguin idle cycle and attack
        // chains. ResetPenguinCoroutine must be started after this line, or it would be stopped
        // too.
        StopAllCoroutines();
        StartCoroutine(ResetPenguinCoroutine());
    }
    /// <summary>
    /// Waits 10 seconds after a reset, then turns Idle back on and restarts the 30 second idle
    /// timer.
    /// </summary>
    IEnumerator ResetPenguinCoroutine()
    {
        yield return new WaitForSeconds(10f);
        penguin.SetBool("Idle", true);
        StartCoroutine(PenguinStopIdle());
    }
    /// <summary>
    /// Runs from tile 0's break. The collider turns off 1.5 s in, then Animando turns off and the
    /// collider back on 8.5 s later. After another 1.5 s it plays the rising sound and sets Reset.
    /// StructureReset1 to 5 repeat this for their indices.
    /// </summary>
    IEnumerator StructureReset0()
    {
        yield return new WaitForSeconds(1.5f);
        anim[0].GetComponent<MeshCollider>().enabled = false;
        yield return new WaitForSeconds(8.5f);
        anim[0].SetBool("Animando", false);
        anim[0].GetComponent<MeshCollider>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloSubiendoSuperficie, AudioManager.Instance.highVolume);
        anim[0].SetBool("Reset", true);
        StartCoroutine(WaitForEndAnimation0());
    }
    IEnumerator StructureReset1()
    {
        yield return new WaitForSeconds(1.5f);
        anim[1].GetComponent<MeshCollider>().enabled = false;
        yield return new WaitForSeconds(8.5f);
        anim[1].SetBool("Animando", false);
        anim[1].GetComponent<MeshCollider>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloSubiendoSuperficie, AudioManager.Instance.highVolume);
        anim[1].SetBool("Reset", true);
        StartCoroutine(WaitForEndAnimation1());
    }
    IEnumerator StructureReset2()
    {
        yield return new WaitForSeconds(1.5f);
        anim[2].GetComponent<MeshCollider>().enabled = false;
        yield return new WaitForSeconds(8.5f);
        anim[2].SetBool("Animando", false);
        anim[2].GetComponent<MeshCollider>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloSubiendoSuperficie, AudioManager.Instance.highVolume);
        anim[2].SetBool("Reset", true);
        StartCoroutine(WaitForEndAnimation2());
    }
    IEnumerator StructureReset3()
    {
        yield return new WaitForSeconds(1.5f);
        anim[3].GetComponent<MeshCollider>().enabled = false;
        yield return new WaitForSeconds(8.5f);
        anim[3].SetBool("Animando", false);
        anim[3].GetComponent<MeshCollider>().enabled = true;
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloSubiendoSuperficie, AudioManager.Instance.highVolume);
        anim[3].SetBool("Reset", true);
        StartCoroutine(WaitForEndAnimation3());
    }
    IEnumerator StructureReset4()
    {
        yield return new WaitForSeconds(1.5f);
        anim[4].GetComponent<MeshCollider>().enabled = false;
        yield return new WaitForSeconds(8.5f);
        // For this tile and tile 5, the collider is enabled before Animando is cleared; both
        // happen in the same frame.
        anim[4].GetComponent<MeshCollider>().enabled = true;
        anim[4].SetBool("Animando", false);
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloSubiendoSuperficie, AudioManager.Instance.highVolume);
        anim[4].SetBool("Reset", true);
        StartCoroutine(WaitForEndAnimation4());
    }
    IEnumerator StructureReset5()
    {
        yield return new WaitForSeconds(1.5f);
        anim[5].GetComponent<MeshCollider>().enabled = false;
        yield return new WaitForSeconds(8.5f);
        anim[5].GetComponent<MeshCollider>().enabled = true;
        anim[5].SetBool("Animando", false);
        yield return new WaitForSeconds(1.5f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.hieloSubiendoSuperficie, AudioManager.Instance.highVolume);
        anim[5].SetBool("Reset", true);
        StartCoroutine(WaitForEndAnimation5());
    }
   
    IEnumerator Fase1ToFalse()
    {
        yield return new WaitForSeconds(30f);
        fase1 = false;
    }
    /// <summary>
    /// Keeps the tile busy 1.5 s after Reset so it cannot break again while still rising; clearing
    /// the flag is what lets FloorMechanic accept this index again. WaitForEndAnimation1 to 5 do
    /// the same for their indices.
    /// </summary>
    IEnumerator WaitForEndAnimation0()
    {
        yield return new WaitForSeconds(1.5f);
        animando0 = false;
    }
    IEnumerator WaitForEndAnimation1()
    {
        yield return new WaitForSeconds(1.5f);
        animando1 = false;
    }
    IEnumerator WaitForEndAnimation2()
    {
        yield return new WaitForSeconds(1.5f);
        animando2 = false;
    }
    IEnumerator WaitForEndAnimation3()
    {
        yield return new WaitForSeconds(1.5f);
        animando3 = false;
    }
    IEnumerator WaitForEndAnimation4()
    {
        yield return new WaitForSeconds(1.5f);
        animando4 = false;
    }
    IEnumerator WaitForEndAnimation5()
    {
        yield return new WaitForSeconds(1.5f);
        animando5 = false;
    }


    /// <summary>
    /// After 30 seconds of idle, switches the penguin to StandUp and hands off to
    /// PenguinJumpIntoWater. MovingToWater follows 1 s later, and the jump sound 0.3 s after that.
    /// </summary>
    IEnumerator PenguinStopIdle()
    {
        yield return new WaitForSeconds(30f);
        Debug.Log("Esto no para lol");
        penguin.SetBool("Idle", false);
        penguin.SetBool("StandUp", true);
        StartCoroutine(PenguinJumpIntoWater());
    }
    IEnumerator PenguinJumpIntoWater()
    {
        // The call sound plays at once, as StandUp begins.
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.penguinYep, AudioManager.Instance.highVolume);
        yield return new WaitForSeconds(1f);
        penguin.SetBool("StandUp", false);
        penguin.SetBool("MovingToWater", true);
        StartCoroutine(PenguinJump());
    }
    IEnumerator PenguinJump()
    {
        yield return new WaitForSeconds(0.3f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.penguinJump, AudioManager.Instance.highVolume);
    }


    /// <summary>
    /// Each attack waits 2 s with its animFase2 Animando on, then clears it and sets Penguin2's
    /// AttackAnim. The attack sound plays 0.1 s later, and AttackAnim returns to 0 after 1 s, so
    /// one attack lasts 3 s from the PenguinMechanic call.
    /// </summary>
    IEnumerator RightAttack()
    {
        yield return new WaitForSeconds(2f);
        animFase2[0].SetBool("Animando", false);  
        Penguin2.SetInteger("AttackAnim", 1);
        StartCoroutine(AttackSound());
        StartCoroutine(StopAllAttacks());
    }
    IEnumerator LeftAttack()
    {
        yield return new WaitForSeconds(2f);
        animFase2[1].SetBool("Animando", false);
        Penguin2.SetInteger("AttackAnim", 2);
        StartCoroutine(AttackSound());
        StartCoroutine(StopAllAttacks());
    }
    IEnumerator TopAttack()
    {
        yield return new WaitForSeconds(2f);
        animFase2[2].SetBool("Animando", false);
        Penguin2.SetInteger("AttackAnim", 3);
        StartCoroutine(AttackSound());
        StartCoroutine(StopAllAttacks());
    }
    IEnumerator BotAttack()
    {
        yield return new WaitForSeconds(2f);
        animFase2[3].SetBool("Animando", false);
        Penguin2.SetInteger("AttackAnim", 4);
        StartCoroutine(AttackSound());
        StartCoroutine(StopAllAttacks());
    }
    IEnumerator StopAllAttacks()
    {
        yield return new WaitForSeconds(1f);
        Penguin2.SetInteger("AttackAnim", 0);
    }
    IEnumerator AttackSound()
    {
        yield return new WaitForSeconds(0.1f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.penguinAttack, AudioManager.Instance.highVolume);
    }
    #endregion

}
