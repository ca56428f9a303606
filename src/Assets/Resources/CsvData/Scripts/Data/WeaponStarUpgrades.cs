using UnityEngine;

/// <summary>
/// 武器升星：FromId/ToId 为 UpgradeFromId*100+星级
/// </summary>
public class WeaponStarUpgrades : Data
{
    [CsvColumn]
    public int FromId { get; set; }

    [CsvColumn]
    public int ToId { get; set; }

    //所需碎片
    [CsvColumn]
    public int Fragment { get; set; }
}
