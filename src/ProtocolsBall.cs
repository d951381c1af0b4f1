/// <summary>
/// Defines eighteen short constants numbered consecutively from 1000 to 1017, one per name. A new
/// entry needs a number not already in the list, since two names sharing a value could not be told
/// apart.
/// </summary>
public class ProtocolsBall {
    public const short Input = 1000;
    public const short State = 1001;
    public const short PlayerNum = 1002;
    public const short StartGame = 1003;
    public const short GameOver = 1004;
    public const short ObjectUsed = 1005;
    public const short RondaAcabada = 1006;
    public const short Muerto = 1007;
    public const short GreatGift = 1008;
    public const short MapMechanics = 1009;
    public const short PlayerWithObject = 1010;
    public const short PlayerReady = 1011;
    public const short PlayersInQueueCount = 1012;
    public const short AchievementsAndExperienceMessage = 1013;
    public const short AchievementsMessageToPlayer = 1014;
    public const short Choque = 1015;
    public const short CancelQueue = 1016;
    public const short CanShowAds = 1017;

}
