using UnityEngine;

/// <summary>
/// Sits on a trail and keeps it at its ball's physics position ("sigue la bola"), rather than at
/// the drawn ball it is parented to.
/// </summary>
public class SigueBola : MonoBehaviour
{
    public Rigidbody rigid;

    void Update()
    {
        transform.position = rigid.position;
    }
}
