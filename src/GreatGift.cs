/*
 * Plays one of two gift sounds, each with equal chance, and spawns the gift prefab above the given
 * point.
 */
using UnityEngine;

public class GreatGift : MonoBehaviour
{
    public GameObject GreatGiftPrefab;
    public static GreatGift instance;
    private void Awake()
    {
        instance = this;
    }

    public void GreatGiftSpawn(Vector3 circlePosition)
    {
        int randomNumber = Random.Range(1, 3);

        if(randomNumber == 1)
        {
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.greatGiftSoundUno, AudioManager.Instance.highVolume);
        }
        else
        {
            AudioManager.audioSourceSfx.PlayOneShot(AudioManager.Instance.greatGiftSoundDos, AudioManager.Instance.highVolume);
        }

        // Only the height is replaced, so the gift appears at y = 20; the Vector3 is a copy, so
        // the caller's value is unchanged.
        circlePosition.y = 20;
        Instantiate(GreatGiftPrefab, circlePosition, Quaternion.Euler(-90, 0, 0));
    }


}
