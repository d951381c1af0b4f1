/*
 * Sends two integers, the player id and then the round number, each as a packed unsigned value
 * that also round-trips negatives through the casts.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MuertoMessage : MessageBase
{
    public int playerId;
    public int numRonda;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)playerId);
        writer.WritePackedUInt32((uint)numRonda);
    }
    public override void Deserialize(NetworkReader reader)
    {
        playerId = (int)reader.ReadPackedUInt32();
        numRonda = (int)reader.ReadPackedUInt32();
    }
}
