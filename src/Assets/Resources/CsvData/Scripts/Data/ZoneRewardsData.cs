/*
 * Each row links a Type, a ZoneId and a Stars count to a RewardGem amount, and
 * DataManager.ZoneRewards serves it.
 */
using UnityEngine;

/// <summary>
/// 区域星级奖励
/// </summary>
public class ZoneRewardsData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    //Level_Type
    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public int ZoneId { get; set; }

    [CsvColumn]
    public int Stars { get; set; }

    [CsvColumn]
    public int RewardGem { get; set; }
}
