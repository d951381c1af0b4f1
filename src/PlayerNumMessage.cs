/*
 * Sends one player's setup: player number, map id, and skin, weapon, complement and trail ids as
 * packed integers, then the name as a string, then a packed ball-pass value.
 */
using UnityEngine.Networking;

public class PlayerNumMessage : MessageBase
{
    public int playerNum;
    public int mapId;
    public int playerSkin;
    public int playerWeapon;
    public int PlayerComplement;
    public int PlayerTrail;
    public string PlayerName;
    public int ballPass;
    public override void Serialize(NetworkWriter writer)
    {
        writer.WritePackedUInt32((uint)playerNum);
        writer.WritePackedUInt32((uint)mapId);
        writer.WritePackedUInt32((uint)playerSkin);
        writer.WritePackedUInt32((uint)playerWeapon);
        writer.WritePackedUInt32((uint)PlayerComplement);
        writer.WritePackedUInt32((uint)PlayerTrail);
        // The name sits between the trail id and the ball-pass value on the wire, and Deserialize
        // reads it at that same point, so keep the two methods in step.
        writer.Write(PlayerName);
        writer.WritePackedUInt32((uint)ballPass);

    }

    public override void Deserialize(NetworkReader reader)
    {
        playerNum = (int)reader.ReadPackedUInt32();
        mapId = (int)reader.ReadPackedUInt32();
        playerSkin = (int)reader.ReadPackedUInt32();
        playerWeapon = (int)reader.ReadPackedUInt32();
        PlayerComplement = (int)reader.ReadPackedUInt32();
        PlayerTrail = (int)reader.ReadPackedUInt32();
        PlayerName = reader.ReadString();
        ballPass = (int)reader.ReadPackedUInt32();
    }

}
