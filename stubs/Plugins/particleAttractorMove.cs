// Stand-in for a particle effect asset that the inventory adds to the preview skins: nothing is
// drawn, so it has nothing to do.
using UnityEngine;

public class particleAttractorMove : MonoBehaviour
{
}
