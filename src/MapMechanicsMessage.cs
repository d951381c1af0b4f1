/*
 * Sends a mechanic number, a Vector3 and a tick number as one message.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MapMechanicsMessage : MessageBase
{
    public int mapMechanic;
    public uint tickInWhichShouldMakeMechanic;
    public Vector3 mapMechanicVector;
    public override void Serialize(NetworkWriter writer)
    {
        // The wire order is mechanic, vector, tick, which differs from the declaration order.
        // Deserialize follows the wire order, so keep both methods in step when editing.
        writer.WritePackedUInt32((uint)mapMechanic);
        writer.Write(mapMechanicVector);
        writer.WritePackedUInt32(tickInWhichShouldMakeMechanic);

    }
    public override void Deserialize(NetworkReader reader)
    {
        mapMechanic = (int)reader.ReadPackedUInt32();
        mapMechanicVector = reader.ReadVector3();
        tickInWhichShouldMakeMechanic = reader.ReadPackedUInt32();
    }
}
