/*
 * Carries one input sample: a float time, a start tick packed as an unsigned integer, and
 * horizontal and vertical floats. Deserialize must keep the same order as Serialize, because the
 * fields travel untagged.
 */
using UnityEngine.Networking;
public class InputMessage : MessageBase
{
    public float delivery_time;
    public uint start_tick_number;
    public float horizontal;
    public float vertical;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(delivery_time);
        writer.WritePackedUInt32(start_tick_number);   
        writer.Write(horizontal);      
        writer.Write(vertical);      
    }

    public override void Deserialize(NetworkReader reader)
    {
        delivery_time = reader.ReadSingle();
        start_tick_number = reader.ReadPackedUInt32();
        horizontal = reader.ReadSingle();
        vertical = reader.ReadSingle();
    }
}
