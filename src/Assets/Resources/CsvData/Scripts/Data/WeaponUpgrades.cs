/*
 * Holds one row per weapon level step with its Gold and Gems cost. With the summary's scheme, base
 * 2001 at level 5 has FromId 2001 * 100 + 5 = 200105.
 */
using UnityEngine;

/// <summary>
/// 武器升级：FromId 为 UpgradeFromId*100+等级
/// </summary>
public class WeaponUpgrades : Data
{
    [CsvColumn]
    public int FromId { get; set; }

    [CsvColumn]
    public int ToId { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Gems { get; set; }

    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public float DisplayAttack { get; set; }

    [CsvColumn]
    public float DisplayOverall { get; set; }

    //传承时累计的金币
    [CsvColumn]
    public float InheritGold { get; set; }
}
