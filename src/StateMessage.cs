/*
 * Sends a tick number, four sets of position, rotation, velocity and angular velocity, and a round
 * byte. On the wire the sets are interleaved: all four values for player one, then player two, and
 * so on, unlike the declaration order. Deserialize follows that same interleaving.
 */
using UnityEngine;
using UnityEngine.Networking;

public class StateMessage : MessageBase
{
    public uint tick_number;
    public byte ronda;
    public Vector3 position1;
    public Vector3 position2;
    public Vector3 position3;
    public Vector3 position4;
    public Quaternion rotation1;
    public Quaternion rotation2;
    public Quaternion rotation3;
    public Quaternion rotation4;
    public Vector3 velocity1;
    public Vector3 velocity2;
    public Vector3 velocity3;
    public Vector3 velocity4;
    public Vector3 angular_velocity1;
    public Vector3 angular_velocity2;
    public Vector3 angular_velocity3;
    public Vector3 angular_velocity4;

    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32(tick_number);
        writer.Write(position1);
        writer.Write(rotation1);
        writer.Write(velocity1);
        writer.Write(angular_velocity1);
        writer.Write(position2);
        writer.Write(rotation2);
        writer.Write(velocity2);
        writer.Write(angular_velocity2);
        writer.Write(position3);
        writer.Write(rotation3);
        writer.Write(velocity3);
        writer.Write(angular_velocity3);
        writer.Write(position4);
        writer.Write(rotation4);
        writer.Write(velocity4);
        writer.Write(angular_velocity4);
        // The round byte goes last even though it is declared second. It is widened to a packed
        // uint and read back through a byte cast, so it stays within 0 to 255.
        writer.WritePackedUInt32(ronda);
    }

    public override void Deserialize(NetworkReader reader)
    {
        // The tick is the first value read, and every later read must match Serialize's order
        // exactly.
        tick_number = reader.ReadPackedUInt32();
        position1 = reader.ReadVector3();
        rotation1 = reader.ReadQuaternion();
        velocity1 = reader.ReadVector3();
        angular_velocity1 = reader.ReadVector3();
        position2 = reader.ReadVector3();
        rotation2 = reader.ReadQuaternion();
        velocity2 = reader.ReadVector3();
        angular_velocity2 = reader.ReadVector3();
        position3 = reader.ReadVector3();
        rotation3 = reader.ReadQuaternion();
        velocity3 = reader.ReadVector3();
        angular_velocity3 = reader.ReadVector3();
        position4 = reader.ReadVector3();
        rotation4 = reader.ReadQuaternion();
        velocity4 = reader.ReadVector3();
        angular_velocity4 = reader.ReadVector3();
        ronda = (byte)reader.ReadPackedUInt32();
    }
}
