/// <summary>
/// 关卡类型（LevelData.Type）
/// </summary>
public class LevelManager
{
    public enum Type
    {
        Normal = 1,
        Gold = 2, //铜钱帮
        Hard = 3,
        FinalBoss = 4, //无尽
    }
}
