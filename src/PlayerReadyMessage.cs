/*
 * Holds no fields, so nothing but its message id is sent.
 */
using UnityEngine.Networking;

public class PlayerReadyMessage : MessageBase
{
}
