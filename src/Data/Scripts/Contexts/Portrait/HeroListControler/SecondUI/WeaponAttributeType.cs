/// <summary>
/// 武器攻击属性（WeaponData.AttackType）：1~3 为克制属性
/// </summary>
public enum WeaponAttributeType
{
    HOMING = 4,//追踪（技能武器，不能装到武器栏）
}
