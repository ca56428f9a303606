// Stand-in for the company SDK's manager (PGSDKManager): only its VIP kinds are used by the game.
public class PGSDKManager
{
    public enum VIP_TYPE
    {
        NORMAL = 0,
        BRONZE = 1,
        SILVER = 2,
    }
}
