/*
 * Empty MonoBehaviour with no fields or methods; adds no behaviour.
 */
using UnityEngine;

public class CollisionsP1 : MonoBehaviour
{
    
}
