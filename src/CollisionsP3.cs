/*
 * Empty MonoBehaviour with no members, so it has no runtime effect.
 */
using UnityEngine;

public class CollisionsP3 : MonoBehaviour
{
    
}
