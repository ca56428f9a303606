/*
 * One glory row: an Id, a category number and a target number.
 */
using UnityEngine;

/// <summary>
/// 荣耀（无尽排名）
/// </summary>
public class GloryData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Category { get; set; }

    [CsvColumn]
    public int Target { get; set; }
}
