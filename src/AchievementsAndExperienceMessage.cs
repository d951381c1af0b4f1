/*
 * Carries four players' data in one message: a name, a float ball-pass value, an experience
 * integer and an achievement integer array for each. Serialize groups the fields by kind, not by
 * player: all four names, then the four floats, the four experience values and finally the four
 * arrays. Deserialize reads them back in exactly that sequence.
 */
using Unity;
using UnityEngine.Networking;

public class AchievementsAndExperienceMessage : MessageBase
{
    public string player1Name;
    public string player2Name;
    public string player3Name;
    public string player4Name;
    public float player1BallPass;
    public float player2BallPass;
    public float player3BallPass;
    public float player4BallPass;
    public int expPlayer1;
    public int expPlayer2;
    public int expPlayer3;
    public int expPlayer4;
    public int[] achievementsPlayer1;
    public int[] achievementsPlayer2;
    public int[] achievementsPlayer3;
    public int[] achievementsPlayer4;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(player1Name);
        writer.Write(player2Name);
        writer.Write(player3Name);
        writer.Write(player4Name);
        writer.Write(player1BallPass);
        writer.Write(player2BallPass);
        writer.Write(player3BallPass);
        writer.Write(player4BallPass);
        // Each experience value is cast to uint and written in packed variable-length form, so
        // small non-negative numbers take few bytes. A value of -1 becomes 4294967295, takes the
        // longest form, and still comes back as -1 through the int cast in Deserialize.
        writer.WritePackedUInt32((uint)expPlayer1);
        writer.WritePackedUInt32((uint)expPlayer2);
        writer.WritePackedUInt32((uint)expPlayer3);
        writer.WritePackedUInt32((uint)expPlayer4);
        GeneratedNetworkCode._WriteArrayInt32_None(writer, achievementsPlayer1);
        GeneratedNetworkCode._WriteArrayInt32_None(writer, achievementsPlayer2);
        GeneratedNetworkCode._WriteArrayInt32_None(writer, achievementsPlayer3);
        GeneratedNetworkCode._WriteArrayInt32_None(writer, achievementsPlayer4);
    }

    public override void Deserialize(NetworkReader reader)
    {
        player1Name = reader.ReadString();
        player2Name = reader.ReadString();
        player3Name = reader.ReadString();
        player4Name = reader.ReadString();
        player1BallPass = reader.ReadSingle();
        player2BallPass = reader.ReadSingle();
        player3BallPass = reader.ReadSingle();
        player4BallPass = reader.ReadSingle();
        expPlayer1 = (int)reader.ReadPackedUInt32();
        expPlayer2 = (int)reader.ReadPackedUInt32();
        expPlayer3 = (int)reader.ReadPackedUInt32();
        expPlayer4 = (int)reader.ReadPackedUInt32();
        // The arrays are read after every fixed-size and packed field, so a field added before
        // them must be added at the same point in Serialize.
        achievementsPlayer1 = GeneratedNetworkCode._ReadArrayInt32_None(reader);
        achievementsPlayer2 = GeneratedNetworkCode._ReadArrayInt32_None(reader);
        achievementsPlayer3 = GeneratedNetworkCode._ReadArrayInt32_None(reader);
        achievementsPlayer4 = GeneratedNetworkCode._ReadArrayInt32_None(reader);
    }

}
