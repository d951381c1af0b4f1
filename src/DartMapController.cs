/*
 * Runs one dart throw at a target. DartSpawnPositions moves the bull's-eye marker to the given x
 * and z and starts its animation. A coroutine then waits 1.5 seconds and spawns one of three
 * coloured darts 0.9 units back along z, free to move only vertically. After another 1.05 seconds
 * the dart is released with a downward impulse and scaled up. allowCollision stays true from spawn
 * until 0.45 seconds after release, and the dart is destroyed 1.5 seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DartMapController : MonoBehaviour
{
    public static DartMapController instance;

    /// <summary>
    /// Holds the most recently spawned dart, which DestroyDart removes.
    /// </summary>
    [HideInInspector] public GameObject actualDart;
    public GameObject blueDart;
    public GameObject redDart;
    public GameObject greenDart;
    public Animator bullEyeAnim;

    public bool allowCollision;
    bool hola;
    Vector3 circlePosition;


    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        AudioManager.audioSourceMusicGame.clip = AudioManager.Instance.DartMapMusic;
        AudioManager.audioSourceMusicGame.volume = AudioManager.Instance.mediumVolume;
        AudioManager.audioSourceMusicGame.loop = true;
        AudioManager.audioSourceMusicGame.Play();
    }

    public void DartSpawnPositions(Vector3 circlePositionP)
    {
        circlePosition = circlePositionP;

        // The marker takes only x and z from the argument and stays at a fixed height of 1.86.
        bullEyeAnim.transform.position = new Vector3(circlePosition.x,1.86f, circlePosition.z);
        StartCoroutine("StartBullEyeAnim");
        bullEyeAnim.SetBool("Animando", true);
    }

    IEnumerator StartBullEyeAnim() 
    { 
        yield return new WaitForSeconds(1.50f);
        allowCollision = true;
        // Random.Range with int arguments excludes the upper bound, so this yields 1, 2 or 3, one
        // value per dart prefab.
        var random = Random.Range(1, 4);

        circlePosition -= new Vector3(0f, 0f, 0.9f);

        if (random == 1)
        {
            actualDart = Instantiate(blueDart, circlePosition, Quaternion.Euler(0f, 0f, -90f));
        }
        else if (random == 2)
        {
            actualDart = Instantiate(redDart, circlePosition, Quaternion.Euler(0f, 0f, -90f));
        }
        else if (random == 3)
        {
            actualDart = Instantiate(greenDart, circlePosition, Quaternion.Euler(0f, 0f, -90f));
        }
        // With x, z and rotation frozen, the dart can move only along y while the bull's-eye
        // animation runs.
        actualDart.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

        yield return new WaitForSeconds(1.05f);

        bullEyeAnim.SetBool("Animando", false);
        actualDart.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
        // Once all constraints are lifted, a downward impulse of 9 is added on y.
        actualDart.GetComponent<Rigidbody>().AddForce(0, -9f, 0, ForceMode.Impulse);
        actualDart.transform.localScale = new Vector3(45f, 45f, 45f);
        AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.dartSound, AudioManager.Instance.highVolume);
        yield return new WaitForSeconds(0.45f);
        Debug.Log("Colision quitada");
        // This closes the collision window 0.45 seconds after the throw.
        allowCollision = false;
        StartCoroutine("DestroyDart");
    }

    IEnumerator DestroyDart()
    { 
        yield return new WaitForSeconds(1.5f);
        Destroy(actualDart);
    }
}
