/*
 * Sends an integer array followed by a boolean array, each through the GeneratedNetworkCode array
 * helpers. Deserialize reads them in the same order and replaces both fields, and nothing here
 * ties their two lengths together.
 */
using Unity;
using UnityEngine.Networking;

public class AchievementsToPlayerMessage : MessageBase
{
    public int[] achievements;
    public bool[] achievementsRewardedNow; 
    
    public override void Serialize(NetworkWriter writer)
    {
        GeneratedNetworkCode._WriteArrayInt32_None(writer, achievements);
        GeneratedNetworkCode._WriteArrayBoolean_None(writer, achievementsRewardedNow);
    }

    public override void Deserialize(NetworkReader reader)
    {
        achievements = GeneratedNetworkCode._ReadArrayInt32_None(reader);
        achievementsRewardedNow = GeneratedNetworkCode._ReadArrayBoolean_None(reader);
    }

}
