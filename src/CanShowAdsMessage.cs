/*
 * Wraps one integer sent in packed variable-length form; a negative value round-trips unchanged
 * through the uint and int casts.
 */
using UnityEngine.Networking;

public class CanShowAdsMessage : MessageBase
{
    public int defaultValue;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)defaultValue);
    }

    public override void Deserialize(NetworkReader reader)
    {
        defaultValue = (int)reader.ReadPackedUInt32();
    }

}
