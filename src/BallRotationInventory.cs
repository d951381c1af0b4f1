/*
 * Spins the inventory ball around its local Y axis while the mouse button is held on it, turning
 * each frame's mouse movement into degrees of rotation.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class BallRotationInventory : MonoBehaviour
{   
    /// <summary>
    /// Set in the constructor rather than in field initialisers.
    /// </summary>
    private float _sensitivity;

    private bool _isRotating;
    private Vector3 _rotation;
    private Vector3 _mouseOffset;
    private Vector3 _mouseReference;

    public BallRotationInventory()
    {
        this._sensitivity = 1f;
        this._rotation = Vector3.zero;
    }

    private void Update()
    {
        if (_isRotating)
        {
            this._mouseOffset = (Input.mousePosition) - _mouseReference;
            // The X and Y mouse deltas are summed, so moving right or up both turn the same way.
            // Example: 10 px right and 5 px up in one frame gives -15 degrees at sensitivity 1.
            this._rotation.y = -(this._mouseOffset.x + this._mouseOffset.y) * this._sensitivity;
            this.gameObject.transform.Rotate(this._rotation);
            // Resetting the reference every frame makes the offset a per-frame delta rather than a
            // distance from where the drag started.
            this._mouseReference = Input.mousePosition;
        }
        
    }
    private void OnMouseDown()
    {
        this._isRotating = true;
        // Starting from the click position keeps the first frame of a drag from jumping.
        this._mouseReference = Input.mousePosition;
    }
    private void OnMouseUp()
    {
        this._isRotating = false;
    }
}
