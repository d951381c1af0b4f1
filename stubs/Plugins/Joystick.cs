// Stand-in for the on-screen joystick asset: its axes are what the player's `stick` command (or a
// test) sets; nothing reads a touch screen.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float Horizontal { get; set; }
    public float Vertical { get; set; }
}
