/*
 * One hero level step: the gold and gem cost to go from FromId to ToId, plus stat and display
 * values.
 */
using UnityEngine;

/// <summary>
/// 角色升级：FromId 为 原始ID*100+等级
/// </summary>
public class HeroUpgrades : Data
{
    /// <summary>
    /// Following the rule in the class summary, hero 12 at level 7 is 1207.
    /// </summary>
    [CsvColumn]
    public int FromId { get; set; }

    //0为满级
    [CsvColumn]
    public int ToId { get; set; }

    /// <summary>
    /// Costs are ints, so a decimal cell fails to parse and leaves 0.
    /// </summary>
    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Gems { get; set; }

    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public float LifeMax { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public float DisplayDamage { get; set; }

    [CsvColumn]
    public float DisplayHealth { get; set; }

    [CsvColumn]
    public float DisplayArmor { get; set; }

    [CsvColumn]
    public float DisplaySpeed { get; set; }

    [CsvColumn]
    public float DisplayOverall { get; set; }
}
