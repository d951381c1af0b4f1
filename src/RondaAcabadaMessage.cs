/*
 * Sends a tick number, four per-round rankings, four further rankings and four Vector3 positions,
 * each group in player one to four order. The ranking block repeats GameOverMessage's layout, with
 * the tick before it and the positions after it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RondaAcabadaMessage : MessageBase
{
    public uint syncTick;
    public int rankingRondaPlayer1;
    public int rankingRondaPlayer2;
    public int rankingRondaPlayer3;
    public int rankingRondaPlayer4;
    public int rankingPlayer1;
    public int rankingPlayer2;
    public int rankingPlayer3;
    public int rankingPlayer4;
    public Vector3 position1;
    public Vector3 position2;
    public Vector3 position3;
    public Vector3 position4;


    public override void Serialize(NetworkWriter writer)
    {
        // The tick is already unsigned and is packed without a cast. The rankings are cast to
        // uint, so a negative ranking takes the longest packed form but returns unchanged through
        // the int cast on read.
        writer.WritePackedUInt32(syncTick);
        writer.WritePackedUInt32((uint)rankingRondaPlayer1);
        writer.WritePackedUInt32((uint)rankingRondaPlayer2);
        writer.WritePackedUInt32((uint)rankingRondaPlayer3);
        writer.WritePackedUInt32((uint)rankingRondaPlayer4);
        writer.WritePackedUInt32((uint)rankingPlayer1);
        writer.WritePackedUInt32((uint)rankingPlayer2);
        writer.WritePackedUInt32((uint)rankingPlayer3);
        writer.WritePackedUInt32((uint)rankingPlayer4);
        writer.Write(position1);
        writer.Write(position2);
        writer.Write(position3);
        writer.Write(position4);
    }

    public override void Deserialize(NetworkReader reader)
    {
        syncTick = reader.ReadPackedUInt32();
        rankingRondaPlayer1 = (int)reader.ReadPackedUInt32();
        rankingRondaPlayer2 = (int)reader.ReadPackedUInt32();
        rankingRondaPlayer3 = (int)reader.ReadPackedUInt32();
        rankingRondaPlayer4 = (int)reader.ReadPackedUInt32();
        rankingPlayer1 = (int)reader.ReadPackedUInt32();
        rankingPlayer2 = (int)reader.ReadPackedUInt32();
        rankingPlayer3 = (int)reader.ReadPackedUInt32();
        rankingPlayer4 = (int)reader.ReadPackedUInt32();
        // Positions are read last, three floats each, after all the packed values, matching the
        // write order.
        position1 = reader.ReadVector3();
        position2 = reader.ReadVector3();
        position3 = reader.ReadVector3();
        position4 = reader.ReadVector3();
    }
}
