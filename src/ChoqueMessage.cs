/*
 * Holds no fields, so it carries no payload beyond its message id.
 */
using UnityEngine.Networking;

public class ChoqueMessage : MessageBase
{
}
