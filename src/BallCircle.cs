using UnityEngine;

/// <summary>
/// Keeps the local player's marker circle under its ball and lying flat, however the ball it is
/// parented to rolls.
/// </summary>
public class BallCircle : MonoBehaviour
{
    private GameObject circle;
    private Quaternion rotation;
    private float offset;

    public void SetCircle(GameObject circleP, Quaternion rotationP, float offsetP)
    {
        circle = circleP;
        rotation = rotationP;
        offset = offsetP;
    }

    void Update()
    {
        circle.transform.rotation = rotation;
        circle.transform.position = transform.position + Vector3.down * offset;
    }
}
