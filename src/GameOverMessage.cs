/*
 * Sends eight integers as packed unsigned values: four per-round rankings, then four rankings
 * without the round qualifier, each group ordered player one to four. Deserialize reads them in
 * the same order. A negative value survives because the uint and int casts keep the same 32 bits.
 */
using UnityEngine.Networking;
public class GameOverMessage : MessageBase
{
    public int rankingRondaPlayer1;
    public int rankingRondaPlayer2;
    public int rankingRondaPlayer3;
    public int rankingRondaPlayer4;
    public int rankingPlayer1;
    public int rankingPlayer2;
    public int rankingPlayer3;
    public int rankingPlayer4;


    /// <summary>
    /// Moving any write here needs the matching move in Deserialize, because the packed values
    /// carry no field tags.
    /// </summary>
    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)rankingRondaPlayer1);
        writer.WritePackedUInt32((uint)rankingRondaPlayer2);
        writer.WritePackedUInt32((uint)rankingRondaPlayer3);
        writer.WritePackedUInt32((uint)rankingRondaPlayer4);
        writer.WritePackedUInt32((uint)rankingPlayer1);
        writer.WritePackedUInt32((uint)rankingPlayer2);
        writer.WritePackedUInt32((uint)rankingPlayer3);
        writer.WritePackedUInt32((uint)rankingPlayer4);
    }

    public override void Deserialize(NetworkReader reader)
    {
        rankingRondaPlayer1 = (int)reader.ReadPackedUInt32();
        rankingRondaPlayer2 = (int)reader.ReadPackedUInt32();
        rankingRondaPlayer3 = (int)reader.ReadPackedUInt32();
        rankingRondaPlayer4 = (int)reader.ReadPackedUInt32();
        rankingPlayer1 = (int)reader.ReadPackedUInt32();
        rankingPlayer2 = (int)reader.ReadPackedUInt32();
        rankingPlayer3 = (int)reader.ReadPackedUInt32();
        rankingPlayer4 = (int)reader.ReadPackedUInt32();
    }

}
