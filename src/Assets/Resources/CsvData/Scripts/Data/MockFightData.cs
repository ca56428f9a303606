/*
 * Setup for an automated test fight: the level, how many runs, the time scale, and the hero and
 * partner with their weapons.
 */
using UnityEngine;

/// <summary>
/// 自动模拟战斗
/// </summary>
public class MockFightData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int LevelID { get; set; }

    [CsvColumn]
    public int Times { get; set; }

    /// <summary>
    /// A float with a dot as the decimal separator; a blank cell reads as 0.
    /// </summary>
    [CsvColumn]
    public float TimeScale { get; set; }

    [CsvColumn]
    public int HeroID { get; set; }

    [CsvColumn]
    public int HeroWeapon1 { get; set; }

    [CsvColumn]
    public int HeroWeapon2 { get; set; }

    [CsvColumn]
    public int PartnerID { get; set; }

    [CsvColumn]
    public int PartnerWeapon1 { get; set; }
}
