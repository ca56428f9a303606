/*
 * Weapon catalogue row extending WeaponSimpleData: the upgrade source, display order, quality and
 * stars, ammo, animation settings, icon and equip-sound paths, and description text.
 */
using UnityEngine;

/// <summary>
/// 武器图鉴（Id为原始ID）
/// </summary>
public class WeaponData : WeaponSimpleData
{
    //使用哪个武器的升级/升星数据
    [CsvColumn]
    public int UpgradeFromId { get; set; }

    [CsvColumn]
    public int DisplayIndex { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    [CsvColumn]
    public int DefaultStar { get; set; }

    [CsvColumn]
    public int MaxStar { get; set; }

    [CsvColumn]
    public int AmmoCapacity { get; set; }

    //角色动画的 weaponType
    [CsvColumn]
    public int AnimType { get; set; }

    //由动画事件开火
    [CsvColumn]
    public bool TriggerFireByAnimation { get; set; }

    [CsvColumn]
    public float DisplayRate { get; set; }

    /// <summary>
    /// Becomes "Prefab/WeaponIcon/" plus the cell without its extension, so "rifle.prefab" becomes
    /// "Prefab/WeaponIcon/rifle".
    /// </summary>
    [CsvColumn(PathPrefix = "Prefab/WeaponIcon/", IsResource = true)]
    public string IconPrefab { get; set; }

    /// <summary>
    /// Uses the same handling with the "Sound/" prefix; a blank cell stays empty.
    /// </summary>
    [CsvColumn(PathPrefix = "Sound/", IsResource = true)]
    public string EquipSoundPath { get; set; }

    [CsvColumn]
    public string DisplayFeature { get; set; }

    [CsvColumn]
    public string WeaponDescribe { get; set; }
}
