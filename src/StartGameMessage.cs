/*
 * Sends the map id, then four fixed player blocks, then the player count. All four blocks are
 * written and read no matter what numPlayers holds, so unused slots still travel with whatever
 * values they contain. Deserialize reads everything in the same order.
 */
using UnityEngine.Networking;

public class StartGameMessage : MessageBase
{
    public int mapId;
    public int playerSkin1;
    public int playerWeapon1;
    public int playerComplement1;
    public int playerTrail1;
    public string PlayerName1;
    public int playerSkin2;
    public int playerWeapon2;
    public int playerComplement2;
    public int playerTrail2;
    public string PlayerName2;
    public int playerSkin3;
    public int playerWeapon3;
    public int playerComplement3;
    public int playerTrail3;
    public string PlayerName3;
    public int playerSkin4;
    public int playerWeapon4;
    public int playerComplement4;
    public int playerTrail4;
    public string PlayerName4;
    public int numPlayers;



    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)mapId);
        // Each block is skin, weapon, complement, trail and then name, repeated for players one to
        // four.
        writer.WritePackedUInt32((uint)playerSkin1);
        writer.WritePackedUInt32((uint)playerWeapon1);
        writer.WritePackedUInt32((uint)playerComplement1);
        writer.WritePackedUInt32((uint)playerTrail1);
        writer.Write(PlayerName1);
        writer.WritePackedUInt32((uint)playerSkin2);
        writer.WritePackedUInt32((uint)playerWeapon2);
        writer.WritePackedUInt32((uint)playerComplement2);
        writer.WritePackedUInt32((uint)playerTrail2);
        writer.Write(PlayerName2);
        writer.WritePackedUInt32((uint)playerSkin3);
        writer.WritePackedUInt32((uint)playerWeapon3);
        writer.WritePackedUInt32((uint)playerComplement3);
        writer.WritePackedUInt32((uint)playerTrail3);
        writer.Write(PlayerName3);
        writer.WritePackedUInt32((uint)playerSkin4);
        writer.WritePackedUInt32((uint)playerWeapon4);
        writer.WritePackedUInt32((uint)playerComplement4);
        writer.WritePackedUInt32((uint)playerTrail4);
        writer.Write(PlayerName4);
        // The count comes last, after all four blocks, so a reader only learns it once every slot
        // has been read.
        writer.WritePackedUInt32((uint)numPlayers);
    }

    /// <summary>
    /// Reads must mirror Serialize field for field, since the stream carries no tags. The ids are
    /// cast back from packed uint to int, which restores negative values unchanged.
    /// </summary>
    public override void Deserialize(NetworkReader reader)
    {
        mapId = (int)reader.ReadPackedUInt32();
        playerSkin1 = (int)reader.ReadPackedUInt32();
        playerWeapon1 = (int)reader.ReadPackedUInt32();
        playerComplement1 = (int)reader.ReadPackedUInt32();
        playerTrail1 = (int)reader.ReadPackedUInt32();
        PlayerName1 = reader.ReadString();
        playerSkin2 = (int)reader.ReadPackedUInt32();
        playerWeapon2 = (int)reader.ReadPackedUInt32();
        playerComplement2 = (int)reader.ReadPackedUInt32();
        playerTrail2 = (int)reader.ReadPackedUInt32();
        PlayerName2 = reader.ReadString();
        playerSkin3 = (int)reader.ReadPackedUInt32();
        playerWeapon3 = (int)reader.ReadPackedUInt32();
        playerComplement3 = (int)reader.ReadPackedUInt32();
        playerTrail3 = (int)reader.ReadPackedUInt32();
        PlayerName3 = reader.ReadString();
        playerSkin4 = (int)reader.ReadPackedUInt32();
        playerWeapon4 = (int)reader.ReadPackedUInt32(); 
        playerComplement4 = (int)reader.ReadPackedUInt32();
        playerTrail4 = (int)reader.ReadPackedUInt32();
        PlayerName4 = reader.ReadString();
        numPlayers = (int)reader.ReadPackedUInt32();
    }
}
