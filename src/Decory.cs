/*
 * Clicking this object fires the "Animando" trigger on four mushroom animators and plays the spore
 * particle effect.
 */
using UnityEngine;

public class Decory : MonoBehaviour
{

    public ParticleSystem spores;
    public Animator MushroomsAnim;
    public Animator Mushroom1Anim;
    public Animator Mushroom2Anim;
    public Animator Mushroom3Anim;

    void OnMouseDown()
    {
        MushroomsAnim.SetTrigger("Animando");
        Mushroom1Anim.SetTrigger("Animando");
        Mushroom2Anim.SetTrigger("Animando");
        Mushroom3Anim.SetTrigger("Animando");
        spores.Play();
    }
}
