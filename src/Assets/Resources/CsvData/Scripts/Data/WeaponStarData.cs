/*
 * Holds one row per weapon star level, keyed by the combined Id in the summary: base 1001 at star
 * 3 gives 1001 * 100 + 3 = 100103. Damage and Ammo hold values, and the four FixedGrowth columns
 * hold per-level increases.
 */
using UnityEngine;

/// <summary>
/// 武器星级属性：Id 为 UpgradeFromId*100+星级
/// </summary>
public class WeaponStarData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public float Ammo { get; set; }

    [CsvColumn]
    public float DisplayDamage { get; set; }

    [CsvColumn]
    public float DisplayAmmo { get; set; }

    [CsvColumn]
    public float DisplayRate { get; set; }

    [CsvColumn]
    public float DisplayOverall { get; set; }

    //每级成长
    [CsvColumn]
    public float DamageFixedGrowth { get; set; }

    [CsvColumn]
    public float AmmoFixedGrowth { get; set; }

    [CsvColumn]
    public float RateFixedGrowth { get; set; }

    [CsvColumn]
    public float OverallFixedGrowth { get; set; }
}
