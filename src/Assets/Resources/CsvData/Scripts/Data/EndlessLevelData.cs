/*
 * Row type for the endless table; when read through CsvTable, a blank DamageScale cell stays 0,
 * not 1.
 */
using UnityEngine;

/// <summary>
/// 无尽模式每层所用的基础关
/// </summary>
public class EndlessLevelData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string BaseLevelName { get; set; }

    [CsvColumn]
    public float DamageScale { get; set; }
}
