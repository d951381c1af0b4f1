/*
 * Sends an object id and then a player number, both as packed unsigned integers read back in the
 * same order.
 */
using UnityEngine.Networking;

public class PlayerWithObjectMessage : MessageBase
{
    public int objectId;
    public int player;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)objectId);
        writer.WritePackedUInt32((uint)player);
    }

    public override void Deserialize(NetworkReader reader)
    {
        objectId = (int)reader.ReadPackedUInt32();
        player = (int)reader.ReadPackedUInt32();
    }
}
