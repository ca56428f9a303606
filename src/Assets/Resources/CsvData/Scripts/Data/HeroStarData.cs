/*
 * Stats for one hero at one star level: combat values, display values and fixed growth amounts.
 */
using UnityEngine;

/// <summary>
/// 角色星级属性：Id 为 原始ID*100+星级
/// </summary>
public class HeroStarData : Data
{
    /// <summary>
    /// Following the rule in the class summary, hero 12 at 3 stars has Id 1203.
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// All stats are floats parsed with a dot as the decimal separator; blank cells read as 0.
    /// </summary>
    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public float Life { get; set; }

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

    //每级成长
    [CsvColumn]
    public float DamageFixedGrowth { get; set; }

    [CsvColumn]
    public float LifeFixedGrowth { get; set; }

    [CsvColumn]
    public float ArmorFixedGrowth { get; set; }

    [CsvColumn]
    public float MoveSpeedFixedGrowth { get; set; }

    [CsvColumn]
    public float OverallFixedGrowth { get; set; }
}
