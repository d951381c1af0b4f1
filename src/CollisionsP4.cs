/*
 * Empty MonoBehaviour with no fields, methods or Unity callbacks.
 */
using UnityEngine;

public class CollisionsP4 : MonoBehaviour
{
    
}
