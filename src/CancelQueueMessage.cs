/*
 * Sends one byte widened to a packed uint; reading casts it back to byte, so the value stays
 * within 0 to 255.
 */
using UnityEngine.Networking;

public class CancelQueueMessage : MessageBase
{
    public byte cancelResult;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32(cancelResult);
    }

    public override void Deserialize(NetworkReader reader)
    {
        cancelResult = (byte)reader.ReadPackedUInt32();
    }

}
