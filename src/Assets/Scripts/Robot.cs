/// <summary>
/// 武器类型（WeaponData.WeaponType）
/// </summary>
public class Robot
{
    public enum WEAPON_TYPE
    {
        DAO = 0, //刀
    }
}
