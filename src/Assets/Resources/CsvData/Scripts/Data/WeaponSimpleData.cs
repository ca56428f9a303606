/*
 * Holds one row of a weapon's combat table. Each property tagged CsvColumn is one column of the
 * row, and the class derives from Data, the base type that DataManager's CsvTable tables require.
 * The numeric columns cover fire interval, bullet range and speed, damage area, piercing and
 * status timers. The string columns hold asset paths whose attribute names a folder prefix and
 * marks them as Resources assets. Knockback stays a raw string because blades list several values
 * in it.
 */
using UnityEngine;

/// <summary>
/// 武器的战斗参数（子弹、射程、特效）
/// </summary>
public class WeaponSimpleData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    //WeaponType：0为角色专属武器(刀)
    [CsvColumn]
    public int WeaponType { get; set; }

    //攻击属性 1~3，4为追踪(技能武器，不能装到武器栏)
    [CsvColumn]
    public int AttackType { get; set; }

    //射击间隔
    [CsvColumn]
    public float Cooldown { get; set; }

    //战斗中挂在角色身上的预制，刀类为 Dao/名字
    [CsvColumn(PathPrefix = "Prefab/Weapon/", IsResource = true)]
    public string PrefabPath { get; set; }

    /// <summary>
    /// Unlike this and the other prefab and sound columns, HitEffectPrefab's attribute sets neither
    /// PathPrefix nor IsResource.
    /// </summary>
    [CsvColumn(PathPrefix = "Prefab/Bullet/", IsResource = true)]
    public string BulletPrefab { get; set; }

    //弹道特效
    [CsvColumn(PathPrefix = "Prefab/Effect/", IsResource = true)]
    public string BulletLinePrefab { get; set; }

    //枪口火焰
    [CsvColumn(PathPrefix = "Prefab/Effect/", IsResource = true)]
    public string FirePrefabNamePath { get; set; }

    //破甲火焰
    [CsvColumn(PathPrefix = "Prefab/Effect/", IsResource = true)]
    public string BreakFirePrefabNamePath { get; set; }

    //击中特效名（Prefab/Weapons/GunHit/下）
    [CsvColumn]
    public string HitEffectPrefab { get; set; }

    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string FireSoundPath { get; set; }

    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string HitSoundPath { get; set; }

    //散射角度
    [CsvColumn]
    public float BulletYOffset { get; set; }

    [CsvColumn]
    public float BulletsMaxRange { get; set; }

    [CsvColumn]
    public float BulletsSpeed { get; set; }

    //伤害范围
    [CsvColumn]
    public float RangeX { get; set; }

    [CsvColumn]
    public float RangeY { get; set; }

    //穿透伤害比例
    [CsvColumn]
    public float Piercing { get; set; }

    [CsvColumn]
    public float FreezingTime { get; set; }

    //破甲时间
    [CsvColumn]
    public float BreakTime { get; set; }

    //击退距离；刀为每段连击一个，逗号分隔
    [CsvColumn]
    public string Knockback { get; set; }
}
