/*
 * Sends an object id and a player number as packed unsigned values, followed by a Vector3
 * position. Deserialize reads the same three fields in the same order.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ObjectUsedMessage : MessageBase
{
    public int objectId;
    public int playerNum;
    public Vector3 position;
    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)objectId);
        writer.WritePackedUInt32((uint)playerNum);
        writer.Write(position);
    }

    public override void Deserialize(NetworkReader reader)
    {
        objectId = (int)reader.ReadPackedUInt32();
        playerNum = (int)reader.ReadPackedUInt32();
        position = reader.ReadVector3();
    }
}
