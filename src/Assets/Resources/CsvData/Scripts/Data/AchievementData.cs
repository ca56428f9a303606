/*
 * Holds one achievement row, and every property except Progress is marked as a CSV column.
 */
using UnityEngine;
using Broadcast;
using System;

public class AchievementData : Data
{
    public AchievementData()
    {
    }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Category { get; set; }

    [CsvColumn]
    public int IconColor { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int Target { get; set; }

    [CsvColumn]
    public string Explain { get; set; }

    [CsvColumn]
    public int RewardGold { get; set; }

    [CsvColumn]
    public int RewardGems { get; set; }

    [CsvColumn]
    public int OpenLevel {get;set;}

    /// <summary>
    /// Unlike the properties above, Progress has no [CsvColumn] mark, so it sits outside the
    /// table's columns.
    /// </summary>
    public int Progress { get; set; }
}
