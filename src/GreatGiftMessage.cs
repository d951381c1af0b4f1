/*
 * Sends a single Vector3 position, written as its three float components and read back in the same
 * order.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GreatGiftMessage : MessageBase
{
    public Vector3 giftPosition;

    public override void Serialize(NetworkWriter writer)
    {
       writer.Write(giftPosition);
    }

    public override void Deserialize(NetworkReader reader)
    {
       giftPosition = reader.ReadVector3();
    }
}
