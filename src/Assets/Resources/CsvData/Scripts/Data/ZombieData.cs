/*
 * Holds a monster row that extends CharacterData with prefab, bullet and entrance-sound paths plus
 * life, damage, speed, reach and armor. Ranged monsters also name a bullet prefab, and Boss rows
 * split their health bar by LifeSplit.
 */
using UnityEngine;

/// <summary>
/// 怪物
/// </summary>
public class ZombieData : CharacterData
{
    [CsvColumn(PathPrefix = "Prefab/Zombie/", IsResource = true)]
    public string PrefabPath { get; set; }

    //远程怪的子弹
    [CsvColumn(PathPrefix = "Prefab/Bullet/", IsResource = true)]
    public string BulletPath { get; set; }

    //出场
    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string StartChastSoundPath { get; set; }

    //Boss血条分段
    [CsvColumn]
    public int LifeSplit { get; set; }

    //生命
    [CsvColumn]
    public float Life { get; set; }

    //攻击伤害
    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    //近身攻击的距离
    [CsvColumn]
    public float AttackRange { get; set; }

    //护甲：被枪和刀削减，打空时破甲（0 为没有护甲）
    [CsvColumn]
    public float Armor { get; set; }

    //传送门怪：所在街道ID
    [CsvColumn]
    public int ZombieLevel { get; set; }
}
