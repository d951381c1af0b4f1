/*
 * Sends the queen in a straight line toward a target point. StartAnimation plays a warning effect,
 * waits 4 seconds, then gives the rigidbody a constant velocity toward the point. FixedUpdate
 * compares the squared distance to the target on each physics step and stops the queen once that
 * distance grows, which happens when it has passed the target. allowCollision is true while that
 * motion is being tracked, and ResetQueen halts the queen and moves it to a fixed start position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChessMap : MonoBehaviour
{
    public static ChessMap instance;
    private float speed = 3.5f;
    private float attack;
    /// <summary>
    /// This is the squared distance from the previous physics step. Infinity means nothing has been
    /// measured yet, so the first comparison never stops the queen.
    /// </summary>
    private float lastDistance;
    private Rigidbody QueenRigidBody;
    public ParticleSystem preAttack;
    public ParticleSystem endAttack;
    public bool allowCollision;
    /// <summary>
    /// Set to true at launch in AttackAnimation and cleared by the overshoot check or by
    /// ResetQueen.
    /// </summary>
    private bool entrar;
    private Vector3 pointPosition;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.ChessMapMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();

        QueenRigidBody = this.GetComponent<Rigidbody>();
        lastDistance = Mathf.Infinity;
    }

    void FixedUpdate()
    {
        if (entrar == true)
        {
            allowCollision = true;
            float distance = (pointPosition - transform.position).sqrMagnitude;
            // Example: squared distances of 4, 1, 0.01 and then 0.09 stop the queen on the step
            // that reads 0.09, a little past the target. Testing for a rise works even though a
            // discrete step rarely lands exactly on the point.
            if (distance > lastDistance)
            {
                QueenRigidBody.velocity = Vector3.zero;
                lastDistance = Mathf.Infinity;
                entrar = false;
                allowCollision = false;
                endAttack.Play();
                // The dragging sound started at launch is cut before the impact sound plays.
                AudioManager.audioSourceSfxCanStop.Stop();
                AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.choqueReina, AudioManager.Instance.highVolume);
            }
            else
            {
                lastDistance = distance;
            }
        }
    }

    public void ResetQueen()
    {
        QueenRigidBody.velocity = Vector3.zero;
        lastDistance = Mathf.Infinity;
        entrar = false;
        transform.position = new Vector3(0.491f, 1.606f, -0.809f);
        // This cancels a launch still waiting in AttackAnimation, so the queen does not start
        // moving again after the reset.
        StopAllCoroutines();
    }

    public void StartAnimation(Vector3 randomPositionP)
    {
        preAttack.Play();
        StartCoroutine(AttackAnimation(randomPositionP));
    }

    IEnumerator AttackAnimation(Vector3 randomPositionP)
    {
        yield return new WaitForSeconds(4f);
        pointPosition = randomPositionP;
        // The normalized direction times speed gives 3.5 units per second whatever the distance,
        // including any vertical difference between the queen and the point.
        QueenRigidBody.velocity = (pointPosition - QueenRigidBody.transform.position).normalized * speed;
        AudioManager.audioSourceSfxCanStop.PlayOneShot(AudioManager.Instance.arrastreReina, AudioManager.Instance.highVolume);
        entrar = true;
    }
}
