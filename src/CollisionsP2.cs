/*
 * Empty MonoBehaviour; attaching it to an object changes nothing.
 */
using UnityEngine;

public class CollisionsP2 : MonoBehaviour
{
   
}
