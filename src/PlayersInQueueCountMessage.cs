/*
 * Sends a short count widened to a packed uint. Reading truncates it back to short, so a negative
 * count such as -1 returns unchanged.
 */
using UnityEngine.Networking;

public class PlayersInQueueCountMessage : MessageBase
{
    public short playersCount;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)playersCount);
    }

    public override void Deserialize(NetworkReader reader)
    {
        playersCount = (short)reader.ReadPackedUInt32();
    }

}
